/*
 * Computes RULA statistics from per-frame side scores. GenerateResults allocates fresh counters,
 * then for each reviewed frame counts the left and right final scores, adds every Result slot to
 * running sums, and increments one counter per posture slot read from the left, right and middle
 * tabs. It finally sets the rounded left, right and overall means. GetOccurrenceData and
 * GetMeanLimbsData read those counters, so GenerateResults must run first. The REBA subclass
 * reuses these fields and accessors with its own sizes and bone mapping.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using CYTATOR.Syverio.Ergo;
using UnityEngine;

namespace CYTATOR.Syverio.Statistics {
    public class RulaStatisticResult : AbstractStatisticResult, IBoneStatisticsResult {
        /// <summary>
        /// Number of frames per final score, at index score - 1. This array is public and is
        /// replaced by a new array on each GenerateResults.
        /// </summary>
        public int[] LeftScoreOccurrence;
        public int[] RightScoreOccurrence;

        public override RapidAssessment AssessmentType => RapidAssessment.Rula;

        /// <summary>
        /// Sums per Result slot over the reviewed frames, read through MeanBoneScore.
        /// </summary>
        protected int[] ComputedSumScore { get; set; }

        /// <summary>
        /// Posture counters: each is indexed by a tab value and counts the frames that had that
        /// value.
        /// </summary>
        protected int[] leftUpperArm;
        protected int[] rightUpperArm;
        protected int[] leftShoulderElevated;
        protected int[] rightShoulderElevated;
        protected int[] leftAbduction;
        protected int[] rightAbduction;
        protected int[] leftSupportedArm;
        protected int[] rightSupportedArm;
        protected int[] leftLowerArm;
        protected int[] rightLowerArm;
        /// <summary>
        /// Counted from tab slot 5 of each side and exposed as the elbow Lateral entry.
        /// </summary>
        protected int[] leftMiddleLine;
        protected int[] rightMiddleLine;
        protected int[] leftWrist;
        protected int[] rightWrist;
        protected int[] leftWristDeviation;
        protected int[] rightWristDeviation;
        protected int[] leftForearmPronoSupination;
        protected int[] rightForearmPronoSupination;
        protected int[] neck;
        protected int[] neckAxialRotation;
        protected int[] neckLateralBending;
        protected int[] trunk;
        protected int[] seated;
        protected int[] trunkAxialRotation;
        protected int[] trunkLateralBending;
        protected int[] legs;


        public RulaStatisticResult(System.Collections.Generic.HashSet<FrameRange> ranges) : base(ranges) { }

        public override void GenerateResults(AbstractAssessmentScore[] assessments) {
            InitPostureArray();
            var leftScoreSum = 0;
            var rightScoreSum = 0;

            foreach (var assessment in GetRangesScores<SideAssessmentScore>(assessments)) {
                // Result[0] is the left score and Result[1] the right score. Scores must be 1 to 7
                // to fit the 7-slot counters.
                LeftScoreOccurrence[assessment.Result[0] - 1]++;
                RightScoreOccurrence[assessment.Result[1] - 1]++;

                leftScoreSum  += assessment.Result[0];
                rightScoreSum += assessment.Result[1];

                // Result can hold at most 10 slots, the length of ComputedSumScore.
                for (var i = 0; i < assessment.Result.Length; i++) {
                    ComputedSumScore[i]  += assessment.Result[i];
                }

                // Each tab value indexes its counter directly, so it must be below the counter's
                // length, e.g. 0 to 4 for the upper arm and 0 to 3 for the wrist and trunk.
                leftUpperArm               [assessment.LeftSideTab[0]] += 1;
                rightUpperArm              [assessment.RightSideTab[0]] += 1;
                leftShoulderElevated       [assessment.LeftSideTab[1]] += 1;
                rightShoulderElevated      [assessment.RightSideTab[1]] += 1;
                leftAbduction              [assessment.LeftSideTab[2]] += 1;
                rightAbduction             [assessment.RightSideTab[2]] += 1;
                leftSupportedArm           [assessment.LeftSideTab[3]] += 1;
                rightSupportedArm          [assessment.RightSideTab[3]] += 1;
                leftLowerArm               [assessment.LeftSideTab[4]] += 1;
                rightLowerArm              [assessment.RightSideTab[4]] += 1;
                leftMiddleLine             [assessment.LeftSideTab[5]] += 1;
                rightMiddleLine            [assessment.RightSideTab[5]] += 1;
                // The wrist counters have four slots here, two more than in the REBA version.
                leftWrist                  [assessment.LeftSideTab[6]] += 1;
                rightWrist                 [assessment.RightSideTab[6]] += 1;
                leftWristDeviation         [assessment.LeftSideTab[7]] += 1;
                rightWristDeviation        [assessment.RightSideTab[7]] += 1;
                leftForearmPronoSupination [assessment.LeftSideTab[8]] += 1;
                rightForearmPronoSupination[assessment.RightSideTab[8]] += 1;
                // Middle tab slots 0 to 7 cover neck, trunk, seated and legs.
                neck                       [assessment.MiddleSideTab[0]] += 1;
                neckAxialRotation          [assessment.MiddleSideTab[1]] += 1;
                neckLateralBending         [assessment.MiddleSideTab[2]] += 1;
                trunk                      [assessment.MiddleSideTab[3]] += 1;
                seated                     [assessment.MiddleSideTab[4]] += 1;
                trunkAxialRotation         [assessment.MiddleSideTab[5]] += 1;
                trunkLateralBending        [assessment.MiddleSideTab[6]] += 1;
                legs                       [assessment.MiddleSideTab[7]] += 1;
            }

            // Rounded averages per side with Mathf.RoundToInt, halves going to even. E.g. 2 frames
            // scoring left 3 and 4 give 7/2 = 3.5 → 4. With right scores 2 and 3, the overall mean
            // is 12/4 = 3.
            LeftMeanScore  = Mathf.RoundToInt((float)leftScoreSum / ReviewedFrames);
            RightMeanScore = Mathf.RoundToInt((float)rightScoreSum / ReviewedFrames);
            // The overall mean divides both raw sums by twice the frame count, rather than
            // averaging the rounded side means.
            MeanScore      = Mathf.RoundToInt((float)(leftScoreSum + rightScoreSum) / (2 * ReviewedFrames));
        }

        /// <summary>
        /// Allocates new zeroed arrays on every call. The sizes set the valid value range of each
        /// counted slot. Arrays handed out by GetOccurrenceData before this call keep their old
        /// counts.
        /// </summary>
        private void InitPostureArray() {
            ComputedSumScore               = new int[10];
            // Final scores 1 to 7 map to slots 0 to 6.
            LeftScoreOccurrence            = new int[7];
            RightScoreOccurrence           = new int[7];
            leftUpperArm              = new int[5];
            rightUpperArm             = new int[5];
            trunk                     = new int[4];
            leftShoulderElevated      = new int[2];
            leftAbduction             = new int[2];
            leftSupportedArm          = new int[2];
            rightShoulderElevated     = new int[2];
            rightAbduction            = new int[2];
            rightSupportedArm         = new int[2];
            leftLowerArm              = new int[3];
            rightLowerArm             = new int[3];
            leftMiddleLine            = new int[2];
            rightMiddleLine           = new int[2];
            leftWrist                 = new int[4];
            rightWrist                = new int[4];
            neck                      = new int[4];
            leftWristDeviation        = new int[2];
            rightWristDeviation       = new int[2];
            leftForearmPronoSupination = new int[2];
            rightForearmPronoSupination = new int[2];
            neckAxialRotation         = new int[2];
            neckLateralBending        = new int[2];
            seated                    = new int[2];
            trunkAxialRotation        = new int[2];
            trunkLateralBending       = new int[2];
            legs                      = new int[2];
        }

        /// <summary>
        /// Builds a table, by bone and rotation, of references to the live counters, not copies.
        /// Pairs with no counter get null. It assumes StatsBone and StatsRotation values run from 0
        /// to their counts minus one.
        /// </summary>
        public virtual int[,][] GetOccurrenceData() {
            var occurrenceData = new int[EnumExtension.Count<StatsBone>(), EnumExtension.Count<StatsRotation>()][];
            foreach (var bone in EnumExtension.Values<StatsBone>()) {
                foreach (var rotation in EnumExtension.Values<StatsRotation>()) {
                    // Virtual call, so a subclass's mapping decides the contents.
                    occurrenceData[(int)bone, (int)rotation] = GetScoreArray(bone, rotation);
                }
            }

            return occurrenceData;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected float MeanBoneScore(RapidScore score) {
            // Average of one Result slot over the reviewed frames, e.g. a summed head score of 30
            // over 10 frames gives 3.0. The RapidScore value is the Result slot index.
            return (float)ComputedSumScore[(int)score] / ReviewedFrames;
        }

        /// <summary>
        /// Fills one entry per mapped bone. Entries for other bones, such as Legs, stay 0.
        /// </summary>
        public virtual float[] GetMeanLimbsData() {
            var meanLimbsData = new float[EnumExtension.Count<StatsBone>()];
            meanLimbsData[(int)StatsBone.Head       ] = MeanBoneScore(RapidScore.Head);
            meanLimbsData[(int)StatsBone.Trunk      ] = MeanBoneScore(RapidScore.Trunk);
            meanLimbsData[(int)StatsBone.LeftElbow  ] = MeanBoneScore(RapidScore.LeftLowerArm);
            meanLimbsData[(int)StatsBone.RightElbow ] = MeanBoneScore(RapidScore.RightLowerArm);
            meanLimbsData[(int)StatsBone.LeftShoulder ] = MeanBoneScore(RapidScore.LeftUpperArm);
            meanLimbsData[(int)StatsBone.RightShoulder] = MeanBoneScore(RapidScore.RightUpperArm);
            meanLimbsData[(int)StatsBone.LeftWrist    ] = MeanBoneScore(RapidScore.LeftWrist);
            meanLimbsData[(int)StatsBone.RightWrist   ] = MeanBoneScore(RapidScore.RightWrist);
            return meanLimbsData;
        }

        /// <summary>
        /// Maps a bone and rotation to its counter. Shoulders have no twist, elbows use the
        /// middle-line counter for Lateral and have no twist, and Legs has no entry, so those pairs
        /// return null.
        /// </summary>
        protected virtual int[] GetScoreArray(StatsBone limb, StatsRotation rotation) {
            switch( limb ) {
            case StatsBone.Head:
                switch( rotation ) {
                case StatsRotation.Forward:
                    return neck;
                case StatsRotation.Lateral:
                    return neckLateralBending;
                case StatsRotation.Twist:
                    return neckAxialRotation;
                }
                break;
            case StatsBone.Trunk:
                switch( rotation ) {
                case StatsRotation.Forward:
                    return trunk;
                case StatsRotation.Lateral:
                    return trunkLateralBending;
                case StatsRotation.Twist:
                    return trunkAxialRotation;
                }
                break;
            case StatsBone.LeftShoulder:
                switch( rotation ) {
                case StatsRotation.Forward:
                    return leftUpperArm;
                case StatsRotation.Lateral:
                    return leftAbduction;
                }
                break;
            case StatsBone.LeftElbow:
                switch( rotation ) {
                case StatsRotation.Forward:
                    return leftLowerArm;
                case StatsRotation.Lateral:
                    return leftMiddleLine;
                }
                break;
            case StatsBone.LeftWrist:
                switch( rotation ) {
                case StatsRotation.Forward:
                    return leftWrist;
                case StatsRotation.Lateral:
                    return leftWristDeviation;
                case StatsRotation.Twist:
                    return leftForearmPronoSupination;
                }
                break;
            case StatsBone.RightShoulder:
                switch( rotation ) {
                case StatsRotation.Forward:
                    return rightUpperArm;
                case StatsRotation.Lateral:
                    return rightAbduction;
                }
                break;
            case StatsBone.RightElbow:
                switch( rotation ) {
                case StatsRotation.Forward:
                    return rightLowerArm;
                case StatsRotation.Lateral:
                    return rightMiddleLine;
                }
                break;
            case StatsBone.RightWrist:
                switch( rotation ) {
                case StatsRotation.Forward:
                    return rightWrist;
                case StatsRotation.Lateral:
                    return rightWristDeviation;
                case StatsRotation.Twist:
                    return rightForearmPronoSupination;
                }
                break;
            }

            // Also returned when a matched bone has no case for the rotation.
            return null;
        }
    }
}
