/*
 * Header of a technical action that gathers the stats and lock toggles of its period headers into
 * tri-state toggles and shows how many periods are attached. Each add or remove subscribes or
 * unsubscribes both toggles, then refreshes the count.
 */
using CYTATOR.Syverio.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class TechnicalActionHeader : AbstractHeader
    {
        public RectTransform PeriodContainerTransform;

        public TriStateToggle StatsToggle;
        public TriStateToggle LockToggle;

        public Text Name;
        public Text PeriodCountText;

        public override string RangeName
        {
            get
            {
                return Name.text;
            }
            set
            {
                Name.text = value;
            }
        }

        public void AddPeriodHeader(PeriodHeader periodHeader)
        {
            StatsToggle.SubscribeToggle(periodHeader.StatsToggle);
            LockToggle.SubscribeToggle(periodHeader.LockToggle);

            // The count is read from StatsToggle only, so both toggles are expected to hold the
            // same periods.
            UpdatePeriodCountText(StatsToggle.SubTogglesCount);
        }

        public void AddPeriodHeaders(IEnumerable<PeriodHeader> periodHeaders)
        {
            StatsToggle.SubscribeToggles(periodHeaders.Select(periodHeader => periodHeader.StatsToggle));
            LockToggle.SubscribeToggles(periodHeaders.Select(periodHeader => periodHeader.LockToggle));

            UpdatePeriodCountText(StatsToggle.SubTogglesCount);
        }

        public void RemovePeriodHeader(PeriodHeader periodHeader)
        {
            StatsToggle.UnsubscribeToggle(periodHeader.StatsToggle);
            LockToggle.UnsubscribeToggle(periodHeader.LockToggle);

            UpdatePeriodCountText(StatsToggle.SubTogglesCount);
        }

        public void RemovePeriodHeaders(IEnumerable<PeriodHeader> periodHeaders)
        {
            StatsToggle.UnsubscribeToggles(periodHeaders.Select(periodHeader => periodHeader.StatsToggle));
            LockToggle.UnsubscribeToggles(periodHeaders.Select(periodHeader => periodHeader.LockToggle));

            UpdatePeriodCountText(StatsToggle.SubTogglesCount);
        }

        void UpdatePeriodCountText(int periodCount)
        {
            // The count is shown as a plain integer.
            PeriodCountText.text = periodCount.ToString();
        }
    }
}
