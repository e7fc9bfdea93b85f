/*
 * Computes the midpoint of two Unity vectors by averaging their components.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Maths
{
    /// <summary>
    /// Geometry manipulation functions.
    /// </summary>
    public static class MathGeometry
    {
        public static Vector3 MedianVector (Vector3 a, Vector3 b)
        {
            // For example, (0,0,0) and (2,4,6) give (1,2,3).
            return (a + b) / 2;
        }
    }
}
