using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CYTATOR.Syverio.Maths
{
    /// <summary>
    /// Since my float type Unity-related extensions are mostly 'Math' methods, I suffixed them with f
    /// so they don't conflict whith 'Math'-named methods (as I could not modify the latter)
    /// </summary>
    public static class MathMiscf
    {
        /// <summary>
        /// Detects if the segments [p1 p2] and [p3 p4] intersect each other
        /// </summary>
        public static bool SegmentIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            // Solves p1 + alpha*a = p3 + beta*(p4 - p3); the segments cross only when alpha and
            // beta both lie in [0, 1].
            Vector2 a = p2 - p1;
            Vector2 b = p3 - p4;
            Vector2 c = p1 - p3;

            float alphaNumerator = b.y * c.x - b.x * c.y;
            float betaNumerator = a.x * c.y - a.y * c.x;
            float denominator = a.y * b.x - a.x * b.y;

            // Parallel or collinear segments are reported as not intersecting, even when they
            // overlap.
            if (denominator == 0)
                return false;
            // The bounds are tested without dividing, flipping the comparisons when the
            // denominator is negative.
            if (denominator > 0)
            {
                if (alphaNumerator < 0 || betaNumerator < 0 || alphaNumerator > denominator || 
                    betaNumerator > denominator)
                    return false;
            }
            else if (alphaNumerator > 0 || betaNumerator > 0 || alphaNumerator < denominator || 
                betaNumerator < denominator)
                return false;
            return true;
        }

        /// <summary>
        /// Computes the area of the polygon beared by a list of vertexes.
        /// </summary>
        public static float Area(IList<Vector2> vertexes)
        {
            // Shoelace sum over the closing edge too, halved.
            float area = 0;
            // Fewer than three vertexes enclose no area.
            if (vertexes.Count < 3)
                return 0;
            for (int i = 0; i < vertexes.Count - 1; i++)
            {
                area += (vertexes[i].x * vertexes[i + 1].y - vertexes[i + 1].x * vertexes[i].y);
            }
            area += (vertexes[vertexes.Count - 1].x * vertexes[0].y - vertexes[0].x * vertexes[vertexes.Count - 1].y);
            return Mathf.Abs(area) / 2;
        }

        /// <summary>
        /// Returns the mean value of a list of value
        /// </summary>
        /// <param name="array">List of value to find the mean of</param>
        /// <returns>Return the mean value</returns>
        public static float Mean(IList<float> array)
        {
            float sum = 0;
            foreach (var val in array)
            {
                sum += val;
            }
            // An empty list gives NaN.
            return sum / array.Count;
        }

        /// <summary>
        /// Calculate local maximas index using a window (optimized version)
        /// </summary>
        /// <remarks>
        /// Use as follow : 
        /// List<float> signal = new List<float>() { 0, 1, 2, 0};
        /// foreach (var lm in MathMiscf.LocalMaxima(signal, 3))
        ///     Debug.Log(lm);
        /// => Prints '2'
        /// </remarks>
        /// <param name="source">List of value to get the local maximas'index from</param>
        /// <param name="windowSize">Window to consider when looking for a local maxima</param>
        /// <returns>Returns an IEnumerator over local maximas indexes</returns>
        public static IEnumerable<int> LocalMaxima(IEnumerable<float> source, int windowSize)
        {
            // Even sizes are rounded up to the next odd size, so 4 becomes 5.
            windowSize = windowSize - windowSize % 2 + 1; // Uneven window size
            int halfWindow = windowSize / 2;
            int index = 0;
            // before : Previous index in window
            // after  : Next index in window
            Queue<float> before = new Queue<float>(Enumerable.Repeat(float.NegativeInfinity, halfWindow));
            // The candidate plus halfWindow values ahead; padding with negative infinity at the
            // end lets the last values qualify.
            Queue<float> after = new Queue<float>(Enumerable.Take(source, halfWindow + 1));
            // Last remaining values in "after" should be "-inf" so a maximum 
            // can always be found
            foreach (var val in Enumerable.Concat(Enumerable.Skip(source, halfWindow + 1),
                                                Enumerable.Repeat(float.NegativeInfinity, halfWindow + 1)))
            {
                float curVal = after.Dequeue();
                // Strict before and non-strict after means only the first index of a plateau is
                // reported.
                if (before.All((x) => curVal > x) && after.All((x) => curVal >= x))
                {
                    yield return index;
                }
                before.Dequeue();
                before.Enqueue(curVal);
                after.Enqueue(val);

                index++;
            }
        }

        /// <summary>
        /// Calculate local maximas index using a window (optimized version). 
        /// Uses a smoothed version of the signal (via average)
        /// Input signal won't be changed during operation
        /// </summary>
        /// <param name="source">List of value to get the local maximas'index from</param>
        /// <param name="windowSize">Window to consider when looking for a local maxima</param>
        /// <param name="smoothingSize">Window to consider when smoothing the signal</param>
        /// <returns>Returns an IEnumerator over local maximas indexes</returns>
        public static IEnumerable<int> LocalMaxima(List<float> signal, int windowSize, int smoothingSize)
        {
            // Smooths a copy, so the caller's list is unchanged.
            return LocalMaxima(SmoothClone(signal, smoothingSize), windowSize);
        }

        /// <summary>
        /// Smooth in place (modifies the original list as well as returns it)
        /// </summary>
        /// <param name="signal">The list to smooth</param>
        /// <param name="severity">Averaging window size : same index + (severity - 1) / 2 behind, same index + (severity + 1) / 2 in advance</param>
        /// <returns>Returns the original list (not a clone) for chaining purposes.</returns>
        public static IList<float> Smooth(IList<float> signal, int severity)
        {
            // A severity of 5 gives 2 behind and 3 ahead, including i itself.
            int behind = severity / 2;
            int ahead = severity - behind;
            float[] original = signal.ToArray();

            for (int i = 0; i < signal.Count; i++)
            {
                int start = i - behind > 0 ? i - behind : 0;
                int end = i + ahead < signal.Count ? i + ahead : signal.Count;
                float sum = 0;
                for (int j = start; j < end; j++)
                    sum += original[j];
                // Windows read the original values, so earlier results do not feed later ones.
                signal[i] = sum / (end - start);
            }
            return signal;
        }

        /// <summary>
        /// Smooth a clone (does not modifies the original list)
        /// </summary>
        /// <param name="signal">The list to smooth (original)</param>
        /// <param name="severity">Window size : same index + (severity - 1) / 2 behind, same index + (severity + 1) / 2 in advance</param>
        /// <returns>Returns a smoothed clone version of the received list</returns>
        public static IList<float> SmoothClone(IList<float> signal, int severity)
        {
            IList<float> clone = new List<float>(signal.Count);
            foreach (var s in signal)
                clone.Add(s);
            return Smooth(clone, severity);
        }

        /// <returns>The index of the closest lower value in the array.</returns>
        public static int LowerNearIndex(this float[] array, float level)
        {
            // Index 0 is the fallback when no value is at or below level.
            int levelIndex = array.Length - 1;
            for (; 0 < levelIndex; levelIndex--)
                if (level >= array[levelIndex])
                    break;
            return levelIndex;
        }

        /// <returns>The index of the closest upper value in the array.</returns>
        public static int UpperNearIndex(float[] array, float level)
        {
            // The last index is the fallback when no value is at or above level.
            int levelIndex = 0;
            for (; array.Length - 1 > levelIndex; levelIndex++)
                if (level <= array[levelIndex])
                    break;
            return levelIndex;
        }

        public static List<float> HighPass(IList<float> signal, int windowSize = 5)
        {
            List<float> highPassed = new List<float>(signal.Count);
            for (int i = 0; i < signal.Count; i++)
            {
                // With windowSize 5 the delayed sample is at i - 3, wrapping once to the end of
                // the list.
                int x0_index = i - (windowSize + 1) / 2;
                // For the first values x0 is wrong so let's make it ACTUALLY wrap around
                if (x0_index < 0)
                    x0_index += signal.Count;
                float x0 = signal[x0_index]; // theorical: signal[(i-(WINDOW_SIZE+1)/2) % signal.Count];
                float mean = 0;
                // doing [i > i- WINDOW_SIZE] in fact we do [i+1 >= i-WINDOW_SIZE+1], so taking (WINDOW_SIZE-1) previous indexes (with circular behavior)
                for (int j = i; j > i - windowSize; j--)
                {
                    mean += signal[j < 0 ? signal.Count + j : j]; // theorical: signal[j % signal.Count];
                }
                // Exactly windowSize samples are summed, so this is their true mean.
                mean /= windowSize;
                highPassed.Add(x0 - mean);
            }
            return highPassed;
        }

        public static int ClosestTo(this float[] collection, float target)
        {
            // Empty arrays return int.MaxValue; ties keep the first index.
            int closestIndex = int.MaxValue;
            float minDifference = float.MaxValue;
            for (int i = 0; i < collection.Length; i++)
            {
                float difference = System.Math.Abs(collection[i] - target);
                if (minDifference > difference)
                {
                    minDifference = difference;
                    closestIndex = i;
                }
            }
            return closestIndex;
        }
    }
}
