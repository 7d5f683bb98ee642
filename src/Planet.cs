using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;

namespace Asteroid_Command
{
    /// <summary>
    /// The planet at the centre: its image and a static circle tagged "PLANET", which asteroids
    /// and guns check for when they hit it.
    /// </summary>
    public class Planet : ContentControl
    {
        public Fixture fixture;

        private Image image = new Image();

        public Planet(Canvas canvas_, World world_, Vector2 position_)
        {
            WriteableBitmap bitmap = Utils.LoadBitmap("/Asteroid_Command;component/Images/Planet.png");
            image.Source = bitmap;
            // Stays hidden until the first Update has positioned it.
            image.Visibility = Visibility.Collapsed;

            this.Content = image;

            canvas_.Children.Add(this);

            // The circle is as wide as the planet's image.
            fixture = FixtureFactory.CreateCircle(world_, ConvertUnits.ToSimUnits(bitmap.PixelWidth / 2), 1f);
            fixture.Body.BodyType = BodyType.Static;
            fixture.Body.Position = ConvertUnits.ToSimUnits(position_);
            fixture.Body.UserData = "PLANET";
        }

        public void Update()
        {
            //create the translate transformer
            TranslateTransform translateTransform = new TranslateTransform();
            translateTransform.X = ConvertUnits.ToDisplayUnits(fixture.Body.Position.X) - image.ActualWidth / 2;
            translateTransform.Y = ConvertUnits.ToDisplayUnits(fixture.Body.Position.Y) - image.ActualHeight / 2;

            image.RenderTransform = translateTransform;
            image.Visibility = Visibility.Visible;
        }
    }
}
