/*
 * A letter shape for the intro. Its bitmap is loaded from the Intro image folder, traced into
 * physics fixtures, dropped in as a dynamic body at the given position and shown on the canvas.
 * Update, called each frame, moves and rotates the control to follow the first fixture's body.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using System.Windows.Media.Imaging;

namespace Asteroid_Command
{
    public partial class Letter : UserControl
    {
        /// <summary>
        /// Element 0's body is the one placed and drawn, so tracing must give at least one fixture.
        /// </summary>
        public List<Fixture> compundFixture;
        private WriteableBitmap bitmap;

        public Letter(Canvas canvas_, World world_, Vector2 position_, string imageName)
        {
            InitializeComponent();

            //create graphics

            bitmap = Utils.LoadBitmap("/Asteroid_Command;component/Images/Intro/" + imageName);

            //create physics object
            compundFixture = Utils.ImageToPolygonBody(bitmap, world_, 10f);


            // The image shows the same bitmap the fixtures were traced from, so the picture and
            // the shape match.
            image.Source = bitmap;
            canvas_.Children.Add(this);

            compundFixture[0].Body.BodyType = BodyType.Dynamic;
            compundFixture[0].Body.Position = ConvertUnits.ToSimUnits(position_);
            
            //setup some properties
            foreach (Fixture f in compundFixture)
            {
                // A low restitution gives only a small bounce.
                f.Restitution = 0.1f;
            }
        }



        public void Update()
        {
            //Transforms
            //create the scale transformer
            ScaleTransform scaleTransform = new ScaleTransform();
            scaleTransform.ScaleX = 1;
            scaleTransform.ScaleY = 1;

            //create the rotate transformer
            RotateTransform rotateTransform = new RotateTransform();
            // The body rotation is in radians, while the transform takes degrees.
            rotateTransform.Angle = compundFixture[0].Body.Rotation * 180 / Math.PI;

            //create the translate transformer
            TranslateTransform translateTransform = new TranslateTransform();
            // Half the rendered size is subtracted so the control is centred on the body.
            translateTransform.X = ConvertUnits.ToDisplayUnits(compundFixture[0].Body.Position.X) - this.ActualWidth / 2;
            translateTransform.Y = ConvertUnits.ToDisplayUnits(compundFixture[0].Body.Position.Y) - this.ActualHeight / 2;

            //set the transformations for the user control
            TransformGroup myRenderTransformGroup = new TransformGroup();
            myRenderTransformGroup.Children.Add(scaleTransform);
            myRenderTransformGroup.Children.Add(rotateTransform);
            myRenderTransformGroup.Children.Add(translateTransform);

            this.RenderTransform = myRenderTransformGroup;
            this.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
        }
    }
}
