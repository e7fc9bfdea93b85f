/*
 * Header of one period that shows its begin and end times, holds stats and lock toggles, and sets
 * its own sibling order.
 */
using System;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class PeriodHeader : AbstractHeader
    {
        public Text BeginText;
        public Text EndText;

        public Toggle StatsToggle;
        public Toggle LockToggle;

        /// <summary>
        /// The name is always empty and writes are ignored.
        /// </summary>
        public override string RangeName { get => string.Empty; set { } }

        public void DisplayRange(TimeRange timeRange)
        {
            // Times are taken as seconds.
            BeginText.text = TimeSpan.FromSeconds(timeRange.BeginTime).ToFormattedString();
            EndText.text = TimeSpan.FromSeconds(timeRange.EndTime).ToFormattedString();
        }

        public void SetOrder(int index)
        {
            transform.SetSiblingIndex(index);
        }
    }
}
