// Stand-in for Farseer Physics 3.x: polygon helpers (plain, written from the game's calls).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    // A polygon outline, counter-clockwise (positive signed area).
    public class Vertices : List<Vector2>
    {
        public void Scale(ref Vector2 scale)
        {
            for (int i = 0; i < Count; i++)
                this[i] = new Vector2(this[i].X * scale.X, this[i].Y * scale.Y);
        }

        public void Translate(ref Vector2 offset)
        {
            for (int i = 0; i < Count; i++)
                this[i] = this[i] + offset;
        }

        // Area centroid of the polygon (shoelace formula).
        public Vector2 GetCentroid()
        {
            float twiceArea = 0, cx = 0, cy = 0;
            for (int i = 0; i < Count; i++)
            {
                Vector2 p = this[i];
                Vector2 q = this[(i + 1) % Count];
                float cross = p.X * q.Y - q.X * p.Y;
                twiceArea += cross;
                cx += (p.X + q.X) * cross;
                cy += (p.Y + q.Y) * cross;
            }
            return new Vector2(cx / (3 * twiceArea), cy / (3 * twiceArea));
        }

        // Unsigned area, used for the body mass.
        internal float GetArea()
        {
            float twiceArea = 0;
            for (int i = 0; i < Count; i++)
            {
                Vector2 p = this[i];
                Vector2 q = this[(i + 1) % Count];
                twiceArea += p.X * q.Y - q.X * p.Y;
            }
            return Math.Abs(twiceArea) / 2;
        }
    }

    public static class PolygonTools
    {
        // Outline of the pixels whose alpha is not 0 (data is ARGB, row-major): the convex hull of
        // their corner points, counter-clockwise. Holes are not traced, so holeDetection is unused.
        public static Vertices CreatePolygon(uint[] data, int width, int height, bool holeDetection)
        {
            // Per row only the leftmost and rightmost solid pixels can be on the hull.
            List<Vector2> points = new List<Vector2>();
            for (int y = 0; y < height; y++)
            {
                int left = -1, right = -1;
                for (int x = 0; x < width; x++)
                {
                    if ((data[y * width + x] >> 24) != 0)
                    {
                        if (left < 0) left = x;
                        right = x;
                    }
                }
                if (left < 0) continue;
                points.Add(new Vector2(left, y));
                points.Add(new Vector2(left, y + 1));
                points.Add(new Vector2(right + 1, y));
                points.Add(new Vector2(right + 1, y + 1));
            }

            // Monotone chain hull: sort by X then Y, build lower and upper chains.
            points.Sort((a, b) => a.X != b.X ? a.X.CompareTo(b.X) : a.Y.CompareTo(b.Y));
            Vector2[] hull = new Vector2[points.Count * 2];
            int k = 0;
            for (int i = 0; i < points.Count; i++)
            {
                while (k >= 2 && Cross(hull[k - 2], hull[k - 1], points[i]) <= 0) k--;
                hull[k++] = points[i];
            }
            for (int i = points.Count - 2, lower = k + 1; i >= 0; i--)
            {
                while (k >= lower && Cross(hull[k - 2], hull[k - 1], points[i]) <= 0) k--;
                hull[k++] = points[i];
            }

            Vertices result = new Vertices();
            for (int i = 0; i < k - 1; i++)   // the last point repeats the first
                result.Add(hull[i]);
            return result;
        }

        private static float Cross(Vector2 o, Vector2 a, Vector2 b)
        {
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }
    }
}

namespace FarseerPhysics.Common.Decomposition
{
    public static class BayazitDecomposer
    {
        // The game's polygons come from PolygonTools.CreatePolygon, which already returns a convex
        // hull, so the input is returned as the single convex piece.
        public static List<Vertices> ConvexPartition(Vertices vertices)
        {
            List<Vertices> pieces = new List<Vertices>();
            pieces.Add(vertices);
            return pieces;
        }
    }
}

namespace FarseerPhysics.Common.PolygonManipulation
{
    // Placeholder so the game's using directive compiles; nothing here is used.
    internal class PolygonManipulationPlaceholder
    {
    }
}
