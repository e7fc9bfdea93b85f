/*
 * Computes REBA statistics by reusing the RULA result type. It keeps the inherited counter fields
 * and the occurrence and mean-limb accessors, but sizes the counters for REBA, tallies its own set
 * of posture slots per frame including bent legs, and maps bones and rotations to counters with
 * its own table. GenerateResults must run before GetMeanLimbsData or GetOccurrenceData, since the
 * counters exist only after InitPostureArray. The inherited GetOccurrenceData calls the overridden
 * GetScoreArray, so it returns REBA's mapping.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using CYTATOR.Syverio.Ergo;
using UnityEngine;

namespace CYTATOR.Syverio.Statistics {
    public class RebaStatisticResult : RulaStatisticResult, IBoneStatisticsResult {
        public override RapidAssessment AssessmentType { get { return RapidAssessment.Reba; } }

        /// <summary>
        /// Per-frame counts of MiddleSideTab slot 10, which has three possible values. This array
        /// is exposed as the legs Lateral entry.
        /// </summary>
        public int[] legsBent;

        public RebaStatisticResult(System.Collections.Generic.HashSet<FrameRange> ranges) : base(ranges) { }

        /// <summary>
        /// Private, so it is separate from the RULA version. It allocates fresh zeroed arrays on
        /// every call, so each GenerateResults starts from zero and arrays handed out earlier keep
        /// their old counts.
        /// </summary>
        private void InitPostureArray() {
            // Sums per Result slot. This array must be at least as long as each frame's Result
            // array.
            ComputedSumScore               = new int[11];
            // Results 1 to 15 map to slots 0 to 14.
            LeftScoreOccurrence            = new int[12 + 3];
            RightScoreOccurrence           = new int[12 + 3];
            // Each counter's length bounds the values its tab slot may hold, e.g. upper arm values
            // 0 to 4. A larger value throws.
            leftUpperArm              = new int[5];
            rightUpperArm             = new int[5];
            leftShoulderElevated      = new int[2];
            leftAbduction             = new int[2];
            leftSupportedArm          = new int[2];
            rightShoulderElevated     = new int[2];
            rightAbduction            = new int[2];
            rightSupportedArm         = new int[2];
            leftLowerArm              = new int[3];
            leftWrist                 = new int[2];
            rightLowerArm             = new int[3];
            rightWrist                = new int[2];
            leftWristDeviation        = new int[2];
            leftForearmPronoSupination = new int[2];
            rightWristDeviation       = new int[2];
            rightForearmPronoSupination = new int[2];
            neck                      = new int[4];
            neckAxialRotation         = new int[2];
            neckLateralBending        = new int[2];
            trunk                     = new int[5];
            trunkAxialRotation        = new int[2];
            trunkLateralBending       = new int[2];
            seated                    = new int[2];
            legs                      = new int[2];
            legsBent                  = new int[3];
        }

        public override void GenerateResults(AbstractAssessmentScore[] assessments) {
            InitPostureArray();
            var leftScoreSum = 0;
            var rightScoreSum = 0;

            foreach (var assessment in GetRangesScores<SideAssessmentScore>(assessments)) {

                // Result[0] is the left score and Result[1] the right score, each shifted down by
                // one to index the occurrence counters. A score of 0 throws.
                LeftScoreOccurrence[assessment.Result[0] - 1] += 1;
                RightScoreOccurrence[assessment.Result[1] - 1] += 1;

                leftScoreSum += assessment.Result[0];
                rightScoreSum += assessment.Result[1];

                // Sums every Result slot so that MeanBoneScore can later average any RapidScore
                // entry.
                for (var i = 0; i < assessment.Result.Length; i++) {
                    ComputedSumScore[i] += assessment.Result[i];
                }

                // Each tab value increments the matching counter. Slot 5 of LeftSideTab and
                // RightSideTab is not counted here, unlike in the RULA version.
                leftUpperArm                    [assessment.LeftSideTab[0]]  += 1;
                rightUpperArm                   [assessment.RightSideTab[0]] += 1;
                leftShoulderElevated            [assessment.LeftSideTab[1]]  += 1;
                rightShoulderElevated           [assessment.RightSideTab[1]] += 1;
                leftAbduction                   [assessment.LeftSideTab[2]]  += 1;
                rightAbduction                  [assessment.RightSideTab[2]] += 1;
                leftSupportedArm                [assessment.LeftSideTab[3]]  += 1;
                rightSupportedArm               [assessment.RightSideTab[3]] += 1;
                leftLowerArm                    [assessment.LeftSideTab[4]]  += 1;
                rightLowerArm                   [assessment.RightSideTab[4]] += 1;
                leftWrist                       [assessment.LeftSideTab[6]]  += 1;
                rightWrist                      [assessment.RightSideTab[6]] += 1;
                leftWristDeviation              [assessment.LeftSideTab[7]]  += 1;
                rightWristDeviation             [assessment.RightSideTab[7]] += 1;
                leftForearmPronoSupination      [assessment.LeftSideTab[8]]  += 1;
                rightForearmPronoSupination     [assessment.RightSideTab[8]] += 1;
                neck                            [assessment.MiddleSideTab[0]] += 1;
                neckAxialRotation               [assessment.MiddleSideTab[1]] += 1;
                neckLateralBending              [assessment.MiddleSideTab[2]] += 1;
                trunk                           [assessment.MiddleSideTab[3]] += 1;
                seated                          [assessment.MiddleSideTab[4]] += 1;
                trunkAxialRotation              [assessment.MiddleSideTab[5]] += 1;
                trunkLateralBending             [assessment.MiddleSideTab[6]] += 1;
                legs                            [assessment.MiddleSideTab[7]] += 1;
                // Slot 10 feeds the bent-legs counter, which only REBA has.
                legsBent                        [assessment.MiddleSideTab[10]] += 1;
            }

            // Averages are rounded with Mathf.RoundToInt, which rounds halves to even. E.g. 4
            // frames with left scores 3, 4, 4, 5 and right scores 2, 3, 3, 3 give left 16/4 = 4,
            // right 11/4 = 2.75 → 3, and overall 27/8 = 3.375 → 3. ReviewedFrames must be above 0.
            LeftMeanScore = Mathf.RoundToInt((float)leftScoreSum / ReviewedFrames);
            RightMeanScore = Mathf.RoundToInt((float)rightScoreSum / ReviewedFrames);
            // The overall mean comes from both raw sums, not from the two rounded side means.
            MeanScore = Mathf.RoundToInt((float)(leftScoreSum + rightScoreSum) / (2 * ReviewedFrames));
        }

        /// <summary>
        /// Same as the RULA version, plus a Legs entry. Each entry is the summed Result slot for
        /// that RapidScore divided by ReviewedFrames.
        /// </summary>
        public override float[] GetMeanLimbsData() {
            var meanLimbsData = new float[EnumExtension.Count<StatsBone>()];
            meanLimbsData[(int)StatsBone.Head          ] = MeanBoneScore(RapidScore.Head);
            meanLimbsData[(int)StatsBone.Trunk         ] = MeanBoneScore(RapidScore.Trunk);
            meanLimbsData[(int)StatsBone.LeftElbow     ] = MeanBoneScore(RapidScore.LeftLowerArm);
            meanLimbsData[(int)StatsBone.RightElbow    ] = MeanBoneScore(RapidScore.RightLowerArm);
            meanLimbsData[(int)StatsBone.LeftShoulder  ] = MeanBoneScore(RapidScore.LeftUpperArm);
            meanLimbsData[(int)StatsBone.RightShoulder ] = MeanBoneScore(RapidScore.RightUpperArm);
            meanLimbsData[(int)StatsBone.LeftWrist     ] = MeanBoneScore(RapidScore.LeftWrist);
            meanLimbsData[(int)StatsBone.RightWrist    ] = MeanBoneScore(RapidScore.RightWrist);
            meanLimbsData[(int)StatsBone.Legs          ] = MeanBoneScore(RapidScore.Legs);
            return meanLimbsData;
        }

        /// <summary>
        /// Returns the live counter array for a bone and rotation, or null for pairs with no
        /// counter, such as any shoulder twist, an elbow rotation other than Forward, or legs
        /// Twist.
        /// </summary>
        protected override int[] GetScoreArray(StatsBone limb, StatsRotation rotation) {
            switch (limb) {
            case StatsBone.Head:
                switch (rotation) {
                case StatsRotation.Forward:
                    return neck;
                case StatsRotation.Lateral:
                    return neckLateralBending;
                case StatsRotation.Twist:
                    return neckAxialRotation;
                }
                break;
            case StatsBone.Trunk:
                switch (rotation) {
                case StatsRotation.Forward:
                    return trunk;
                case StatsRotation.Lateral:
                    return trunkLateralBending;
                case StatsRotation.Twist:
                    return trunkAxialRotation;
                }
                break;
            case StatsBone.LeftShoulder:
                switch (rotation) {
                case StatsRotation.Forward:
                    return leftUpperArm;
                case StatsRotation.Lateral:
                    return leftAbduction;
                }
                break;
            case StatsBone.LeftElbow:
                // Only forward bending is tracked for the elbow here. The middle-line counters are
                // not filled by this class.
                if (rotation == StatsRotation.Forward) {
                    return leftLowerArm;
                }
                break;
            case StatsBone.LeftWrist:
                switch (rotation) {
                case StatsRotation.Forward:
                    return leftWrist;
                case StatsRotation.Lateral:
                    return leftWristDeviation;
                case StatsRotation.Twist:
                    return leftForearmPronoSupination;
                }
                break;
            case StatsBone.RightShoulder:
                switch (rotation) {
                case StatsRotation.Forward:
                    return rightUpperArm;
                case StatsRotation.Lateral:
                    return rightAbduction;
                }
                break;
            case StatsBone.RightElbow:
                if (rotation == StatsRotation.Forward) {
                    return rightLowerArm;
                }
                break;
            case StatsBone.RightWrist:
                switch (rotation) {
                case StatsRotation.Forward:
                    return rightWrist;
                case StatsRotation.Lateral:
                    return rightWristDeviation;
                case StatsRotation.Twist:
                    return rightForearmPronoSupination;
                }
                break;
            // Legs maps Forward to legs and Lateral to legsBent.
            case StatsBone.Legs:
                switch (rotation) {
                case StatsRotation.Forward:
                    return legs;
                case StatsRotation.Lateral:
                    return legsBent;
                }
                break;
            }

            // Reached for unmapped pairs. GetOccurrenceData stores the null as it is.
            return null;
        }
    }
}
