/*
 * Draws a short particle burst into a private bitmap and shows it on a canvas at a fixed position
 * and scale. The constructor seeds the particles at the bitmap's centre, adds the control to the
 * canvas and runs one Update. Each later Update clears the bitmap, blends every particle into it,
 * advances each one, drops finished ones and re-applies the transform. The owner polls isCompleted
 * after Update.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Xna.Framework;

namespace Asteroid_Command
{
    /// <summary>
    /// A burst of particles flying out from a display position and fading, drawn into its own
    /// 128-pixel bitmap like Bullet's trail. isCompleted is set once every particle is gone; the
    /// owner removes it from its canvas.
    /// </summary>
    public class Explosion : ContentControl
    {
        public bool isCompleted = false;

        WriteableBitmap renderBitmap;
        WriteableBitmap particleBitmap;

        Image image = new Image();

        Vector2 position;
        Vector2 scale;

        Random rand = new Random();

        List<Particle> particles = new List<Particle>();
        /// <summary>
        /// Finished particles are collected here because removing them from particles inside the
        /// foreach would break the enumeration.
        /// </summary>
        List<Particle> particlesToDelete = new List<Particle>();

        public Explosion(Canvas canvas_, Vector2 position_, Vector2 scale_)
        {
            position = position_;
            scale = scale_;

            renderBitmap = new WriteableBitmap(128, 128);
            particleBitmap = Utils.LoadBitmap("/Asteroid_Command;component/Images/Particle.png");

            image.Source = renderBitmap;
            this.Content = image;
            canvas_.Children.Add(this);

            // 30 particles leave the centre in random directions at 0.5 to 1.5 pixels a frame.
            Vector2 centre = new Vector2(renderBitmap.PixelWidth / 2 - particleBitmap.PixelWidth / 2, renderBitmap.PixelHeight / 2 - particleBitmap.PixelHeight / 2);
            for (int i = 0; i < 30; i++)
            {
                double angle = rand.NextDouble() * Math.PI * 2;
                float speed = Convert.ToSingle(rand.NextDouble() + 0.5);
                particles.Add(new Particle(centre, new Vector2(Convert.ToSingle(Math.Cos(angle)) * speed, Convert.ToSingle(Math.Sin(angle)) * speed), 40, 0));
            }

            // Draws the first frame at once, and also advances every particle one step.
            Update();
        }

        public void Update()
        {
            // Transparent clear, so the last frame's particles do not linger.
            renderBitmap.Clear(Color.FromArgb(0, 0, 0, 0));

            Rect r = new Rect(0, 0, particleBitmap.PixelWidth, particleBitmap.PixelHeight);

            foreach (Particle p in particles)
            {
                // Orange, fading as the particle ages.
                renderBitmap.Blit(new Point(p.position.X, p.position.Y),
                particleBitmap,
                r,
                Color.FromArgb(System.Convert.ToByte(255f * (1 - p.percentageCompleted)), 255, 160, 0),
                WriteableBitmapExtensions.BlendMode.Additive);

                // Each particle is drawn before it moves, at its position from the previous step.
                p.Update();

                if (p.timeToDelete)
                {
                    particlesToDelete.Add(p);
                }
            }

            foreach (Particle p in particlesToDelete)
            {
                particles.Remove(p);
            }
            particlesToDelete.Clear();

            if (particles.Count == 0)
            {
                isCompleted = true;
            }

            ScaleTransform st = new ScaleTransform();
            st.ScaleX = scale.X;
            st.ScaleY = scale.Y;

            // Centres the scaled bitmap on the position.
            TranslateTransform tt = new TranslateTransform();
            tt.X = position.X - renderBitmap.PixelWidth / 2 * scale.X;
            tt.Y = position.Y - renderBitmap.PixelHeight / 2 * scale.Y;

            // Scale is added before translate, so the offset is applied in unscaled display units;
            // for position (300, 200) and scale 0.5, X is 300 - 64 * 0.5 = 268.
            TransformGroup tg = new TransformGroup();
            tg.Children.Add(st);
            tg.Children.Add(tt);

            image.RenderTransform = tg;
        }
    }
}
