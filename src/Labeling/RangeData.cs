/*
 * Shared by every line and range of one configuration: the upper time bound ranges are clamped to,
 * and the labels currently active.
 */
using System.Collections.Generic;

namespace CYTATOR.Syverio.Labeling
{
    public class RangeData
    {
        public readonly float MaximumTime;
        public readonly List<LabelLine> ActiveLabels;

        public RangeData(float maximumTime)
        {
            MaximumTime = maximumTime;
            ActiveLabels = new List<LabelLine>();
        }
    }
}
