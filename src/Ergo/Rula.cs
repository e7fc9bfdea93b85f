/*
 * Computes RULA-style posture scores for both sides of the body. Compute first copies raw joint
 * angles and label measures into a reusable RulaPostureParameters. Each Set step then maps one
 * body part's angle to a band index in its Levels table, reads the base note at that index and
 * adds 0/1 flags. It writes the flags into the score's side tables and the part total into both
 * the score and a RulaCompute, which then produces the left and right totals. UpdateColorLevels
 * reads part totals back from RulaCompute and the legs flag from the score, so it reflects the
 * last Compute.
 */
using System;
using CYTATOR.Syverio.Maths;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
    public class Rula : AbstractScorableRapidAssessment
    {
        /// <summary>
        /// Thresholds are in ascending order, and each table ends with float.MaxValue so every
        /// finite angle has an upper bound. Each table has the same length as its body part's Notes
        /// table, because the index UpperNearIndex returns for one is used directly to read the
        /// other. Changing one length without its partner would index out of range.
        /// </summary>
        public static readonly float[] NeckLevels = new float[] { -1f, 10f, 20f, float.MaxValue };
        public static readonly float[] TrunkLevels = new float[] { 0f, 20f, 60f, float.MaxValue };
        public static readonly float[] ShoulderLevels = new float[] { -20f, 20f, 45f, 90f, float.MaxValue };
        public static readonly float[] ElbowLevels = new float[] { 60f, 100f, float.MaxValue };
        public static readonly float[] WristLevels = new float[] { 0f, 15f, float.MaxValue };

        /// <summary>
        /// Angles in degrees. Abduction above ShoulderAbdAdd adds 1 to the upper arm score, and so
        /// does elevation above ShoulderDepression.
        /// </summary>
        public static readonly float ShoulderAbdAdd = 110f;
        public static readonly float ShoulderDepression = 15f;

        /// <summary>
        /// Base note per band, read at the band index found in the matching Levels table.
        /// </summary>
        public static readonly int[] NeckNotes = new int[] { 4, 1, 2, 3 };
        public static readonly int[] TrunkNotes = new int[] { 1, 2, 3, 4 };
        public static readonly int[] UpperArmNotes = new int[] { 2, 1, 2, 3, 4 };
        public static readonly int[] LowerArmNotes = new int[] { 2, 1, 2 };
        public static readonly int[] WristNotes = new int[] { 1, 2, 3 };

        public override int[] LimbsMaxScores { get; } = new int[] {6, 6, 4, 6, 6, 3, 3, 5, 5 };
        private readonly RulaCompute m_Compute = new RulaCompute();
        private readonly RulaPostureParameters m_RulaParam = new RulaPostureParameters();
        /// <summary>
        /// Holds the Result array plus separate left, right and middle flag tables. The Set and
        /// Update methods write both the flags and the summed part scores here.
        /// </summary>
        private readonly SideAssessmentScore m_Score = new SideAssessmentScore(EnumExtension.Count<RapidScore>() - 1, EnumExtension.Count<RapidMiddle>() - 1, EnumExtension.Count<RapidSide>(), EnumExtension.Count<RapidSide>());

        public override int[] Criticalities { get; } = new[] { 0, 3, 5 };

        public override AbstractAssessmentScore Score => m_Score;

        public override RapidAssessment AssessmentType => RapidAssessment.Rula;

        public override int MinScore => 1;

        public override int MaxScore => 7;

        public override int ScoreTicks => 7;

        public override int[] MaxColorLevels => new[] { 5, 5, 5, 5, 5, 5, 2, 4, 5, 5, 2, 4, 1, 1, 1, 1, 1, 1, 1, 1 };

        public override void Compute(RawPostureParameters rawPostureParameters,
                                     LabelParameters labelParameters,
                                     IAssessmentAvatar assessmentAvatar)
        {
            // Both updates must run before any Set call. The raw update supplies the angles, and
            // the label update supplies the supported, seated, unbalanced, muscle and load values
            // read by the upper arm, trunk, legs, muscle and force steps.
            m_RulaParam.UpdateAssessmentParameters(rawPostureParameters);
            m_RulaParam.UpdateAssessmentParameters(labelParameters);


            SetLeftUpperArmLevel(m_RulaParam.leftShoulderDegree, m_RulaParam.leftShoulderAbductionAdductionDegree, m_RulaParam.leftShoulderElevation);
            SetRightUpperArmLevel(m_RulaParam.rightShoulderFlexionExtensionDegree, m_RulaParam.rightShoulderAbductionAdductionDegree, m_RulaParam.rightShoulderElevation);
            SetLeftLowerArmLevel(m_RulaParam.leftElbowFlexionDegree, m_RulaParam.leftCrossMiddle);
            SetRightLowerArmLevel(m_RulaParam.rightElbowFlexionDegree, m_RulaParam.rightCrossMiddle);
            SetLeftWristLevel(m_RulaParam.leftWristFlexionExtensionDegree, m_RulaParam.leftWristDeviationDegree, m_RulaParam.leftForearmPronosupinationDegree);
            SetRightWristLevel(m_RulaParam.rightWristFlexionExtensionDegree, m_RulaParam.rightWristDeviationDegree, m_RulaParam.rightForearmPronosupinationDegree);
            SetNeckLevel(m_RulaParam.neckFlexionExtensionDegree, m_RulaParam.neckLateralBendingDegree, m_RulaParam.neckAxialRotationDegree);
            SetTrunkLevel(m_RulaParam.trunkFlexionExtensionDegree, m_RulaParam.trunkLateralBendingDegree, m_RulaParam.trunkAxialRotationDegree);
            SetLegsPositionLevel();
            UpdateLeftMuscle();
            UpdateLeftForce();
            UpdateRightMuscle();
            UpdateRightForce();
            UpdateMiddleMuscle();
            UpdateMiddleForce();

            // RulaCompute combines the part scores and flags just assigned to it, so it must run
            // after every Set and Update call. Result[0] and Result[1] are then overwritten with
            // its left and right totals.
            m_Compute.UpdateRulaScore();

            m_Score.Result[0] = m_Compute.LeftRulaScore;
            m_Score.Result[1] = m_Compute.RightRulaScore;
        }

        public override void UpdateColorLevels()
        {
            // Every part score is at least 1: the smallest note is 1, and the supported-arm
            // discount only applies above 1. Subtracting 1 therefore gives a zero-based color
            // level.
            ColorLevels.SetColorLevel(ColoredBone.HeadColor, m_Compute.NeckScore - 1);

            ColorLevels.SetColorLevel(ColoredBone.ThoracicColor, m_Compute.TrunkScore - 1);
            ColorLevels.SetColorLevel(ColoredBone.LumbarColor, m_Compute.TrunkScore - 1);
            ColorLevels.SetColorLevel(ColoredBone.WaistColor, m_Compute.TrunkScore - 1);

            ColorLevels.SetColorLevel(ColoredBone.LeftArmColor, m_Compute.LeftUpperArm - 1);
            ColorLevels.SetColorLevel(ColoredBone.LeftClavicularColor, m_Compute.LeftUpperArm - 1);
            ColorLevels.SetColorLevel(ColoredBone.LeftForearmColor, m_Compute.LeftLowerArm - 1);
            // Adds back the pronosupination flag that LeftWrist keeps apart, matching the wrist
            // value stored in Result.
            ColorLevels.SetColorLevel(ColoredBone.LeftHandColor, m_Compute.LeftWrist + m_Compute.LeftForearmPronosupination - 1);

            ColorLevels.SetColorLevel(ColoredBone.RightArmColor, m_Compute.RightUpperArm - 1);
            ColorLevels.SetColorLevel(ColoredBone.RightClavicularColor, m_Compute.RightUpperArm - 1);
            ColorLevels.SetColorLevel(ColoredBone.RightForearmColor, m_Compute.RightLowerArm - 1);
            ColorLevels.SetColorLevel(ColoredBone.RightHandColor, m_Compute.RightWrist + m_Compute.RightForearmPronosupination - 1);

            // Reads the stored 0-or-1 legs flag, which equals LegsScore minus 1.
            int legsScore = m_Score.MiddleSideTab[(int)RapidMiddle.Legs];

            ColorLevels.SetColorLevel(ColoredBone.RightThighColor, legsScore);
            ColorLevels.SetColorLevel(ColoredBone.RightLegColor, legsScore);
            ColorLevels.SetColorLevel(ColoredBone.RightAnkleColor, legsScore);
            ColorLevels.SetColorLevel(ColoredBone.RightToesColor, legsScore);

            ColorLevels.SetColorLevel(ColoredBone.LeftThighColor, legsScore);
            ColorLevels.SetColorLevel(ColoredBone.LeftLegColor, legsScore);
            ColorLevels.SetColorLevel(ColoredBone.LeftAnkleColor, legsScore);
            ColorLevels.SetColorLevel(ColoredBone.LeftToesColor, legsScore);
        }

        /// <summary>
        /// Example: with base note 2, an elevation of 20 (above 15) adds 1 and an abduction of 30
        /// adds nothing, giving 3. With the arm supported, 3 is above 1, so the score drops to 2. A
        /// base note of 1 with no extras stays 1 even when supported. The supported flag is
        /// recorded whether or not the discount applied.
        /// </summary>
        private void SetLeftUpperArmLevel(float flexion, float lateralFlexion, float shoulderElevation)
        {
            m_Score.LeftSideTab[(int)RapidSide.UpperArm] = MathMiscf.UpperNearIndex(ShoulderLevels, flexion);

            int score = UpperArmNotes[m_Score.LeftSideTab[(int)RapidSide.UpperArm]];

            // Each "score += tab = ..." both records the 0/1 flag in the side table and adds it to
            // the running score.
            score += m_Score.LeftSideTab[(int)RapidSide.Shoulder] = shoulderElevation > ShoulderDepression ? 1 : 0;

            score += m_Score.LeftSideTab[(int)RapidSide.Abduction] = lateralFlexion > ShoulderAbdAdd ? 1 : 0;

            score = score - (m_RulaParam.LeftArmSupporting && (score > 1) ? 1 : 0);

            m_Score.LeftSideTab[(int)RapidSide.SupportedArm] = m_RulaParam.LeftArmSupporting ? 1 : 0;

            m_Compute.LeftUpperArm = m_Score.Result[(int)RapidScore.LeftUpperArm] = score;
        }

        private void SetRightUpperArmLevel(float flexion, float lateralFlexion, float shoulderElevation)
        {
            m_Score.RightSideTab[(int)RapidSide.UpperArm] = MathMiscf.UpperNearIndex(ShoulderLevels, flexion);

            int score = UpperArmNotes[m_Score.RightSideTab[(int)RapidSide.UpperArm]];

            score += m_Score.RightSideTab[(int)RapidSide.Shoulder] = shoulderElevation > ShoulderDepression ? 1 : 0;

            score += m_Score.RightSideTab[(int)RapidSide.Abduction] = lateralFlexion > ShoulderAbdAdd ? 1 : 0;

            score = score - (m_RulaParam.RightArmSupporting && (score > 1) ? 1 : 0);

            m_Score.RightSideTab[(int)RapidSide.SupportedArm] = m_RulaParam.RightArmSupporting ? 1 : 0;

            m_Compute.RightUpperArm = m_Score.Result[(int)RapidScore.RightUpperArm] = score;
        }

        /// <summary>
        /// Base note from the elbow band, plus 1 when the arm crosses the body's middle line.
        /// </summary>
        private void SetLeftLowerArmLevel(float flexion, bool crossMiddle)
        {
            m_Score.LeftSideTab[(int)RapidSide.LowerArm] = MathMiscf.UpperNearIndex(ElbowLevels, flexion);
            int score = LowerArmNotes[m_Score.LeftSideTab[(int)RapidSide.LowerArm]];

            m_Score.LeftSideTab[(int)RapidSide.MiddleLine] = crossMiddle ? 1 : 0;
            score += crossMiddle ? 1 : 0;
            m_Compute.LeftLowerArm = m_Score.Result[(int)RapidScore.LeftLowerArm] = score;
        }

        private void SetRightLowerArmLevel(float flexion, bool crossMiddle)
        {
            m_Score.RightSideTab[(int)RapidSide.LowerArm] = MathMiscf.UpperNearIndex(ElbowLevels, flexion);
            int score = LowerArmNotes[m_Score.RightSideTab[(int)RapidSide.LowerArm]];

            m_Score.RightSideTab[(int)RapidSide.MiddleLine] = crossMiddle ? 1 : 0;

            score += crossMiddle ? 1 : 0;
            m_Compute.RightLowerArm = m_Score.Result[(int)RapidScore.RightLowerArm] = score;
        }

        /// <summary>
        /// LeftWrist holds only the flexion note plus the deviation flag. The pronosupination flag
        /// goes into its own field, and Result receives all three summed.
        /// </summary>
        private void SetLeftWristLevel(float flexion, float deviation, float forearmPronosupination)
        {
            // setting a deadzone because sometimes raw positions can bring irrelevant variations
            if (Math.Abs(flexion) < AnglesTolerance.TOLERANCE)
                flexion = 0;

            // Taking the absolute value makes flexion and extension of equal size fall in the same
            // band.
            m_Score.LeftSideTab[(int)RapidSide.Wrist] = MathMiscf.UpperNearIndex(WristLevels, Math.Abs(flexion));

            int score = WristNotes[m_Score.LeftSideTab[(int)RapidSide.Wrist]];

            score += m_Score.LeftSideTab[(int)RapidSide.WristDeviation] = IsAboveForearmTolerance(deviation) ? 1 : 0;


            m_Compute.LeftWrist = score;
            m_Compute.LeftForearmPronosupination = m_Score.LeftSideTab[(int)RapidSide.ForearmPronoSupination] = IsAboveForearmTolerance(forearmPronosupination) ? 1 : 0;

            m_Score.Result[(int)RapidScore.LeftWrist] = score + m_Compute.LeftForearmPronosupination;
        }

        private void SetRightWristLevel(float flexion, float deviation, float forearmPronosupination)
        {

            // setting a deadzone because sometimes raw positions can bring irrelevant variations
            if (Math.Abs(flexion) < AnglesTolerance.TOLERANCE)
                flexion = 0;

            // Mirrors the left wrist: the absolute flexion picks the band, and Result includes the
            // pronosupination flag while RightWrist does not.
            m_Score.RightSideTab[(int)RapidSide.Wrist] = MathMiscf.UpperNearIndex(WristLevels, Math.Abs(flexion));

            int score = WristNotes[m_Score.RightSideTab[(int)RapidSide.Wrist]];

            score += m_Score.RightSideTab[(int)RapidSide.WristDeviation] = IsAboveForearmTolerance(deviation) ? 1 : 0;


            m_Compute.RightWrist = score;
            m_Compute.RightForearmPronosupination = m_Score.RightSideTab[(int)RapidSide.ForearmPronoSupination] = IsAboveForearmTolerance(forearmPronosupination) ? 1 : 0;

            m_Score.Result[(int)RapidScore.RightWrist] = score + m_Compute.RightForearmPronosupination;
        }

        /// <summary>
        /// Any flexion from -HIGH_TOLERANCE up to NeckLevels[1] (10) is set to exactly 0, so every
        /// value in that range scores like 0. Lateral bending and axial rotation beyond their
        /// tolerances each add 1.
        /// </summary>
        private void SetNeckLevel(float flexion, float lateralBending, float axialRotation)
        {
            if (flexion.IsBetween(-AnglesTolerance.HIGH_TOLERANCE, NeckLevels[1]))
                flexion = 0;

            m_Score.MiddleSideTab[(int)RapidMiddle.Neck] = MathMiscf.UpperNearIndex(NeckLevels, flexion);

            int score = NeckNotes[m_Score.MiddleSideTab[(int)RapidMiddle.Neck]];

            score += m_Score.MiddleSideTab[(int)RapidMiddle.NeckBending] =
                (Math.Abs(lateralBending) > AnglesTolerance.NECK_BENDING) ? 1 : 0;
            score += m_Score.MiddleSideTab[(int)RapidMiddle.NeckAxialRotation] =
                (Math.Abs(axialRotation) > AnglesTolerance.NECK_ROTATION) ? 1 : 0;

            m_Compute.NeckScore = m_Score.Result[(int)RapidScore.Head] = score;
        }

        /// <summary>
        /// Follows the neck pattern but with a symmetric dead zone of plus or minus HIGH_TOLERANCE.
        /// The seated flag is recorded in the middle table but does not change the trunk score.
        /// </summary>
        private void SetTrunkLevel(float flexion, float lateral, float rotation)
        {
            if (flexion.IsBetween(-AnglesTolerance.HIGH_TOLERANCE, AnglesTolerance.HIGH_TOLERANCE))
                flexion = 0;

            m_Score.MiddleSideTab[(int)RapidMiddle.Trunk] = MathMiscf.UpperNearIndex(TrunkLevels, flexion);

            int score = TrunkNotes[m_Score.MiddleSideTab[(int)RapidMiddle.Trunk]];

            m_Score.MiddleSideTab[(int)RapidMiddle.Seat] = m_RulaParam.Seated ? 1 : 0;

            score += m_Score.MiddleSideTab[(int)RapidMiddle.TrunkBending] =
                (Math.Abs(lateral) > AnglesTolerance.TRUNK_BENDING) ? 1 : 0;
            score += m_Score.MiddleSideTab[(int)RapidMiddle.TrunkAxialRotation] =
                (Math.Abs(rotation) > AnglesTolerance.TRUNK_AXIAL_ROTATION) ? 1 : 0;

            m_Compute.TrunkScore = m_Score.Result[(int)RapidScore.Trunk] = score;
        }

        /// <summary>
        /// Legs score 2 only when unbalanced and not seated; being seated forces 1 even if
        /// unbalanced. The table stores the zero-based form, 0 or 1.
        /// </summary>
        private void SetLegsPositionLevel()
        {
            int position = m_Compute.LegsScore = m_RulaParam.Unbalanced && !m_RulaParam.Seated ? 2 : 1;
            m_Score.MiddleSideTab[(int)RapidMiddle.Legs] = position - 1;
        }

        /// <summary>
        /// The muscle and force steps copy label measures unchanged into both RulaCompute and the
        /// flag tables. Loads are stored as the integer measure, not reduced to a 0/1 flag.
        /// </summary>
        private void UpdateLeftMuscle()
        {
            m_Compute.LeftMuscle = m_Score.LeftSideTab[(int)RapidSide.Muscle] = m_RulaParam.LeftMuscleStaticDynamic ? 1 : 0;
        }

        private void UpdateRightMuscle()
        {
            m_Compute.RightMuscle = m_Score.RightSideTab[(int)RapidSide.Muscle] = m_RulaParam.RightMuscleStaticDynamic ? 1 : 0;
        }

        private void UpdateMiddleMuscle()
        {
            m_Compute.MiddleMuscle = m_Score.MiddleSideTab[(int)RapidMiddle.Muscle] = m_RulaParam.TrunkMuscleStaticDynamic ? 1 : 0;
        }

        private void UpdateLeftForce()
        {
            m_Compute.LeftForce = m_Score.LeftSideTab[(int)RapidSide.Force] = m_RulaParam.LeftForce;
        }

        private void UpdateRightForce()
        {
            m_Compute.RightForce = m_Score.RightSideTab[(int)RapidSide.Force] = m_RulaParam.RightForce;
        }

        private void UpdateMiddleForce()
        {
            m_Compute.MiddleForce = m_Score.MiddleSideTab[(int)RapidMiddle.Force] = m_RulaParam.TrunkForce;
        }
    }

    /// <summary>
    /// Per-frame working copy of the inputs this assessment reads. Public angle fields are filled
    /// from raw posture data, and the flag and load properties from labels. Every value keeps its
    /// previous content until the next update call overwrites it.
    /// </summary>
    public class RulaPostureParameters
    {
        public float leftShoulderDegree;
        public float leftShoulderAbductionAdductionDegree;
        public float leftShoulderElevation;
        public float rightShoulderFlexionExtensionDegree;
        public float rightShoulderAbductionAdductionDegree;
        public float rightShoulderElevation;
        public float leftElbowFlexionDegree;
        public float rightElbowFlexionDegree;
        public float leftWristFlexionExtensionDegree;
        public float leftForearmPronosupinationDegree;
        public float leftWristDeviationDegree;
        public float rightWristFlexionExtensionDegree;
        public float rightForearmPronosupinationDegree;
        public float rightWristDeviationDegree;

        public bool leftCrossMiddle;
        public bool rightCrossMiddle;

        public float neckFlexionExtensionDegree;
        public float neckAxialRotationDegree;
        public float neckLateralBendingDegree;
        public float trunkFlexionExtensionDegree;
        public float trunkAxialRotationDegree;
        public float trunkLateralBendingDegree;

        public bool LeftArmSupporting { get; set; }
        public bool RightArmSupporting { get; set; }
        public bool Unbalanced { get; set; }
        public bool Seated { get; set; }
        public bool LeftMuscleStaticDynamic { get; set; }
        public bool RightMuscleStaticDynamic { get; set; }
        public bool TrunkMuscleStaticDynamic { get; set; }
        public int LeftForce { get; set; }
        public int RightForce { get; set; }
        public int TrunkForce { get; set; }

        /// <summary>
        /// Copies angles one to one. Left shoulder flexion goes into leftShoulderDegree, while the
        /// right side uses rightShoulderFlexionExtensionDegree.
        /// </summary>
        public virtual void UpdateAssessmentParameters(RawPostureParameters rawData)
        {
            leftShoulderDegree = rawData.LeftShoulderFlexionExtension;
            leftShoulderAbductionAdductionDegree = rawData.LeftShoulderAbductionAdduction;
            leftShoulderElevation = rawData.LeftShoulderElevation;
            rightShoulderFlexionExtensionDegree = rawData.RightShoulderFlexionExtension;
            rightShoulderAbductionAdductionDegree = rawData.RightShoulderAbductionAdduction;
            rightShoulderElevation = rawData.RightShoulderElevation;
            leftElbowFlexionDegree = rawData.LeftElbowFlexion;
            rightElbowFlexionDegree = rawData.RightElbowFlexion;
            leftWristFlexionExtensionDegree = rawData.LeftWristFlexionExtension;
            rightWristFlexionExtensionDegree = rawData.RightWristFlexionExtension;
            leftForearmPronosupinationDegree = rawData.LeftForearmPronosupination;
            rightForearmPronosupinationDegree = rawData.RightForearmPronosupination;

            leftCrossMiddle = rawData.LeftArmCrossingMiddleLine;
            rightCrossMiddle = rawData.RightArmCrossingMiddleLine;

            neckFlexionExtensionDegree = rawData.NeckFlexionExtension;
            neckAxialRotationDegree = rawData.NeckAxialRotation;
            neckLateralBendingDegree = rawData.NeckLateralBending;
            trunkFlexionExtensionDegree = rawData.TrunkFlexionExtension;
            trunkAxialRotationDegree = rawData.TrunkAxialRotation;
            trunkLateralBendingDegree = rawData.TrunkLateralBending;

            leftWristDeviationDegree = rawData.LeftWristDeviation;
            rightWristDeviationDegree = rawData.RightWristDeviation;
        }

        public virtual void UpdateAssessmentParameters(LabelParameters labelParameters)
        {
            // Booleans and integer loads are read by measure key through GetMeasure.
            LeftArmSupporting = labelParameters.GetMeasure<bool>(Labeling.AssessmentMeasure.LeftArmSupported);
            RightArmSupporting = labelParameters.GetMeasure<bool>(Labeling.AssessmentMeasure.RightArmSupported);
            Unbalanced = labelParameters.GetMeasure<bool>(Labeling.AssessmentMeasure.IsUnbalanced);
            Seated = labelParameters.GetMeasure<bool>(Labeling.AssessmentMeasure.IsSeated);
            LeftMuscleStaticDynamic = labelParameters.GetMeasure<bool>(Labeling.AssessmentMeasure.LeftMuscleUse);
            RightMuscleStaticDynamic = labelParameters.GetMeasure<bool>(Labeling.AssessmentMeasure.RightMuscleUse);
            TrunkMuscleStaticDynamic = labelParameters.GetMeasure<bool>(Labeling.AssessmentMeasure.TrunkMuscleUse);
            LeftForce = labelParameters.GetMeasure<int>(Labeling.AssessmentMeasure.LeftLoad);
            RightForce = labelParameters.GetMeasure<int>(Labeling.AssessmentMeasure.RightLoad);
            TrunkForce = labelParameters.GetMeasure<int>(Labeling.AssessmentMeasure.TrunkLoad);
        }
    }
}
