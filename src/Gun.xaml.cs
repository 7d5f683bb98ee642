/*
 * A turret on a static circular body that turns a little each frame toward the mouse and fires
 * bullets in bursts. Fire() only raises a flag. The per-frame Update does the turning, calls the
 * private Fire while the flag is up, redraws the control and counts down the reload timers, so it
 * must run every frame with the live bullet list. During play, a collision with an asteroid or the
 * planet marks the gun for removal. In build mode, clicking the gun selects it in the shared list
 * of guns and starts a drag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using System.Windows.Media.Imaging;
using FarseerPhysics.Dynamics.Contacts;

namespace Asteroid_Command
{
    public partial class Gun : UserControl
    {
        private double scaleX = 1;
        private double scaleY = 1;
        public Fixture fixture;
        /// <summary>
        /// Frames left before the next burst may start; it is set to reloadTime after a burst and
        /// lowered on every Update, so it keeps going negative while the gun is idle.
        /// </summary>
        private int gunReloadCounter = 0;
        private int burstNumberOfBulletsFired = 0;
        /// <summary>
        /// Frames between shots within one burst; set to 15 after each shot.
        /// </summary>
        private int burstReloadCounter = 0;

        /// <summary>
        /// Shots per burst; Upgrade adds 2.
        /// </summary>
        private int maxBurst = 1;


        public bool readyToFire;
        private World world;
        private Canvas canvas;
        /// <summary>
        /// Raised by the public Fire and cleared only once a burst has finished.
        /// </summary>
        private bool firing;
        /// <summary>
        /// Set on each shot; nothing in this class clears it.
        /// </summary>
        public bool playFireSound;
        public bool isSelected;
        public bool isDragged;
        public bool isTimeToDelete;

        /// <summary>
        /// Radians turned per Update, so at 0.039 a half turn takes about 81 frames.
        /// </summary>
        private float turnSpeed = 0.039f;
        private int reloadTime = 80;


        /// <summary>
        /// Shared with the other guns so that a click can clear their selection.
        /// </summary>
        public List<Gun> guns = new List<Gun>();
        public int level = 1;
        public Gun(List<Gun> guns_, Canvas canvas_, World world_, Vector2 position_, Vector2 targetVector_, double scaleX_, double scaleY_)
        {
            InitializeComponent();

            this.world = world_;
            this.canvas = canvas_;

            scaleX = scaleX_;
            scaleY = scaleY_;
            this.guns = guns_;

            canvas_.Children.Add(this);

            //Circular physics object
            fixture = FixtureFactory.CreateCircle(world_, ConvertUnits.ToSimUnits(50), 1f);

            fixture.Body.BodyType = BodyType.Static;
            fixture.Body.Position = ConvertUnits.ToSimUnits(position_);
            // Mass is taken as the image's rendered width times its height.
            fixture.Body.Mass = System.Convert.ToSingle(image.ActualWidth * image.ActualHeight);
            fixture.Body.UserData = "GUN";
            fixture.OnCollision += new CollisionEventHandler(OnCollision);
            fixture.CollisionCategories = CollisionCategory.Cat2;
            fixture.CollidesWith = CollisionCategory.All;




            // Places the control once; firing is still false here, so the null bullet list is
            // never used.
            Update(new Vector2(), 1, null);
        }

        

        public void Fire()
        {
            firing = true;
        }

        private void Fire(Vector2 mousePositionRelativeToCanvas, List<Bullet> bullets, float cameraZoomLevel)
        {
            // Both timers must have run out: the gap between shots within a burst and the reload
            // between bursts.
            if (gunReloadCounter <= 0 && burstReloadCounter <= 0)
            {
                if (burstNumberOfBulletsFired < maxBurst)
                {
                    // (sin r, -cos r) has length 1 and points along (0, -1) at rotation zero.
                    Vector2 rotationVector = new Vector2();
                    rotationVector.X = (float)Math.Sin(fixture.Body.Rotation);
                    rotationVector.Y = -(float)Math.Cos(fixture.Body.Rotation);
                    rotationVector.Normalize();

                    // The bullet starts 2.7 sim units from the centre along that vector and is
                    // launched the opposite way at 1500 times it, at size 2 by 2.
                    Bullet myBullet = new Bullet(canvas, world, ConvertUnits.ToDisplayUnits(fixture.Body.Position + (rotationVector * 2.7f)), -rotationVector * 1500, "test.png", 2f, 2f);

                    bullets.Add(myBullet);

                    burstReloadCounter = 15;
                    burstNumberOfBulletsFired++;
                    playFireSound = true;
                }
                else
                {
                    // After maxBurst shots, the next call starts the reload instead of firing and
                    // ends the burst: at level 1 that means one shot, then 80 frames.
                    gunReloadCounter = reloadTime;
                    burstNumberOfBulletsFired = 0;
                    firing = false;
                }
            }
        }

        /// <summary>
        /// Each level adds two shots per burst, 0.01 rad of turn speed and 20 frames less reload,
        /// and costs the new level times 10; going to level 2 gives 3 shots and 60 frames and costs
        /// 20.
        /// </summary>
        public void Upgrade()
        {
            level++;
            maxBurst+=2;
            turnSpeed += 0.01f;
            reloadTime -= 20;
            Game.playerMoney -= (level) * 10;

        }

        /// <summary>
        /// Either fixture may belong to the other body, so both tags are checked; the contact
        /// always goes ahead.
        /// </summary>
        private bool OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            Body ownBody = fixtureA.Body;
            Body otherBody = fixtureB.Body;

            if (Game.levelState == Game.LevelStates.Playing)
            {
                if ((String)ownBody.UserData == "ASTEROID" || (String)otherBody.UserData == "ASTEROID")
                {
                    isTimeToDelete = true;
                }
                if ((String)ownBody.UserData == "PLANET" || (String)otherBody.UserData == "PLANET")
                {
                    isTimeToDelete = true;
                }
            }
            return true;
        }


        /// <summary>
        /// Runs once per frame; direction points from the mouse to the gun's on-screen centre, with
        /// the body position scaled by the camera zoom.
        /// </summary>
        public void Update(Vector2 mousePositionRelativeToCanvas, float cameraZoomLevel, List<Bullet> bullets)
        {
            //rotate towards position
            Vector2 direction = ConvertUnits.ToDisplayUnits(fixture.Body.Position * cameraZoomLevel) - mousePositionRelativeToCanvas; //The direction
            direction.Normalize();

            {
                //rotate the gun toward the mouse
                double gunRotation = fixture.Body.Rotation;
                Vector2 objectDirection = new Vector2(0, 1); //Gun Model is facing in 0 degree
                Vector2 targetDirection = direction; //Where we want to face
                //convert into angles
                double objectAngle = Math.Atan2(objectDirection.Y, objectDirection.X);
                double target = Math.Atan2(targetDirection.Y, targetDirection.X);

                //figure out the angle difference
                double difference = gunRotation - (target - objectAngle);

                {
                    // Wraps the error into [-π, π] so the gun turns the short way: 3π/2 becomes
                    // -π/2.
                    difference %= Math.PI * 2;
                    if (difference > Math.PI) difference -= Math.PI * 2;
                    if (difference < -Math.PI) difference += Math.PI * 2;
                }
                // The gun turns by a fixed step toward the target, so it can overshoot and swing
                // by up to turnSpeed; it stops only on an exact match.
                if (difference < 0)
                {
                    gunRotation += turnSpeed;
                }
                else if (difference > 0)
                {
                    gunRotation -= turnSpeed;
                }
                fixture.Body.Rotation = Convert.ToSingle(gunRotation);
            }
            

            if (firing)
            {
                Fire(mousePositionRelativeToCanvas, bullets, cameraZoomLevel);
            }

           



            //Transforms
            //create the scale transformer
            ScaleTransform scaleTransform = new ScaleTransform();
            scaleTransform.ScaleX = 1;
            scaleTransform.ScaleY = 1;

            //create the rotate transformer
            RotateTransform rotateTransform = new RotateTransform();
            rotateTransform.Angle = fixture.Body.Rotation * 180 / Math.PI;

            //create the translate transformer
            TranslateTransform translateTransform = new TranslateTransform();
            // Half the control's rendered size is subtracted so the control is centred on the
            // body.
            translateTransform.X = ConvertUnits.ToDisplayUnits(fixture.Body.Position.X) - ActualWidth / 2;
            translateTransform.Y = ConvertUnits.ToDisplayUnits(fixture.Body.Position.Y) - ActualHeight / 2;

            //set the transformations for the user control
            TransformGroup myRenderTransformGroup = new TransformGroup();
            myRenderTransformGroup.Children.Add(scaleTransform);
            myRenderTransformGroup.Children.Add(rotateTransform);
            myRenderTransformGroup.Children.Add(translateTransform);

            this.RenderTransform = myRenderTransformGroup;
            this.RenderTransformOrigin = new System.Windows.Point(0.5,0.5);

           

            // readyToFire reflects only the reload between bursts, not the gap within a burst.
            if (gunReloadCounter <= 0)
            {
                readyToFire = true;
            }
            else
            {
                readyToFire = false;
            }
            // Both counters fall every frame, so they are only ever compared with zero.
            gunReloadCounter--;
            burstReloadCounter--;
        }

        private void image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //check we are in build state
            if (Game.levelState == Game.LevelStates.Building)
            {
                // Selection is exclusive: clearing every gun first leaves only this one selected.
                foreach (Gun g in guns)
                {
                    g.isSelected = false;
                }
                isSelected = true;
                isDragged = true;
            }
        }

        private void image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the drag but keeps the selection.
            isDragged = false;
        }
    }
}
