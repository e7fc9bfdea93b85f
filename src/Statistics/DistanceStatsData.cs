/*
 * Stores a per-frame running total of travelled distance and answers how far was covered inside a
 * set of frame ranges by subtracting running totals.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYTATOR.Syverio.Statistics
{ 
    public class DistanceStatsData
    {
        public float[] CumulativeDistance { get; set; }

        public DistanceStatsData()
        {
            CumulativeDistance = new[] {0.0f};
        }

        public DistanceStatsData(float[] cumulativeDistance)
        {
            CumulativeDistance = cumulativeDistance;
        }

        /// <summary>
        /// Each range adds total[End] minus total[Begin], with both indexes clamped into the array;
        /// with totals {0, 1, 3, 6}, range 1..3 adds 6 - 1 = 5 and range 2..99 adds 6 - 3 = 3,
        /// while a reversed range adds a negative amount.
        /// </summary>
        public float GetDistanceRange(HashSet<FrameRange> ranges)
        {
            var distance = 0.0f;
            foreach (var range in ranges)
            {
                var begin = Mathf.Clamp(range.Begin, 0, CumulativeDistance.Length - 1);
                var end = Mathf.Clamp(range.End, 0, CumulativeDistance.Length - 1);

                distance += CumulativeDistance[end] - CumulativeDistance[begin];
            }

            return distance;
        }
    }
}
