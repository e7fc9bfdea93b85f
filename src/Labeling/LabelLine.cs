/*
 * Label track for one assessment. Its time ranges stay sorted, and inserting a range merges any
 * ranges it touches. It also holds measure values, which are pushed into the focused avatar's
 * label parameters while the playback time lies inside one of its ranges. Status updates use
 * either a binary search or a cached forward scan. SetActiveStatus adds or removes the line in the
 * shared RangeData.ActiveLabels list, so labels sharing one RangeData can restore each other's
 * measures when one of them turns off.
 */
using System.Collections.Generic;
using System.Linq;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Common;
using UnityEngine;

namespace CYTATOR.Syverio.Labeling
{
    public class LabelLine : AbstractRangeLine
    {
        public static readonly string DEFAULT_NAME = "Unnamed Label".Tr();

        public readonly Assessment Assessment;
        internal readonly Dictionary<AssessmentMeasure, Measure> AssessmentsMeasures;

        /// <summary>
        /// Index where the last status lookup landed, or INVALID_RANGE. GetNextStatus resumes from
        /// it, and inserts and removals reset it because they shift indices.
        /// </summary>
        private int m_LastRange;

        private const int INVALID_RANGE = -1;

        private bool m_Active;

        public bool Locked { get; set; }
        public bool Shown { get; set; }

        public override string DefaultName => DEFAULT_NAME;

        public LabelLine(Assessment assessment, string name, RangeData rangeData) : base(name, rangeData)
        {
            Assessment = assessment;
            AssessmentsMeasures = new Dictionary<AssessmentMeasure, Measure>();
            m_LastRange = INVALID_RANGE;
            m_Active = false;

            Locked = false;
            Shown = true;
        }

        public LabelLine(LabelLineSerializable labelSerializable, RangeData rangeData) : base(rangeData)
        {
            Assessment = (Assessment)labelSerializable.Assessment;
            AssessmentsMeasures = labelSerializable.Measures.ToDictionary(measureData => (AssessmentMeasure)measureData.AssessmentMeasure,
                measureData => measureData.Measure);
            m_LastRange = INVALID_RANGE;
            m_Active = false;

            Locked = labelSerializable.Locked;
            Shown = labelSerializable.Shown;

            // Runs last, after Assessment is set, because building each range picks its subclass
            // from Assessment.
            Initialize(labelSerializable);
        }

        /// <summary>
        /// Overridden so that `this` is typed LabelLine. That makes overload resolution pick the
        /// factory that builds assessment-specific ranges; the base version would always build a
        /// plain TimeRange.
        /// </summary>
        protected override TimeRange CreateNewRange(TimeRangeSerializable rangeSerializable)
        {
            return RangeFactory.Create(this, rangeSerializable);
        }


        /// <summary>
        /// Cheaper than UpdateStatus when time has moved forward, since the search can resume from
        /// the cached index.
        /// </summary>
        public void UpdateNextStatus(float time)
        {
            SetActiveStatus(GetNextStatus(time));
        }

        /// <summary>
        /// Update the current status of this label for the time given in argument
        /// </summary>
        /// <param name="time">The time used for updating the status</param>
        public void UpdateStatus(float time)
        {
            var isInRange = false;

            if (Ranges.Count != 0)
            {
                isInRange = FindTimeStatus(time);
            }

            SetActiveStatus(isInRange);
        }

        /// <summary>
        /// Set the current active status to false.
        /// </summary>
        public void ResetStatus()
        {
            SetActiveStatus(false);
        }

        /// <summary>
        /// Falls back to a binary search when nothing is cached or time went back before the cached
        /// range. Otherwise it walks forward. Example: ranges [0,1] and [5,6], cached 0, time 2: no
        /// range contains it, so the index runs to 2, is pulled back to 1 to stay valid, and the
        /// result is false.
        /// </summary>
        private bool GetNextStatus(float time)
        {
            if (Ranges.Count == 0)
                return false;

            if (m_LastRange == INVALID_RANGE || time < Ranges[m_LastRange].BeginTime)
                return FindTimeStatus(time);

            while (m_LastRange < Ranges.Count)
            {
                if (Ranges[m_LastRange].Contains(time))
                    return true;
                m_LastRange++;
            }

            m_LastRange--;
            return false;
        }

        private bool FindTimeStatus(float time)
        {
            var result = Find(time);
            // Turns a miss into a usable index, clamping past-the-end to the last range. Example:
            // 3 ranges and a time after all of them gives Find ~3, so the cached index is 2.
            m_LastRange = result >= 0 ? result : ~result >= Ranges.Count ? Ranges.Count - 1 : ~result;
            return result >= 0;
        }

        /// <summary>
        /// Acts only when the status changes and an avatar is focused. With no avatar, m_Active is
        /// left as it was, so a later call retries. On deactivation this label's measures are
        /// cleared, then every still-active label reapplies its own, so a measure shared with
        /// another active label gets that label's value back.
        /// </summary>
        private void SetActiveStatus(bool active)
        {
            var focusedAvatar = MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar;
            if (active != m_Active && focusedAvatar)
            {
                var labelParameters = focusedAvatar.AssessmentAvatar.LabelParameters;

                m_Active = active;

                if (m_Active)
                {
                    RangeData.ActiveLabels.Add(this);
                    ApplyMeasures(labelParameters);
                }
                else
                {
                    RangeData.ActiveLabels.Remove(this);
                    foreach (var assessmentMeasure in AssessmentsMeasures.Keys)
                    {
                        labelParameters.ClearMeasure(assessmentMeasure);
                    }

                    foreach (var labelLine in RangeData.ActiveLabels)
                    {
                        labelLine.ApplyMeasures(labelParameters);
                    }
                }
            }
        }

        /// <summary>
        /// Endpoints that land inside existing ranges stretch to cover them, then all covered
        /// ranges are replaced. Example: ranges [0,2],[4,6],[8,9] and new [1,5]: begin hits 0 and
        /// becomes 0, end hits 1 and becomes 6. The indices are 0 and 2, so nDel is 2. Index 1 is
        /// removed and slot 0 becomes [0,6], giving RangesOverlapping.
        /// </summary>
        public override InsertResult TryInsertRange(TimeRange timeRange)
        {
            InvalidateLastRange();

            var beginResult = Find(timeRange.BeginTime);
            var endResult = Find(timeRange.EndTime);

            if (beginResult >= 0)
            {
                timeRange.BeginTime = Ranges[beginResult].BeginTime;
            }

            if (endResult >= 0)
            {
                timeRange.EndTime = Ranges[endResult].EndTime;
            }

            if (beginResult < 0) beginResult = ~beginResult;
            endResult = (endResult < 0) ? ~endResult : endResult + 1;
            var insertIndex = beginResult;

            var nDel = endResult - beginResult;
            if (nDel == 0)
            {
                Ranges.Insert(insertIndex, timeRange);
                return InsertResult.Success;
            }
            else
            {
                // Keeps slot insertIndex and overwrites it, so nDel-1 removals plus the overwrite
                // replace all nDel covered ranges.
                Ranges.RemoveRange(insertIndex + 1, nDel - 1);
                Ranges[insertIndex] = timeRange;
                return InsertResult.RangesOverlapping;
            }
        }

        public override void RemoveRange(TimeRange timeRange)
        {
            base.RemoveRange(timeRange);
            InvalidateLastRange();
        }

        private void InvalidateLastRange()
        {
            m_LastRange = INVALID_RANGE;
        }

        /// <summary>
        /// The first measure stored for a key wins; a later add with the same key is ignored.
        /// </summary>
        public void AddMeasure(AssessmentMeasure assessmentMeasure, Measure measure)
        {
            if (AssessmentsMeasures.ContainsKey(assessmentMeasure))
            {
                return;
            }
            AssessmentsMeasures.Add(assessmentMeasure, measure);
        }

        public bool ContainsMeasure(AssessmentMeasure measure)
        {
            return AssessmentsMeasures.ContainsKey(measure);
        }

        public bool GetMeasure(AssessmentMeasure assessmentMeasure, out Measure measure)
        {
            return AssessmentsMeasures.TryGetValue(assessmentMeasure, out measure);
        }

        private void ApplyMeasures(LabelParameters labelParameters)
        {
            foreach (var (assessmentMeasure, measure) in AssessmentsMeasures)
            {
                labelParameters.SetMeasureValue(assessmentMeasure, measure);
            }
        }
    }
}
