/*
 * Holds a table of occurrence counts per bone and per rotation, plus a frame count and a duration.
 * Each instance starts with an empty array in every cell, indexed by the enum values.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Statistics {
    public class OccurrenceStatsData {
        public int[,][] Occurrences { get; set; } = InitArray(EnumExtension.Count<StatsBone>(), EnumExtension.Count<StatsRotation>());

        public int Frames { get; set; }
        public float Duration { get; set; }

        public OccurrenceStatsData() { }

        private static int[,][] InitArray(int x, int y) {
            var array = new int[x, y][];
            for (var i = 0; i < x; i++) {
                for (var j = 0; j < y; j++) {
                    array[i, j] = new int[] {};
                }
            }

            return array;
        }

        /// <summary>
        /// A null table is logged and answered with an empty array. A single cell can still be null
        /// if the table was replaced by one with unmapped cells.
        /// </summary>
        public int[] GetOccurrence(StatsBone bone, StatsRotation rotation) {
            if (Occurrences == null) {
                Debug.LogError(string.Format("{0}: data uninitialized for {1}.{2}.", nameof(OccurrenceStatsData), bone, rotation));
                return new int[] {};
            }

            return Occurrences[(int)bone, (int)rotation];
        }
    }
}
