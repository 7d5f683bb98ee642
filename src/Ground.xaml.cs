/*
 * Builds static terrain from the alpha shape of an image. The image is traced into polygon
 * fixtures, the first fixture's body is made static and placed at the given pixel position, and
 * Update lines the control's visuals up with that body.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics;
using FarseerPhysics.Factories;
using System.Collections.Generic;


namespace Asteroid_Command
{
    public partial class Ground : UserControl
    {
        public List<Fixture> compundFixture;
        WriteableBitmap bitmap;

        public Ground(Canvas canvas_, World world_, Microsoft.Xna.Framework.Vector2 position_)
        {
            InitializeComponent();
            
            bitmap = Utils.LoadBitmap("/Asteroid_Command;component/Images/NormeZa_nu_alphaOnly.png");

            // Every later access goes through compundFixture[0], so an image that yields no
            // fixtures makes this constructor throw.
            compundFixture = Utils.ImageToPolygonBody(bitmap, world_, 1f);

            canvas_.Children.Add(this);

            compundFixture[0].Body.BodyType = BodyType.Static;
            compundFixture[0].Body.Position = ConvertUnits.ToSimUnits(position_);

            foreach (Fixture f_ in compundFixture)
            {
                // Friction 2 is set on every fixture, not only the first, so objects resting
                // anywhere on the ground grip it.
                f_.Friction = 2;
            }
        }

        public void Update()
        {
            ScaleTransform st = new ScaleTransform();
            st.ScaleX = 1.0f;
            st.ScaleY = 1.0f;

            RotateTransform rt = new RotateTransform();
            rt.Angle = compundFixture[0].Body.Rotation * (180 / Math.PI);
            
            TranslateTransform tt = new TranslateTransform();
            // Centres the control on the body's position converted back to pixels.
            tt.X = ConvertUnits.ToDisplayUnits(compundFixture[0].Body.Position.X) - this.ActualWidth / 2;
            tt.Y = ConvertUnits.ToDisplayUnits(compundFixture[0].Body.Position.Y) - this.ActualHeight / 2; 

            TransformGroup tg = new TransformGroup();
            tg.Children.Add(st);
            tg.Children.Add(rt);
            tg.Children.Add(tt);
            
            this.RenderTransform = tg;
            this.RenderTransformOrigin = new Point(0.5f, 0.5f);
        }
    }
}
