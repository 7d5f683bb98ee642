/*
 * A moving point with a lifetime. Update steps its position and angle by their velocities, tracks
 * how far through its life it is, and flags it for deletion once the life runs out.
 */
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;

namespace Asteroid_Command
{
    public class Particle
    {
        public Vector2 position;
        public Vector2 velocity;
        public int timeToLive;
        public float percentageCompleted;
        public bool timeToDelete;
        public float randomFactor;

        public int rotationVelocity;
        public int angle;

        public Particle(Vector2 position_, Vector2 velocity_, int timeToLive_, int rotationVelocity_)
        {
            // The seed comes from the arguments, so particles made with equal inputs get the same
            // lifetime and random factor.
            Random rand = new Random(System.Convert.ToInt32(position_.Length() + velocity.Length() + timeToLive_));

            position = position_;
            velocity = velocity_;
            // The lifetime is scaled by a factor in [0.5, 1.5): 20 with a draw of 0.25 gives 15.
            timeToLive = System.Convert.ToUInt16((rand.NextDouble() + 0.5) * timeToLive_);
            rotationVelocity = rotationVelocity_;

            randomFactor = System.Convert.ToSingle(rand.NextDouble());
        }

        public int timer = 1;
        public void Update()
        {
            position += velocity;
            angle += rotationVelocity;

            timer++; //now increment timer (the wait untill timer > timetolive will have be 1 frame in length - gives it a tick of 0.1f - so then it will hold for one frame
            // With a lifetime of 15, timer reaches 15 after 14 updates and the ratio reaches 1;
            // the next update makes timer 16 and flags deletion.
            percentageCompleted = timer / System.Convert.ToSingle(timeToLive);
            // Capped at 1 so the value stays a fraction between 0 and 1.
            if (percentageCompleted > 1)
            {
                percentageCompleted = 1;
            }

            if (timer > timeToLive)
            {
                timeToDelete = true;
            }
        }
    }
}
