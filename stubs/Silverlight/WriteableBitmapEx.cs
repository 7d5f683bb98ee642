// Stand-in for WriteableBitmapEx's extension methods on WriteableBitmap: Clear, Blit (Additive,
// Multiply), Resize (nearest neighbour) and Rotate, on premultiplied ARGB pixels.
using System;

namespace System.Windows.Media.Imaging
{
    public static class WriteableBitmapExtensions
    {
        /// <summary>
        /// Only two modes exist here. The library's BlendMode also has Alpha, Subtractive, Mask,
        /// ColorKeying and None.
        /// </summary>
        public enum BlendMode { Additive, Multiply }
        /// <summary>
        /// Only nearest neighbour exists here. The library also offers Bilinear.
        /// </summary>
        public enum Interpolation { NearestNeighbor }

        public static void Clear(this WriteableBitmap bmp, Color color)
        {
            int a = color.A;
            int pixel = (a << 24) | (color.R * a / 255 << 16) | (color.G * a / 255 << 8) | (color.B * a / 255);
            for (int i = 0; i < bmp.Pixels.Length; i++)
            {
                bmp.Pixels[i] = pixel;
            }
        }

        // Draws sourceRect of source at destPosition, the source tinted by color and clipped to
        // both bitmaps. Transparent source pixels leave the destination as it is.
        public static void Blit(this WriteableBitmap bmp, Point destPosition, WriteableBitmap source, Rect sourceRect, Color color, BlendMode blendMode)
        {
            int dx0 = (int)destPosition.X;
            int dy0 = (int)destPosition.Y;
            for (int y = 0; y < (int)sourceRect.Height; y++)
            {
                for (int x = 0; x < (int)sourceRect.Width; x++)
                {
                    int sx = (int)sourceRect.X + x;
                    int sy = (int)sourceRect.Y + y;
                    int dx = dx0 + x;
                    int dy = dy0 + y;
                    if (sx < 0 || sy < 0 || sx >= source.PixelWidth || sy >= source.PixelHeight) continue;
                    if (dx < 0 || dy < 0 || dx >= bmp.PixelWidth || dy >= bmp.PixelHeight) continue;
                    int s = source.Pixels[sy * source.PixelWidth + sx];
                    int sa = (s >> 24 & 255) * color.A / 255;
                    if (sa == 0) continue;
                    int sr = (s >> 16 & 255) * color.R / 255 * color.A / 255;
                    int sg = (s >> 8 & 255) * color.G / 255 * color.A / 255;
                    int sb = (s & 255) * color.B / 255 * color.A / 255;
                    int d = bmp.Pixels[dy * bmp.PixelWidth + dx];
                    int da = d >> 24 & 255, dr = d >> 16 & 255, dg = d >> 8 & 255, db = d & 255;
                    if (blendMode == BlendMode.Additive)
                    {
                        da = Math.Min(255, da + sa);
                        dr = Math.Min(255, dr + sr);
                        dg = Math.Min(255, dg + sg);
                        db = Math.Min(255, db + sb);
                    }
                    else
                    {
                        dr = dr * sr / 255;
                        dg = dg * sg / 255;
                        db = db * sb / 255;
                    }
                    bmp.Pixels[dy * bmp.PixelWidth + dx] = (da << 24) | (dr << 16) | (dg << 8) | db;
                }
            }
        }

        public static WriteableBitmap Resize(this WriteableBitmap bmp, int width, int height, Interpolation interpolation)
        {
            WriteableBitmap result = new WriteableBitmap(width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    result.Pixels[y * width + x] = bmp.Pixels[(y * bmp.PixelHeight / height) * bmp.PixelWidth + x * bmp.PixelWidth / width];
                }
            }
            return result;
        }

        // A new bitmap turned clockwise in whole quarter turns (angle rounded down to 90° steps).
        public static WriteableBitmap Rotate(this WriteableBitmap bmp, int angle)
        {
            WriteableBitmap result = new WriteableBitmap(bmp);
            for (int turn = 0; turn < (angle / 90) % 4; turn++)
            {
                WriteableBitmap turned = new WriteableBitmap(result.PixelHeight, result.PixelWidth);
                for (int y = 0; y < result.PixelHeight; y++)
                {
                    for (int x = 0; x < result.PixelWidth; x++)
                    {
                        turned.Pixels[x * turned.PixelWidth + (result.PixelHeight - 1 - y)] = result.Pixels[y * result.PixelWidth + x];
                    }
                }
                result = turned;
            }
            return result;
        }
    }
}
