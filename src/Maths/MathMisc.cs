using System.Collections.Generic;
using System.Linq;

namespace CYTATOR.Syverio.Maths
{
    /// <summary>
    /// Extension helpers on double and int values and arrays, used for signal analysis and level
    /// lookups.
    /// </summary>
    public static class MathMisc
    {
        /// <summary>
        /// Two times closer than 0.05 count as equal in Near.
        /// </summary>
        private const double TIME_EPSILON = 0.05;

        public static bool Near(this double firstTime, double secondTime)
        {
            return System.Math.Abs(firstTime - secondTime) < TIME_EPSILON;
        }

        public static T Clamp<T>(this T value, T min, T max)
            where T : System.IComparable<T>
        {
            // With min greater than max, a value below min returns min and one above max returns
            // max, so the result is not ordered.
            if (value.CompareTo(min) < 0)
                return min;
            else if (value.CompareTo(max) > 0)
                return max;
            else
                return value;
        }

        /// <summary>
        /// Returns the mean value of a list of value
        /// </summary>
        /// <param name="array">List of value to find the mean of</param>
        /// <returns>Return the mean value</returns>
        public static double Mean(IList<double> array)
        {
            double sum = 0;
            foreach (var val in array)
            {
                sum += val;
            }
            // An empty list gives 0 / 0, which is NaN rather than an exception.
            return sum / array.Count;
        }

        /// <summary>
        /// Calculate local maximas index using a window (optimized version)
        /// </summary>
        /// <remarks>
        /// Use as follow : 
        /// List<double> signal = new List<double>() { 0, 1, 2, 0};
        /// foreach (var lm in MathMisc.LocalMaxima(signal, 3))
        ///     Debug.Log(lm);
        /// => Prints '2'
        /// </remarks>
        /// <param name="source">List of value to get the local maximas'index from</param>
        /// <param name="windowSize">Window to consider when looking for a local maxima</param>
        /// <returns>Returns an IEnumerator over local maximas indexes</returns>
        public static IEnumerable<int> LocalMaxima(IEnumerable<double> source, int windowSize)
        {
            // Even sizes are rounded up to the next odd size, so 4 becomes 5 and 5 stays 5,
            // keeping the candidate centred.
            windowSize = windowSize - windowSize % 2 + 1; // Uneven window size
            int halfWindow = windowSize / 2;
            int index = 0;
            // before : Previous index in window
            // after  : Next index in window
            Queue<double> before = new Queue<double>(Enumerable.Repeat(double.NegativeInfinity, halfWindow));
            // Holds the candidate plus halfWindow values ahead; the first Dequeue takes the
            // candidate at index 0.
            Queue<double> after = new Queue<double>(Enumerable.Take(source, halfWindow + 1));
            // Last remaining values in "after" should be "-inf" so a maximum 
            // can always be found
            foreach (var val in Enumerable.Concat(Enumerable.Skip(source, halfWindow + 1),
                                                Enumerable.Repeat(double.NegativeInfinity, halfWindow + 1)))
            {
                double curVal = after.Dequeue();
                // The strict test against earlier values and the non-strict test against later
                // ones mean a flat plateau reports only its first index.
                if (before.All((x) => curVal > x) && after.All((x) => curVal >= x))
                {
                    yield return index;
                }
                // Both queues shift one step together so their lengths stay at halfWindow and
                // halfWindow + 1.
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
        public static IEnumerable<int> LocalMaxima(List<double> signal, int windowSize, int smoothingSize)
        {
            // Peaks are found on a smoothed copy, so the caller's list is left as it was.
            return LocalMaxima(SmoothClone(signal, smoothingSize), windowSize);
        }

        /// <summary>
        /// Smooth in place (modifies the original list as well as returns it)
        /// </summary>
        /// <param name="signal">The list to smooth</param>
        /// <param name="severity">Averaging window size : same index + (severity - 1) / 2 behind, same index + (severity + 1) / 2 in advance</param>
        /// <returns>Returns the original list (not a clone) for chaining purposes.</returns>
        public static IList<double> Smooth(IList<double> signal, int severity)
        {
            // A severity of 5 gives 2 values behind and 3 ahead, the ahead count including index i
            // itself.
            int behind = severity / 2;
            int ahead = severity - behind;
            double[] original = signal.ToArray();

            for (int i = 0; i < signal.Count; i++)
            {
                // Near the edges the window is clipped, so the divisor shrinks rather than padding
                // with zeros.
                int start = i - behind > 0 ? i - behind : 0;
                int end = i + ahead < signal.Count ? i + ahead : signal.Count;
                double sum = 0;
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
        public static IList<double> SmoothClone(IList<double> signal, int severity)
        {
            IList<double> clone = new List<double>(signal.Count);
            foreach (var s in signal)
                clone.Add(s);
            return Smooth(clone, severity);
        }

        /// <summary>
        /// Each output is a delayed sample minus the mean of the last windowSize samples, with
        /// indexes wrapping around the end of the list.
        /// </summary>
        public static List<double> HighPass(IList<double> signal, int windowSize = 5)
        {
            List<double> highPassed = new List<double>(signal.Count);
            for (int i = 0; i < signal.Count; i++)
            {
                // With windowSize 5, the sample at i - 3 is used, which for i = 0 wraps to
                // signal[Count - 3].
                int x0_index = i - (windowSize + 1) / 2;
                // For the first values x0 is wrong so let's make it ACTUALLY wrap around
                if (x0_index < 0)
                    x0_index += signal.Count;
                double x0 = signal[x0_index]; // theorical: signal[(i-(WINDOW_SIZE+1)/2) % signal.Count];
                double mean = 0;
                // doing [i > i- WINDOW_SIZE] in fact we do [i+1 >= i-WINDOW_SIZE+1], so taking (WINDOW_SIZE-1) previous indexes (with circular behavior)
                for (int j = i; j > i - windowSize; j--)
                {
                    mean += signal[j < 0 ? signal.Count + j : j]; // theorical: signal[j % signal.Count];
                }
                // Divides by the full windowSize even though the loop sums exactly windowSize
                // terms, i, i-1 ... i-windowSize+1.
                mean /= windowSize;
                highPassed.Add(x0 - mean);
            }
            return highPassed;
        }

        /// <summary>
        /// Outputs the Hamming Weight of an int.
        /// the HammingWeight represent the number of set bits in the number.
        /// example : HammingWeight(1) returns 1, HammingWeight(3) returns 2.
        /// </summary>
        /// <param name="value">Value to inspect</param>
        /// <returns>Returns the Hamming Weight</returns>
        public static int HammingWeight(int value)
        {
            // Classic SWAR bit count: pairs, then nibbles, then bytes are summed, and the multiply
            // collects every byte count into the top byte.
            value -= (value >> 1) & 0x55555555;
            value = (value & 0x33333333) + ((value >> 2) & 0x33333333);
            return ((value + (value >> 4)) & 0x0F0F0F0F) * 0x01010101 >> 24;
        }

        public static void Swap<T>(ref T lhs, ref T rhs)
        {
            T temp;
            temp = lhs;
            lhs = rhs;
            rhs = temp;
        }

        /// <returns>The index of the closest lower value in the array.</returns>
        public static int LowerNearIndex(int[] array, int level)
        {
            // Searches from the end and stops at index 0 without testing it, so 0 is returned when
            // no value is at or below level.
            int levelIndex = array.Length - 1;
            for (; 0 < levelIndex; levelIndex--)
                if (level >= array[levelIndex])
                    break;
            return levelIndex;
        }

        /// <returns>The index of the closest upper value in the array.</returns>
        public static int UpperNearIndex(int[] array, int level)
        {
            // Stops at the last index without testing it, so the last index is returned when no
            // value is at or above level.
            int levelIndex = 0;
            for (; array.Length - 1 > levelIndex; levelIndex++)
                if (level <= array[levelIndex])
                    break;
            return levelIndex;
        }

        public static int ClosestTo(this int[] collection, float target)
        {
            // An empty array leaves int.MaxValue as the result; ties keep the earliest index.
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

        /// <summary>
        /// Computes the rounded percentages of an int array. Those integers will sum up to 100.
        /// The algorithm is : Add the rounded percentages + add the highest rounding values decimals first 
        /// until reaching 100. That way, all values sum up to 100.
        /// </summary>
        public static int[] ComputeRoundedPercentages(this int[] occurrences, int sum)
        {
            // Counts that do not add up to sum can make the total drift away from 100, so the
            // shortfall loop may run too far or not at all.
            int[] roundedPercentages = new int[occurrences.Length];
            (float, int)[] decimals = new (float, int)[occurrences.Length];
            int sumInts = 0;
            for (int i = 0; i < occurrences.Length; i++)
            {
                // For counts {1, 1, 1} and sum 3 each percent is 33.33, the floors give 99, and
                // the single largest remainder gets the missing point.
                float percent = 100f * occurrences[i] / sum;
                int percentInt = (int)percent;
                // The index is stored with the fraction so it survives the sort.
                decimals[i] = (percent, i); // percent as decimal, value as index
                roundedPercentages[i] = percentInt;
                decimals[i].Item1 -= percentInt; // decimals only
                sumInts += percentInt; // sum of integers only till now
            }
            // Sort Decimals by highers. value = indexes
            System.Array.Sort(decimals, (first, second) => second.Item1.CompareTo(first.Item1));
            // adds the difference of decimal values to reach 100.
            for (int i = 0; i < 100 - sumInts; i++)
                roundedPercentages[decimals[i].Item2]++;
            return roundedPercentages;
        }
    }
}
