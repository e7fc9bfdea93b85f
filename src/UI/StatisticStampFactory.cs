/*
 * Builds, for the bone shown by the graph filter, rows of stamps giving the share of frames in
 * each posture category of each rotation. Opening a bone destroys the old stamps, creates one
 * stamp per sprite for each rotation the bone has, writes the title, then fills the values.
 * UpdateStatistics turns the occurrence counts from StatisticsController into rounded percentages
 * of all frames and adjusts each rotation so its stamps sum to 100. Stamps are rebuilt by
 * UpdateView and on assessment change. Only their values are refreshed on OnStatisticsRefreshed.
 * m_Stamps is indexed by StatsRotation, and a stamp's index matches its occurrence index.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Graph;
using CYTATOR.Syverio.Statistics;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    public class StatisticStampFactory : AbstractGraphFilterObserver
    {

        /// <summary>
        /// Shows the rapid assessment and the translated bone name, joined by " : ".
        /// </summary>
        public Text ReviewedBoneTitle;

        /// <summary>
        /// Forward stamps go into the first row; lateral and twist stamps go into the second.
        /// </summary>
        [Header("ScrollRect content rows")]
        public Transform FirstRowPanel;
        public Transform SecondRowPanel;

        /// <summary>
        /// Cloned once per sprite by AddStatisticStamp.
        /// </summary>
        [Header("Prefab")]
        public StatisticStampGui StampPrefab;

        /// <summary>
        /// Each array's order sets the stamp order, and stamp i shows occurrence entry i of its
        /// rotation, so the order must follow the occurrence categories.
        /// </summary>
        [Header("Rapid Assessments Stickers")]
        public Sprite[] LowerArmLeftForward;
        public Sprite[] LowerArmRightForward;
        public Sprite[] LowerArmLeftLateral;
        public Sprite[] LowerArmRightLateral;
        public Sprite[] HeadForward;
        public Sprite[] HeadLateral;
        public Sprite[] HeadTwist;
        public Sprite[] TrunkForward;
        public Sprite[] TrunkLateral;
        public Sprite[] TrunkTwist;
        public Sprite[] UpperArmLeftForward;
        public Sprite[] UpperArmRightForward;
        public Sprite[] WristLeftForward;
        public Sprite[] WristLeftLateral;
        public Sprite[] WristLeftTwist;
        public Sprite[] WristRightForward;
        public Sprite[] WristRightLateral;
        public Sprite[] WristRightTwist;

        /// <summary>
        /// These replace the forward sets of the trunk and wrists under REBA and supply both rows
        /// for the legs.
        /// </summary>
        [Header("Specific REBA Stickers")]
        public Sprite[] RebaTrunk;
        public Sprite[] RebaLeftWrist;
        public Sprite[] RebaRightWrist;
        public Sprite[] RebaLegs;
        public Sprite[] RebaLegsBending;

        /// <summary>
        /// The outer index is (int)StatsRotation. A null entry means the current bone has no stamps
        /// for that rotation, and UpdateStatistics skips it.
        /// </summary>
        private readonly StatisticStampGui[][] m_Stamps = new StatisticStampGui[StatsRotationCount][];
        /// <summary>
        /// The bone whose occurrences UpdateStatistics looks up; set by both Open methods before
        /// they fill values.
        /// </summary>
        private StatsBone m_CurrentStatsBone;

        protected override void Start()
        {
            base.Start();
            if (!StampPrefab)
            {
                Debug.LogError($"{nameof(StatisticStampFactory)}: missing StampPrefab reference.");
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // A statistics refresh only rewrites the values; it does not rebuild the stamps.
            if (MonoBehaviourSingleton<StatisticsController>.Exists)
            {
                MonoBehaviourSingleton<StatisticsController>.Instance.OnStatisticsRefreshed += UpdateStatistics;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (MonoBehaviourSingleton<StatisticsController>.Exists)
            {
                MonoBehaviourSingleton<StatisticsController>.Instance.OnStatisticsRefreshed -= UpdateStatistics;
            }
        }

        public void OpenRulaStatBoneStamps(StatsBone bone)
        {
            // Clearing first removes the previous bone's stamps and leaves every rotation this
            // bone does not use as null.
            ClearAllStamps();
            m_CurrentStatsBone = bone;
            // RULA layout: shoulders get forward only, elbows forward and lateral, and head, trunk
            // and wrists all three rotations. Legs fall to the default, log a warning and get no
            // stamps.
            switch (bone)
            {
                case StatsBone.Head:
                    {
                        AddStatisticStamp(HeadForward, StatsRotation.Forward, FirstRowPanel);
                        AddStatisticStamp(HeadLateral, StatsRotation.Lateral, SecondRowPanel);
                        AddStatisticStamp(HeadTwist, StatsRotation.Twist, SecondRowPanel);
                        break;
                    }
                case StatsBone.Trunk:
                    {
                        AddStatisticStamp(TrunkForward, StatsRotation.Forward, FirstRowPanel);
                        AddStatisticStamp(TrunkLateral, StatsRotation.Lateral, SecondRowPanel);
                        AddStatisticStamp(TrunkTwist, StatsRotation.Twist, SecondRowPanel);
                        break;
                    }
                case StatsBone.LeftShoulder:
                    {
                        AddStatisticStamp(UpperArmLeftForward, StatsRotation.Forward, FirstRowPanel);
                        break;
                    }
                case StatsBone.LeftElbow:
                    {
                        AddStatisticStamp(LowerArmLeftForward, StatsRotation.Forward, FirstRowPanel);
                        AddStatisticStamp(LowerArmLeftLateral, StatsRotation.Lateral, SecondRowPanel);
                        break;
                    }
                case StatsBone.LeftWrist:
                    {
                        AddStatisticStamp(WristLeftForward, StatsRotation.Forward, FirstRowPanel);
                        AddStatisticStamp(WristLeftLateral, StatsRotation.Lateral, SecondRowPanel);
                        AddStatisticStamp(WristLeftTwist, StatsRotation.Twist, SecondRowPanel);
                        break;
                    }
                case StatsBone.RightShoulder:
                    {
                        AddStatisticStamp(UpperArmRightForward, StatsRotation.Forward, FirstRowPanel);
                        break;
                    }
                case StatsBone.RightElbow:
                    {
                        AddStatisticStamp(LowerArmRightForward, StatsRotation.Forward, FirstRowPanel);
                        AddStatisticStamp(LowerArmRightLateral, StatsRotation.Lateral, SecondRowPanel);
                        break;
                    }
                case StatsBone.RightWrist:
                    {
                        AddStatisticStamp(WristRightForward, StatsRotation.Forward, FirstRowPanel);
                        AddStatisticStamp(WristRightLateral, StatsRotation.Lateral, SecondRowPanel);
                        AddStatisticStamp(WristRightTwist, StatsRotation.Twist, SecondRowPanel);
                        break;
                    }
                default:
                    {
                        Debug.LogWarning($"{nameof(StatisticStampFactory)} : unexpected bone \"{bone}\" of type {nameof(StatsBone)}");
                        break;
                    }
            }
            // The title uses the filter subject's current bone, which is the bone passed in when
            // the call comes from UpdateView.
            ReviewedBoneTitle.text = (Rapid + " : " + subject.CurrentShown.GetTranslation());

            // New stamps have no value yet, so they are filled at once.
            UpdateStatistics();
        }

        public void OpenRebaStatBoneStamps(StatsBone bone)
        {
            ClearAllStamps();
            m_CurrentStatsBone = bone;
            // REBA layout: the trunk and wrists use REBA sprites for forward, elbows get forward
            // only, and legs use the lateral slot for the bending stickers.
            switch (bone)
            {
                case StatsBone.Head:
                    {
                        AddStatisticStamp(HeadForward, StatsRotation.Forward, FirstRowPanel);
                        AddStatisticStamp(HeadLateral, StatsRotation.Lateral, SecondRowPanel);
                        AddStatisticStamp(HeadTwist, StatsRotation.Twist, SecondRowPanel);
                        break;
                    }
                case StatsBone.Trunk:
                    {
                        AddStatisticStamp(RebaTrunk, StatsRotation.Forward, FirstRowPanel);
                        AddStatisticStamp(TrunkLateral, StatsRotation.Lateral, SecondRowPanel);
                        AddStatisticStamp(TrunkTwist, StatsRotation.Twist, SecondRowPanel);
                        break;
                    }
                case StatsBone.LeftShoulder:
                    {
                        AddStatisticStamp(UpperArmLeftForward, StatsRotation.Forward, FirstRowPanel);
                        break;
                    }
                case StatsBone.LeftElbow:
                    {
                        AddStatisticStamp(LowerArmLeftForward, StatsRotation.Forward, FirstRowPanel);
                        break;
                    }
                case StatsBone.LeftWrist:
                    {
                        AddStatisticStamp(RebaLeftWrist, StatsRotation.Forward, FirstRowPanel);
                        AddStatisticStamp(WristLeftLateral, StatsRotation.Lateral, SecondRowPanel);
                        AddStatisticStamp(WristLeftTwist, StatsRotation.Twist, SecondRowPanel);
                        break;
                    }
                case StatsBone.RightShoulder:
                    {
                        AddStatisticStamp(UpperArmRightForward, StatsRotation.Forward, FirstRowPanel);
                        break;
                    }
                case StatsBone.RightElbow:
                    {
                        AddStatisticStamp(LowerArmRightForward, StatsRotation.Forward, FirstRowPanel);
                        break;
                    }
                case StatsBone.RightWrist:
                    {
                        AddStatisticStamp(RebaRightWrist, StatsRotation.Forward, FirstRowPanel);
                        AddStatisticStamp(WristRightLateral, StatsRotation.Lateral, SecondRowPanel);
                        AddStatisticStamp(WristRightTwist, StatsRotation.Twist, SecondRowPanel);
                        break;
                    }
                case StatsBone.Legs:
                    {
                        AddStatisticStamp(RebaLegs, StatsRotation.Forward, FirstRowPanel);
                        AddStatisticStamp(RebaLegsBending, StatsRotation.Lateral, SecondRowPanel);
                        break;
                    }

                default:
                    {
                        Debug.LogWarning($"{nameof(StatisticStampFactory)} : unexpected bone \"{bone}\" of type {nameof(StatsBone)}");
                        break;
                    }
            }
            ReviewedBoneTitle.text = (Rapid + " : " + subject.CurrentShown.GetTranslation());

            UpdateStatistics();
        }

        public void UpdateStatistics()
        {
            StatisticsController statisticController = MonoBehaviourSingleton<StatisticsController>.Instance;
            // Rotations run in enum order; a rotation with no stamps is skipped.
            for (int indexRotation = 0; indexRotation < StatsRotationCount; indexRotation++)
            {
                if (m_Stamps[indexRotation] != null)
                {
                    // Per-rotation sum and the largest percentage, used for the rounding
                    // correction below.
                    int total = 0;
                    int maxIndex = 0;
                    int maxValue = 0;

                    for (int indexStamp = 0; indexStamp < m_Stamps[indexRotation].Length; indexStamp++)
                    {
                        StatisticStampGui stamp = m_Stamps[indexRotation][indexStamp];
                        if (stamp)
                        {
                            // Entry i counts frames in the category of stamp i for this bone and
                            // rotation.
                            int[] occurrences = statisticController.OccurrenceData.GetOccurrence(m_CurrentStatsBone, (StatsRotation)indexRotation);
                            // A stamp with no count, from a null array or one too short, shows
                            // "N/A" via the default argument.
                            if (occurrences != null && indexStamp < occurrences.Length)
                            {
                                // Percentage of all frames, rounded: 37 of 120 frames gives 3700 /
                                // 120 = 30.83, shown as 31.
                                int value = Mathf.RoundToInt(100f * occurrences[indexStamp] / statisticController.OccurrenceData.Frames);
                                stamp.RefreshValue(value);

                                // A strict comparison keeps the first stamp when two share the
                                // largest value.
                                if (value > maxValue)
                                {
                                    maxValue = value;
                                    maxIndex = indexStamp;
                                }

                                total += value;
                            }
                            else
                            {
                                stamp.RefreshValue();
                            }

                        }
                    }

                    // Rounding can make a row miss 100, so the difference goes to the largest
                    // stamp. For example 17, 17 and 67 total 101, so 67 becomes 66. A total of 0,
                    // all zeros or N/A, is left as it is.
                    if (total != 100 && total > 0)
                    {
                        m_Stamps[indexRotation][maxIndex].RefreshValue(maxValue + 100 - total);
                    }
                }
            }
        }

        private void AddStatisticStamp(Sprite[] vignettes, StatsRotation rotation, Transform row)
        {
            // One stamp per sprite; an empty array creates none, but still sets the rotation
            // entry.
            StatisticStampGui[] stampsGui = new StatisticStampGui[vignettes.Length];
            for (int i = 0; i < vignettes.Length; i++)
            {
                // Passing false keeps the prefab's local layout under the row instead of its world
                // position.
                stampsGui[i] = Instantiate(StampPrefab, row, false);
                stampsGui[i].Stamp = vignettes[i];
            }
            // This overwrites the entry without destroying old stamps, so the Open methods call
            // ClearAllStamps first.
            m_Stamps[(int)rotation] = stampsGui;
        }

        private void ClearAllStamps()
        {
            for (int indexRotation = 0; indexRotation < StatsRotationCount; indexRotation++)
            {
                if (m_Stamps[indexRotation] != null)
                {
                    for (int i = 0; i < m_Stamps[indexRotation].Length; i++)
                    {
                        StatisticStampGui stamp = m_Stamps[indexRotation][i];
                        // Unity's object check skips stamps that are already destroyed.
                        if (stamp)
                        {
                            // Destroy takes effect at the end of the frame, so the reference is
                            // nulled now for UpdateStatistics to skip it.
                            Destroy(stamp.gameObject);
                            m_Stamps[indexRotation][i] = null;
                        }
                    }
                    m_Stamps[indexRotation] = null;
                }
            }
        }

        /// <summary>
        /// Rebuilds for the filter subject's current bone by rapid assessment; any other assessment
        /// empties the stamps and the title.
        /// </summary>
        public override void UpdateView()
        {
            RapidAssessment currentRapid = Rapid;
            if (currentRapid == RapidAssessment.Rula)
            {
                OpenRulaStatBoneStamps(subject.CurrentShown);
            }
            else if (currentRapid == RapidAssessment.Reba)
            {
                OpenRebaStatBoneStamps(subject.CurrentShown);
            }
            else
            {
                ClearAllStamps();
                ReviewedBoneTitle.text = string.Empty;
            }
        }

        /// <summary>
        /// The view reads the current Rapid value, so the parameter is not used.
        /// </summary>
        protected override void UpdateAssessment(RapidAssessment assessment)
        {
            UpdateView();
        }
    }
}
