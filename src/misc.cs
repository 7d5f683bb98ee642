/*
 * Holds level data records and a Camera that zooms and centres the game canvas through its render
 * transform. Camera.Update eases zoomLevel toward a target on each call, clamps it, and keeps the
 * followed position at screen centre. UpdateNoAsteroid applies the current zoom at the canvas
 * origin without changing it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Asteroid_Command
{
    public class AsteroidLevelData
    {
        public Vector2 asteroidPosition;
        public float scale;
        public float targetAngleDiff;
        public string imageName;
    }

    public class Level
    {
        public string name;
        public string description;

        public List<AsteroidLevelData> listAsteroidLevelData = new List<AsteroidLevelData>();
    }

    public class Camera
    {
        public float zoomLevel;
        /// <summary>
        /// Fraction of the remaining gap to the target that is covered per Update call.
        /// </summary>
        float zoomAdd = 0.005f;

        public void UpdateNoAsteroid(Canvas canvas)
        {
            ScaleTransform scale = new ScaleTransform();
            scale.ScaleX = zoomLevel;
            scale.ScaleY = zoomLevel;

            TranslateTransform trans = new TranslateTransform();
            trans.X = 0;
            trans.Y = 0;

            TransformGroup tgroup = new TransformGroup();
            tgroup.Children.Add(scale);
            tgroup.Children.Add(trans);

            canvas.RenderTransform = tgroup;
        }

        public void Update(Canvas canvas, Vector2 position, float asteroidDistance)
        {
            // With no asteroid and no game over the target stays 0, so zoom drifts down until it
            // reaches the 0.01 floor.
            float zoomTarget = 0;
            if (Game.gameState == Game.GameStates.GameOver)
            {
                zoomTarget = 0.1f;
            }
            if (asteroidDistance > 0)
            {
                // Sizes the zoom so asteroidDistance spans a third of the screen width: width 1200
                // and distance 4000 give 400 / 4000 = 0.1.
                zoomTarget = Convert.ToSingle((Application.Current.Host.Content.ActualWidth / 3) / asteroidDistance);
            }

            float delta = Math.Abs(zoomTarget - zoomLevel);
            if (zoomLevel < zoomTarget)
            {
                // The step is proportional to the gap: zoom 0.1 and target 0.3 give 0.005 × 0.2 =
                // 0.001.
                zoomLevel += (zoomAdd * delta);
            }
            else
            {
                zoomLevel -= (zoomAdd * delta);
            }

            if (zoomLevel < 0.01f)
            {
                zoomLevel = 0.01f;
            }
            if (zoomLevel > 0.3f)
            {
                zoomLevel = 0.3f;
            }

            ScaleTransform scale = new ScaleTransform();
            scale.ScaleX = zoomLevel;
            scale.ScaleY = zoomLevel;
            // Scaling about the followed position leaves that point fixed, so the translation
            // alone moves it to screen centre.
            scale.CenterX = position.X;
            scale.CenterY = position.Y;

            TranslateTransform trans = new TranslateTransform();
            trans.X = -position.X + Application.Current.Host.Content.ActualWidth / 2;
            trans.Y = -position.Y + Application.Current.Host.Content.ActualHeight / 2;

            TransformGroup tgroup = new TransformGroup();
            tgroup.Children.Add(scale);
            tgroup.Children.Add(trans);

            canvas.RenderTransform = tgroup;
        }

    }
}
