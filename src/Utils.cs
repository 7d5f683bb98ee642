/*
 * Static helpers for loading bitmaps, turning a bitmap's opaque shape into physics fixtures,
 * converting centre-origin positions to canvas coordinates and picking an asteroid image name.
 * ImageToPolygonBody expects a bitmap such as the one LoadBitmap returns and adds its fixtures to
 * the given world.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;
using FarseerPhysics.Common.PolygonManipulation;
using FarseerPhysics.Factories;
using FarseerPhysics.Common.Decomposition;
using Microsoft.Xna.Framework;

namespace Asteroid_Command
{
    public static class Utils
    {
        public static WriteableBitmap LoadBitmap(string path)
        {
            BitmapImage image = new BitmapImage();
            // With None the image is decoded at once instead of being delayed, so the
            // WriteableBitmap built from it has its pixels.
            image.CreateOptions = BitmapCreateOptions.None;
            using System.IO.Stream stream = Application.GetResourceStream(new Uri(path, UriKind.Relative)).Stream;
            image.SetSource(stream);
            return new WriteableBitmap(image);
        }

        public static List<Fixture> ImageToPolygonBody(WriteableBitmap bitmap, World world, float density)
        {
            List<Fixture> fixtures;
            uint[] data = new uint[bitmap.PixelWidth * bitmap.PixelHeight];
            // The Pixels values are copied into a uint array for the polygon tracer.
            for (int i = 0; i < data.Length; ++i)
                data[i] = (uint)(bitmap.Pixels[i] );

            // Create the verts polygon
            Vertices verts = FarseerPhysics.Common.PolygonTools.CreatePolygon(data, bitmap.PixelWidth, bitmap.PixelHeight,false);

            // Scales the traced outline from pixels to simulation units.
            Vector2 scale = new Vector2(ConvertUnits.ToSimUnits(1),ConvertUnits.ToSimUnits(1));
            verts.Scale(ref scale);            

            // Find centroid
            Vector2 c = verts.GetCentroid();
             // Move
            Vector2 temp = - c;
            
            // Shifting by minus the centroid centres the shape on the body's origin.
            verts.Translate(ref temp);

            // We require a list of decomposed polygons
            List<Vertices> decomposedverts = FarseerPhysics.Common.Decomposition.BayazitDecomposer.ConvexPartition(verts);

            //Create the body
            fixtures = FixtureFactory.CreateCompoundPolygon(world, decomposedverts, density);

            return fixtures;
        }

        /// <summary>
        /// Shifts a position measured from the screen centre to one measured from the top-left:
        /// with 800 by 600 content, (0,0) becomes (400,300).
        /// </summary>
        public static Vector2 PositionRelativeToCanvas(Vector2 Position)
        {
            Vector2 newPos = new Vector2((float)(Position.X+Application.Current.Host.Content.ActualWidth / 2),(float)(Position.Y+Application.Current.Host.Content.ActualHeight / 2));
            return newPos;
        }

        public static string GetRandomAsteroidName()
        {
            string path = "";
            Random ran = new Random();
            // The upper bound of Next is exclusive, so this yields only 1 or 2.
            int ranInt = ran.Next(1, 3);
            path = "asteriod"+ranInt.ToString()+"Blended.png";
            return path;
        }
        
    }
}
