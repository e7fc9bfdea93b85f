/*
 * Converts 2D coordinates into another frame, by shifting the origin to (x0, y0), rotating by
 * alpha radians, or both in that order.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Maths
{
    public class ReferenceFrameConverter2D
    {
        public static void Convert(ref float x, ref float y, float x0, float y0)
        {
            x = x - x0;
            y = y - y0;
        }

        public static void Convert(ref float x, ref float y, float alpha)
        {
            var cosa = Mathf.Cos(alpha);
            var sina = Mathf.Sin(alpha);
            // x is overwritten first, so its old value is kept for y; with alpha = π/2, (1, 0)
            // becomes (0, -1).
            var originalX = x;
            x = x * cosa + y * sina;
            y = y * cosa - originalX * sina;
        }

        public static void Convert(ref float x, ref float y, float x0, float y0, float alpha)
        {
            var a = x - x0;
            var b = y - y0;
            var cos = Mathf.Cos(alpha);
            var sin = Mathf.Sin(alpha);
            x = a * cos + b * sin;
            y = b * cos - a * sin;
        }
    }
}
