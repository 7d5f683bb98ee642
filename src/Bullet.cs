/*
 * Simulates one projectile as a dynamic circular physics body and draws it as an additive particle
 * trail in its own bitmap that follows the body on screen. The constructor builds the body and the
 * bitmap, then runs Update once, and each further Update call redraws the trail and moves the
 * image. isTimeToDelete turns true from the collision handler, or once the body has travelled
 * beyond maxRange from its spawn point.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using FarseerPhysics.Dynamics;
using FarseerPhysics;
using Microsoft.Xna.Framework;
using FarseerPhysics.Factories;
using System.Windows.Media.Imaging;

namespace Asteroid_Command
{
    public class Bullet : ContentControl
    {
        public Fixture fixture;

        Vector2 startPosition;
        public bool isTimeToDelete;

        WriteableBitmap renderBitmap;
        WriteableBitmap particleBitmap;

        Image image = new Image();

        World world;

        double scaleX = 1;
        double scaleY = 1;

        /// <summary>
        /// Limit, in simulation units, on the distance from startPosition, which is also stored in
        /// simulation units; past it, Update flags the bullet for deletion.
        /// </summary>
        int maxRange = 40;

        List<Particle> particles = new List<Particle>();
        List<Particle> particlesToDelete = new List<Particle>();
        
        public Bullet(Canvas canvas_, World world_, Vector2 position_, Vector2 targetVector_, string imageName, float scaleX_, float scaleY_)
        {
            world = world_;
            scaleX = scaleX_;
            scaleY = scaleY_;

            startPosition = ConvertUnits.ToSimUnits(position_);

            renderBitmap = new WriteableBitmap(256, 256);
            renderBitmap.Clear(Color.FromArgb(0, 0, 0, 0));
            renderBitmap.Invalidate();

            particleBitmap = Utils.LoadBitmap("/Asteroid_Command;component/Images/Particle.png");
            particleBitmap.Invalidate();

            image.Source = renderBitmap;

            this.Content = image;
            this.Visibility = Visibility.Collapsed;
            
            canvas_.Children.Add(this);
            
            // Radius of 16 pixels converted to simulation units, with density 1.
            fixture = FixtureFactory.CreateCircle(world_, ConvertUnits.ToSimUnits(16), 1);
            fixture.Body.BodyType = BodyType.Dynamic;
            fixture.Body.Position = ConvertUnits.ToSimUnits(position_);
            // The force is the negated target vector, so the bullet is pushed opposite to the
            // vector the caller passes in.
            fixture.Body.ApplyForce(-targetVector_);
            fixture.Body.UserData = "BULLET";
            fixture.OnCollision += new CollisionEventHandler(OnCollision);
            // Category Cat3 colliding only with Cat1 means bullets pass through each other and
            // through anything not in Cat1.
            fixture.CollisionCategories = CollisionCategory.Cat3;
            fixture.CollidesWith = CollisionCategory.Cat1;
            
            Update();
        }

        /// <summary>
        /// Flags deletion when the first fixture's body carries the BULLET tag; returning true lets
        /// the contact resolve normally.
        /// </summary>
        bool OnCollision(Fixture fixtureA, Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            Body a = fixtureA.Body;
            Body b = fixtureB.Body;

            if ((String)a.UserData == "BULLET")
            {
                this.isTimeToDelete = true;
            }

            return true;        
        }
        
        public void Update()
        {
            float distance = (this.startPosition - fixture.Body.Position).Length();

            renderBitmap.Clear(Color.FromArgb(0, 0, 0, 0));

            Rect r = new Rect(0, 0, particleBitmap.PixelWidth, particleBitmap.PixelHeight);

            float factor = (distance / this.maxRange);
            if (factor > 1)
            {
                factor = 1;
            }
            // Draws the particle centred in the 256 by 256 bitmap; with integer division, a
            // 32-pixel-wide particle lands at x = 128 - 16 = 112.
            renderBitmap.Blit(new Point(renderBitmap.PixelWidth / 2 - particleBitmap.PixelWidth / 2, renderBitmap.PixelHeight / 2 - particleBitmap.PixelHeight / 2),
                particleBitmap,
                r,
                Color.FromArgb(255, 255, 255, 255),
                WriteableBitmapExtensions.BlendMode.Additive);

            // Spawns a trail particle at the centre moving against the body's velocity, so the
            // trail streams behind the bullet in bitmap space.
            particles.Add(new Particle(new Vector2(renderBitmap.PixelWidth / 2 - particleBitmap.PixelWidth / 2, renderBitmap.PixelHeight / 2 - particleBitmap.PixelHeight / 2), -this.fixture.Body.LinearVelocity, 15, 0));

            foreach (Particle p in particles)
            {
                // Alpha fades with progress while the colour stays blue: percentageCompleted 0.25
                // gives 255 × 0.75 = 191.25, stored as 191; values outside 0 to 1 make
                // Convert.ToByte throw.
                renderBitmap.Blit(new Point(p.position.X, p.position.Y),
                particleBitmap,
                r,
                Color.FromArgb(System.Convert.ToByte((255f * (1 - p.percentageCompleted))), 0, 0, 255),
                WriteableBitmapExtensions.BlendMode.Additive);

                p.Update();

                if (p.timeToDelete)
                {
                    particlesToDelete.Add(p);
                }
            }

            // Removal runs in a separate pass because a List cannot be modified while it is being
            // enumerated.
            foreach (Particle p in particlesToDelete)
            {
                particles.Remove(p);
            }

            ScaleTransform st = new ScaleTransform();
            st.ScaleX = 1.0f;
            st.ScaleY = 1.0f;

            RotateTransform rt = new RotateTransform();
            rt.Angle = fixture.Body.Rotation * (180 / Math.PI);

            TranslateTransform tt = new TranslateTransform();
            // Subtracting half the image size centres the image on the body instead of hanging it
            // from its top-left corner.
            tt.X = ConvertUnits.ToDisplayUnits(fixture.Body.Position.X) - image.ActualWidth / 2;
            tt.Y = ConvertUnits.ToDisplayUnits(fixture.Body.Position.Y) - image.ActualHeight / 2;

            TransformGroup tg = new TransformGroup();
            tg.Children.Add(st);
            tg.Children.Add(rt);
            tg.Children.Add(tt);

            image.RenderTransform = tg;
            image.RenderTransformOrigin = new Point(0.5f, 0.5f);

            if (distance > this.maxRange)
            {
                this.isTimeToDelete = true;
            }

            this.Visibility = Visibility.Visible;
        }
    }
}
