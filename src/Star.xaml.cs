/*
 * Background star placed by a scale, rotation and translation transform, centred on its given
 * position, with a random opacity. The constructor stores the position and scale and applies them
 * at once through Update.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Microsoft.Xna.Framework;


namespace Asteroid_Command
{   
    public partial class Star : UserControl
    {
        private Vector2 scale;
        private Vector2 position;

        public Star(Canvas canvas_,Vector2 position_, Vector2 scale_)
        {
           
            InitializeComponent();
            scale = scale_;
            position = position_;
            Update();
        }

        /// <summary>
        /// Rebuilds the whole transform group on each call, so a new position or scale takes effect
        /// only when Update runs again.
        /// </summary>
        public void Update()
        {
            Random rand = new Random();
            
            // Create and initialize a ScaleTransform.
            ScaleTransform mxScale = new ScaleTransform();
            mxScale.ScaleX = scale.X;
            mxScale.ScaleY = scale.Y;

            // Create and initialize a RotateTransform.

            RotateTransform mxRotate = new RotateTransform();
            mxRotate.Angle = 0;


            // Create and initialize a TranslateTransform.
            TranslateTransform mxTranslate = new TranslateTransform();
            // Half the control's size is subtracted to centre it on the position; before layout
            // ActualWidth and ActualHeight are 0, so no offset applies.
            mxTranslate.X = position.X-(this.ActualWidth/2);
            mxTranslate.Y = position.Y - (this.ActualHeight / 2);

            // Create a TransformGroup for the three component transforms.
            TransformGroup mxTransformGroup = new TransformGroup();
            // The group applies scale, then rotation, then translation, around the control's
            // centre set below.
            mxTransformGroup.Children.Add(mxScale);
            mxTransformGroup.Children.Add(mxRotate);
            mxTransformGroup.Children.Add(mxTranslate);
            this.RenderTransform = mxTransformGroup;
            this.RenderTransformOrigin = new Point(0.5, 0.5);
            

            Ellipse ell = (Ellipse)this.FindName("SingleStar");
            // NextDouble gives an opacity from 0 up to, but not including, 1.
            ell.Opacity = rand.NextDouble();
        }
    }
}
