// Stand-in for Silverlight's System.Windows.Media and System.Windows.Media.Imaging: transforms
// that map a point, colours, brushes and bitmaps as premultiplied ARGB pixels. PNG decoding hands
// on to the StbImageSharp package. Nothing is drawn.
using System;
using System.IO;
using System.Collections.Generic;
using StbImageSharp;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            Color c = new Color();
            c.A = a;
            c.R = r;
            c.G = g;
            c.B = b;
            return c;
        }
    }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public Color Color { get; set; }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }
    }

    public class ImageSource
    {
    }

    public abstract class Transform
    {
        // Where a point of the element lands in its parent.
        internal abstract Point Map(Point p);
    }

    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
        public double CenterX { get; set; }
        public double CenterY { get; set; }

        internal override Point Map(Point p)
        {
            return new Point(CenterX + (p.X - CenterX) * ScaleX, CenterY + (p.Y - CenterY) * ScaleY);
        }
    }

    public class RotateTransform : Transform
    {
        public double Angle { get; set; }

        /// <summary>
        /// Turns about the point (0,0) only, since this stub has no CenterX or CenterY, which
        /// Silverlight's RotateTransform has.
        /// </summary>
        internal override Point Map(Point p)
        {
            double radians = Angle * Math.PI / 180;
            return new Point(p.X * Math.Cos(radians) - p.Y * Math.Sin(radians), p.X * Math.Sin(radians) + p.Y * Math.Cos(radians));
        }
    }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }

        internal override Point Map(Point p)
        {
            return new Point(p.X + X, p.Y + Y);
        }
    }

    public class TransformGroup : Transform
    {
        public List<Transform> Children { get; } = new List<Transform>();

        internal override Point Map(Point p)
        {
            foreach (Transform t in Children)
            {
                p = t.Map(p);
            }
            return p;
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public enum BitmapCreateOptions { None, DelayCreation, IgnoreImageCache }

    public class BitmapSource : ImageSource
    {
        // Premultiplied ARGB, row by row.
        internal int[] pixels = new int[0];

        public int PixelWidth { get; internal set; }
        public int PixelHeight { get; internal set; }
    }

    public class BitmapImage : BitmapSource
    {
        public BitmapCreateOptions CreateOptions { get; set; }

        public void SetSource(Stream streamSource)
        {
            ImageResult image = ImageResult.FromStream(streamSource, ColorComponents.RedGreenBlueAlpha);
            PixelWidth = image.Width;
            PixelHeight = image.Height;
            pixels = new int[image.Width * image.Height];
            for (int i = 0; i < pixels.Length; i++)
            {
                int a = image.Data[i * 4 + 3];
                int r = image.Data[i * 4] * a / 255;
                int g = image.Data[i * 4 + 1] * a / 255;
                int b = image.Data[i * 4 + 2] * a / 255;
                pixels[i] = (a << 24) | (r << 16) | (g << 8) | b;
            }
        }
    }

    public class WriteableBitmap : BitmapSource
    {
        public int[] Pixels { get { return pixels; } }

        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
            pixels = new int[pixelWidth * pixelHeight];
        }

        public WriteableBitmap(BitmapSource source) : this(source.PixelWidth, source.PixelHeight)
        {
            Array.Copy(source.pixels, pixels, pixels.Length);
        }

        public void Invalidate()
        {
        }
    }
}
