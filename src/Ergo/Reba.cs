using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Maths;
using System;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
    /// <summary>  
    /// Provide REBA assessment computation  
    /// </summary>  
    public class Reba : AbstractScorableRapidAssessment
    {
        /// <summary>
        /// Reference to REBA Score
        /// </summary>
        public override AbstractAssessmentScore Score => m_Score;

        /// <summary>
        /// REBA Type Assessment
        /// </summary>
        public override RapidAssessment AssessmentType => RapidAssessment.Reba;

        /// <summary>Neck Score notation</summary>  
        public static readonly int[] NeckNotes = { 2, 1, 2 };

        /// <summary>Neck angle notation </summary>  
        public static readonly float[] NeckLevels = { -1, 20, Single.MaxValue };

        /// <summary>Trunk score notation</summary>  
        public static readonly int[] TrunkNotes = { 2, 1, 2, 3, 4 };

        /// <summary>Trunk angle notation </summary>  
        public static readonly float[] TrunkLevels = { -1, +1, +20, +60, Single.MaxValue };

        /// <summary> Upper arm score notation</summary>   
        public static readonly int[] UpperArmNotes = { 2, 1, 2, 3, 4 };

        /// <summary>Upper arm angle notation </summary>  
        public static readonly float[] ShoulderLevels = Rula.ShoulderLevels;

        /// <summary> Lower arm score notation</summary>  
        public static readonly int[] LowerArmNotes = { 2, 1, 2 };

        /// <summary>Lower arm angle notation </summary>  
        public static readonly float[] ElbowLevels = Rula.ElbowLevels;

        /// <summary> Wrist score notation</summary>  
        public static readonly int[] WristNotes = { 1, 2 };

        /// <summary>Wrist angle notation </summary>  
        public static readonly float[] WristLevels = { 15, Single.MaxValue };

        /// <summary> Legs score notation</summary>  
        public static readonly int[] LegNotes = { 0, 1, 2 };

        /// <summary>Legs angle notation </summary>  
        public static readonly float[] LegLevels = { 30, 60, Single.MaxValue };

        public static readonly float ShoulderAbdAdd = 110f;

        public static readonly float ShoulderDepression = 15f;

        /// <summary>
        /// Absolute MAximum scores avalaible for each limb part
        /// </summary>
        public override int[] LimbsMaxScores { get; } = new int[] { 4, 6, 4, 6, 6, 2, 2, 3, 3 };

        /// <summary>
        /// Maximum values for each color levels per Limbs
        /// </summary>
        public override int[] MaxColorLevels => new int[20] { 3, 5, 5, 5, 5, 5, 1, 2, 5, 5, 1, 2, 3, 3, 3, 3, 3, 3, 3, 3};

        /// <summary>Minimum score avalaible</summary>  
        public override int MinScore => 1;

        /// <summary>Maximum score avalaible</summary>  
        public override int MaxScore => 15;

        /// <summary>
        /// Number of ticks for Slider
        /// </summary>
        public override int ScoreTicks => 8;

        /// <summary>  
        /// Score Criticalities limits
        /// </summary>  
        public override int[] Criticalities { get; } = { 0, 4, 8 };


        /// <summary>  
        /// REBA score of both left and right sides. 
        /// </summary>  
        private readonly RebaCompute m_Compute = new RebaCompute();

        /// <summary>  
        /// Stocking REBA parameters  
        /// </summary>  
        private readonly RebaPostureParameters m_RebaParam = new RebaPostureParameters();

        /// <summary>  
        /// Score structure  
        /// </summary>  
        private readonly SideAssessmentScore m_Score = new SideAssessmentScore(EnumExtension.Count<RapidScore>(), EnumExtension.Count<RapidMiddle>(), EnumExtension.Count<RapidSide>(), EnumExtension.Count<RapidSide>());


        /// <summary>  
        /// Recompute REBA scores  
        /// </summary>  
        /// <param name="rawPostureParameters">Posture parameters set</param>  
        /// <param name="labelParameters">Label parameters set</param>
        /// <param name="assessmentAvatar">Avatar that has to be evaluated.</param>
        public override void Compute(RawPostureParameters rawPostureParameters, LabelParameters labelParameters, IAssessmentAvatar assessmentAvatar)
        {
            // Raw angles must be loaded before labels. The label overload sets Seated and arm
            // support, which the level setters below read.
            m_RebaParam.UpdateAssessmentParameters(rawPostureParameters);
            m_RebaParam.UpdateAssessmentParameters(labelParameters);

            // The left side reads leftShoulderDegree, whereas the right side uses the
            // FlexionExtension field.
            SetLeftUpperArmLevel(m_RebaParam.leftShoulderDegree, m_RebaParam.leftShoulderAbductionAdductionDegree, m_RebaParam.leftShoulderElevation);
            SetRightUpperArmLevel(m_RebaParam.rightShoulderFlexionExtensionDegree, m_RebaParam.rightShoulderAbductionAdductionDegree, m_RebaParam.rightShoulderElevation);
            SetLeftLowerArmLevel(m_RebaParam.leftElbowFlexionDegree);
            SetRightLowerArmLevel(m_RebaParam.rightElbowFlexionDegree);
            SetLeftWristLevel(m_RebaParam.leftWristFlexionExtensionDegree, m_RebaParam.leftWristDeviationDegree, m_RebaParam.leftForearmPronosupinationDegree);
            SetRightWristLevel(m_RebaParam.rightWristFlexionExtensionDegree, m_RebaParam.rightWristDeviationDegree, m_RebaParam.rightForearmPronosupinationDegree);
            SetNeckLevel(m_RebaParam.neckFlexionExtensionDegree, m_RebaParam.neckLateralBendingDegree, m_RebaParam.neckAxialRotationDegree);
            SetTrunkLevel(m_RebaParam.trunkFlexionExtensionDegree, m_RebaParam.trunkLateralBendingDegree, m_RebaParam.trunkAxialRotationDegree);
            SetLegsLevel(m_RebaParam.leftKneeDegree, m_RebaParam.rightKneeDegree);

            // Coupling, load and activity only copy label values. They must be set before
            // UpdateRebaScore combines everything.
            UpdateLeftCoupling();
            UpdateRightCoupling();
            UpdateForceLoad();
            UpdateActivity();

            m_Compute.UpdateRebaScore();

            // Only the final left and right totals are written here. The per-region results were
            // already filled by the setters above.
            m_Score.Result[(int)RapidScore.Left] = m_Compute.LeftRebaScore;
            m_Score.Result[(int)RapidScore.Right] = m_Compute.RightRebaScore;
        }


        /// <summary>
        /// Set Color Levels dependant on the computed level of each part
        /// </summary>
        public override void UpdateColorLevels()
        {
            // Scores start at 1, so subtracting 1 turns each score into a zero-based colour level.
            var trunkLevel = m_Score.Result[(int)RapidScore.Trunk] - 1;
            ColorLevels.SetColorLevel(ColoredBone.HeadColor, m_Score.Result[(int)RapidScore.Head] - 1);
            ColorLevels.SetColorLevel(ColoredBone.ThoracicColor, trunkLevel);
            ColorLevels.SetColorLevel(ColoredBone.LumbarColor, trunkLevel);
            ColorLevels.SetColorLevel(ColoredBone.WaistColor, trunkLevel);

            ColorLevels.SetColorLevel(ColoredBone.LeftArmColor, m_Compute.LeftUpperArm - 1);
            ColorLevels.SetColorLevel(ColoredBone.LeftClavicularColor, m_Compute.LeftUpperArm - 1);
            ColorLevels.SetColorLevel(ColoredBone.LeftForearmColor, m_Compute.LeftLowerArm - 1);
            ColorLevels.SetColorLevel(ColoredBone.LeftHandColor, m_Compute.LeftWrist - 1);

            ColorLevels.SetColorLevel(ColoredBone.RightArmColor, m_Compute.RightUpperArm - 1);
            ColorLevels.SetColorLevel(ColoredBone.RightClavicularColor, m_Compute.RightUpperArm - 1);
            ColorLevels.SetColorLevel(ColoredBone.RightForearmColor, m_Compute.RightLowerArm - 1);
            ColorLevels.SetColorLevel(ColoredBone.RightHandColor, m_Compute.RightWrist - 1);

            // Both legs share one colour because REBA gives a single legs score for the pair.
            var legLevel = m_Compute.LegsScore - 1;
            ColorLevels.SetColorLevel(ColoredBone.LeftThighColor, legLevel);
            ColorLevels.SetColorLevel(ColoredBone.LeftLegColor, legLevel);
            ColorLevels.SetColorLevel(ColoredBone.LeftAnkleColor, legLevel);
            ColorLevels.SetColorLevel(ColoredBone.LeftToesColor, legLevel);
            ColorLevels.SetColorLevel(ColoredBone.RightThighColor, legLevel);
            ColorLevels.SetColorLevel(ColoredBone.RightLegColor, legLevel);
            ColorLevels.SetColorLevel(ColoredBone.RightAnkleColor, legLevel);
            ColorLevels.SetColorLevel(ColoredBone.RightToesColor, legLevel);
        }


        /// <summary>
        /// Compute left upper arm score based on multiple criteria.The global score range is between 1 (best position) and 6 (bad position).
        /// <p>The global score is given by  the sum of these criteria : </p>
        /// <p>Angle between arm and body </p>
        /// <p>Shoulder is raised</p>
        /// <p>Abducted</p>
        ///<p>Supported</p> 
        /// </summary>
        /// <param name="flexion">Shoulder angle between arm and torso planes</param>  
        /// <param name="lateralFlexion">Angle made by vertical and arm</param>  
        /// <param name="shoulderElevation">Angle made by spine normal and shoulder</param>
        private void SetLeftUpperArmLevel(float flexion, float lateralFlexion, float shoulderElevation)
        {
            // UpperNearIndex picks the band of ShoulderLevels (shared with RULA) for the flexion,
            // and that band selects the base note.
            m_Score.LeftSideTab[(int)RapidSide.UpperArm] = MathMiscf.UpperNearIndex(ShoulderLevels, flexion);
            int score = UpperArmNotes[m_Score.LeftSideTab[(int)RapidSide.UpperArm]];
            // Shoulder elevation above 15 degrees adds one point. The flag is stored for display.
            score += m_Score.LeftSideTab[(int)RapidSide.Shoulder] = shoulderElevation > ShoulderDepression ? 1 : 0;
            // Abduction or adduction beyond 110 degrees adds one point.
            score += m_Score.LeftSideTab[(int)RapidSide.Abduction] = lateralFlexion > ShoulderAbdAdd ? 1 : 0;

            // Support removes one point only when the score is above 1, so a supported arm never
            // drops below 1 at this step.
            score -= (m_RebaParam.LeftArmSupporting && score > 1) ? 1 : 0;
            m_Score.LeftSideTab[(int)RapidSide.SupportedArm] = m_RebaParam.LeftArmSupporting ? 1 : 0;// advised in reba.JPG
            // MinScore >> 1 is 0, so the clamp only caps the arm at 6 and does not raise the lower
            // bound.
            score = Mathf.Clamp(score, MinScore >> 1, 6);

            m_Compute.LeftUpperArm = m_Score.Result[(int)RapidScore.LeftUpperArm] = score;
        }


        /// <summary>
        /// Compute right upper arm score based on multiple criteria.The global score range is between 1 (best position) and 6 (bad position). 
        /// <p>The global score is given by  the sum of these criteria : </p>
        /// <p>Angle between arm and body </p>
        /// <p>Shoulder is raised</p>
        /// <p>Abducted</p>
        /// <p>Supported</p> 
        /// </summary>
        /// <param name="flexion">Shoulder angle between arm and torso planes</param> 
        /// <param name="lateralFlexion">Angle made by vertical and arm.</param>  
        /// <param name="shoulderElevation">Angle made by spine normal and shoulder</param>  
        private void SetRightUpperArmLevel(float flexion, float lateralFlexion, float shoulderElevation)
        {
            m_Score.RightSideTab[(int)RapidSide.UpperArm] = MathMiscf.UpperNearIndex(ShoulderLevels, flexion);
            int score = UpperArmNotes[m_Score.RightSideTab[(int)RapidSide.UpperArm]];
            score += m_Score.RightSideTab[(int)RapidSide.Shoulder] = shoulderElevation > ShoulderDepression ? 1 : 0;
            score += m_Score.RightSideTab[(int)RapidSide.Abduction] = lateralFlexion > ShoulderAbdAdd ? 1 : 0;
            // Support removes one point only when the score is above 1, matching the left arm.
            score -= (m_RebaParam.RightArmSupporting && score > 1) ? 1 : 0;
            m_Score.RightSideTab[(int)RapidSide.SupportedArm] = m_RebaParam.RightArmSupporting ? 1 : 0;// advised in reba.JPG
            // The lower clamp bound MinScore >> 1 evaluates to 0. Only the cap of 6 has any effect
            // here.
            score = Mathf.Clamp(score, MinScore >> 1, 6);

            m_Compute.RightUpperArm = m_Score.Result[(int)RapidScore.RightUpperArm] = score;
        }


        /// <summary>
        /// Compute left lower arm score based on  
        /// </summary>
        /// <param name="flexion">Angle between arm and forearm planes</param>  
        private void SetLeftLowerArmLevel(float flexion)
        {
            // The elbow bands are shared with RULA. The middle band scores 1 and either side of it
            // scores 2.
            m_Score.LeftSideTab[(int)RapidSide.LowerArm] = MathMiscf.UpperNearIndex(ElbowLevels, flexion);
            int score = LowerArmNotes[m_Score.LeftSideTab[(int)RapidSide.LowerArm]];

            m_Compute.LeftLowerArm = m_Score.Result[(int)RapidScore.LeftLowerArm] = score;
        }


        /// <summary>
        /// Compute right lower arm score based on  
        /// </summary>
        /// <param name="flexion">Angle between arm and forearm planes</param>
        private void SetRightLowerArmLevel(float flexion)
        {
            m_Score.RightSideTab[(int)RapidSide.LowerArm] = MathMiscf.UpperNearIndex(ElbowLevels, flexion);
            int score = LowerArmNotes[m_Score.RightSideTab[(int)RapidSide.LowerArm]];

            m_Compute.RightLowerArm = m_Score.Result[(int)RapidScore.RightLowerArm] = score;
        }


        /// <summary>
        /// Compute left wrist score based on  
        /// </summary>
        /// <param name="flexion">Angle made by forearm and hand normal</param>  
        /// <param name="deviation">Rotation made by hand around forearm</param>
        /// <param name="forearmPronosupination">Twisted hand from ideal position.</param>
        private void SetLeftWristLevel(float flexion, float deviation, float forearmPronosupination)
        {
            // Wrist flexion under 6.3 degrees in magnitude is zeroed. Both signs are then compared
            // by magnitude against the 15 degree level.
            if (Math.Abs(flexion) < AnglesTolerance.TOLERANCE)
                flexion = 0f;
            m_Score.LeftSideTab[(int)RapidSide.Wrist] = MathMiscf.UpperNearIndex(WristLevels, Math.Abs(flexion));
            m_Compute.LeftWrist = WristNotes[m_Score.LeftSideTab[(int)RapidSide.Wrist]];

            // Forearm twist and wrist deviation each add one point once they pass the forearm
            // tolerance.
            m_Compute.LeftWrist += m_Score.LeftSideTab[(int)RapidSide.ForearmPronoSupination] = IsAboveForearmTolerance(forearmPronosupination) ? 1 : 0;
            m_Compute.LeftWrist += m_Score.LeftSideTab[(int)RapidSide.WristDeviation] = IsAboveForearmTolerance(deviation) ? 1 : 0;
            // Wrist is capped at 3. Band note (1 or 2) plus twist and deviation could otherwise
            // reach 4.
            m_Compute.LeftWrist = Mathf.Clamp(m_Compute.LeftWrist, MinScore >> 1, 3);

            m_Score.Result[(int)RapidScore.LeftWrist] = m_Compute.LeftWrist;
        }


        /// <summary>
        /// Compute right wrist score based on  
        /// </summary>
        /// <param name="flexion">Angle made by forearm and hand normal</param>  
        /// <param name="deviation">Rotation made by hand around forearm</param>
        /// <param name="forearmPronosupination">Twisted hand from ideal position.</param>
        private void SetRightWristLevel(float flexion, float deviation, float forearmPronosupination)
        {
            // Mirrors the left wrist: flexion under 6.3 degrees in magnitude is treated as neutral
            // before the band lookup.
            if (Math.Abs(flexion) < AnglesTolerance.TOLERANCE)
                flexion = 0f;
            m_Score.RightSideTab[(int)RapidSide.Wrist] = MathMiscf.UpperNearIndex(WristLevels, Math.Abs(flexion));
            m_Compute.RightWrist = WristNotes[m_Score.RightSideTab[(int)RapidSide.Wrist]];

            m_Compute.RightWrist += m_Score.RightSideTab[(int)RapidSide.ForearmPronoSupination] = IsAboveForearmTolerance(forearmPronosupination) ? 1 : 0;
            m_Compute.RightWrist += m_Score.RightSideTab[(int)RapidSide.WristDeviation] = IsAboveForearmTolerance(deviation) ? 1 : 0;
            // Caps the right wrist at 3, the same as the left.
            m_Compute.RightWrist = Mathf.Clamp(m_Compute.RightWrist, MinScore >> 1, 3);

            m_Score.Result[(int)RapidScore.RightWrist] = m_Compute.RightWrist;
        }


        /// <summary>
        /// Compute neck score with respect to:
        /// <para>Flexion angle made by the neck and the spine</para>
        /// <para>lateral neck flexion</para>
        /// <para>Neck axial rotation.</para>
        /// </summary>
        /// <param name="flexion">Neck angle</param>  
        /// <param name="lateral">Lateral flex angle</param>  
        /// <param name="twist">Neck twist angle</param>  
        private void SetNeckLevel(float flexion, float lateral, float twist)
        {
            // Flexion from -12.6 up to the 20 degree boundary is forced to 0, so slight extension
            // scores as the neutral neck band instead of the extension band.
            if (flexion.IsBetween(-AnglesTolerance.HIGH_TOLERANCE, NeckLevels[1]))
                flexion = 0f;
            m_Score.MiddleSideTab[(int)RapidMiddle.Neck] = MathMiscf.UpperNearIndex(NeckLevels, flexion);
            int score = NeckNotes[m_Score.MiddleSideTab[(int)RapidMiddle.Neck]];
            score += m_Score.MiddleSideTab[(int)RapidMiddle.NeckBending] = Math.Abs(lateral) > AnglesTolerance.NECK_BENDING ? 1 : 0;
            score += m_Score.MiddleSideTab[(int)RapidMiddle.NeckAxialRotation] = Math.Abs(twist) > AnglesTolerance.NECK_ROTATION ? 1 : 0;
            // The unclamped neck score is stored for display. Only the clamped value, capped at 3,
            // feeds the REBA computation.
            m_Score.Result[(int)RapidScore.Head] = score;

            // The neck is capped at 3: band note 2 plus lateral bend and twist could otherwise
            // reach 4.
            m_Compute.NeckScore = Mathf.Clamp(score, MinScore >> 1, 3);
        }


        /// <summary>
        /// Compute trunk score with respect to:
        /// <para>Flexion angle made by the trunk and the Pelvis</para>
        /// <para>lateral trunk flexion </para>
        /// <p>Trunk axial rotation.</p>
        /// </summary>   
        /// <param name="flexion">Flexion angle made by the trunk and the (Reference) Pelvis bone</param>  
        /// <param name="lateral">Lateral trunk flexion</param>  
        /// <param name="twist">Trunk axial rotation</param>  
        private void SetTrunkLevel(float flexion, float lateral, float twist)
        {
            // Flexion within ±12.6 degrees is treated as upright. This keeps small sensor noise
            // near zero from landing in the extension band below -1.
            if (flexion.IsBetween(-AnglesTolerance.HIGH_TOLERANCE, AnglesTolerance.HIGH_TOLERANCE))
                flexion = 0f;
            m_Score.MiddleSideTab[(int)RapidMiddle.Trunk] = MathMiscf.UpperNearIndex(TrunkLevels, flexion);
            int score = TrunkNotes[m_Score.MiddleSideTab[(int)RapidMiddle.Trunk]];

            // Seated is recorded for display only and adds nothing to the trunk score.
            m_Score.MiddleSideTab[(int)RapidMiddle.Seat] = m_RebaParam.Seated  ? 1 : 0;
            score += m_Score.MiddleSideTab[(int)RapidMiddle.TrunkBending] = Math.Abs(lateral) > AnglesTolerance.TRUNK_BENDING ? 1 : 0;
            score += m_Score.MiddleSideTab[(int)RapidMiddle.TrunkAxialRotation] = Math.Abs(twist) > AnglesTolerance.TRUNK_AXIAL_ROTATION ? 1 : 0;

            // The unclamped trunk score goes to the results used for colouring. The computation
            // receives it capped at 5.
            m_Score.Result[(int)RapidScore.Trunk] = score;

            m_Compute.TrunkScore = Mathf.Clamp(score, MinScore>>1, 5);
        }


        /// <summary>
        /// Compute legs score with respect to: 
        /// <para>Flexion angle made by the right and left legs with pelvis</para>
        /// </summary>  
        /// <param name="leftFlexion">Left legs flexion</param>   
        /// <param name="rightFlexion">Right legs flexion</param>  
        private void SetLegsLevel(float leftFlexion, float rightFlexion)
        {
            // Each knee flexion is mapped to note 0, 1 or 2 at the 30 and 60 degree boundaries.
            int left = LegNotes[MathMiscf.UpperNearIndex(LegLevels, leftFlexion)];
            int right = LegNotes[MathMiscf.UpperNearIndex(LegLevels, rightFlexion)];

            // Seated posture keeps the base at MinScore (1) with no flexion addition. Standing
            // instead gives 1 for matching leg bands and 2 for differing ones, then adds the
            // higher flexion note.
            int score = m_Compute.LegsScore = MinScore;
            int max = 0;

            // Both display flags are reset first so a seated posture leaves them at 0.
            m_Score.MiddleSideTab[(int)RapidMiddle.Legs] = m_Score.MiddleSideTab[(int)RapidMiddle.LegsBend] = 0;
            if (!m_RebaParam.Seated)
            {
                // Unequal left and right flexion notes count as an uneven base. For example, left
                // 40 degrees gives note 1 and right 10 degrees gives note 0, so the base is 2 and
                // max is 1, giving a legs score of 3.
                score = left == right ? 1 : 2;
                m_Score.MiddleSideTab[(int)RapidMiddle.Legs] = score - 1;
                max = Mathf.Max(left, right);
                // This stores the index of the max note inside LegNotes. It is a band position
                // used for display and is not added to the score.
                m_Score.MiddleSideTab[(int)RapidMiddle.LegsBend] = MathMisc.UpperNearIndex(LegNotes, max);
            }
            m_Score.Result[(int)RapidScore.Legs] = score + max;

            m_Compute.LegsScore = score + max;
        }


        /// <summary>
        /// Updates the left coupling score.
        /// </summary>
        private void UpdateLeftCoupling()
        {
            m_Compute.LeftCouplingScore = m_Score.LeftSideTab[(int)RapidSide.Force] = m_RebaParam.leftCouplingScore;
        }


        /// <summary>
        /// Updates the right coupling score.
        /// </summary>
        private void UpdateRightCoupling()
        {
            m_Compute.RightCouplingScore = m_Score.RightSideTab[(int)RapidSide.Force] = m_RebaParam.rightCouplingScore;
        }


        /// <summary>
        /// Updates the force load score.
        /// </summary>
        private void UpdateForceLoad()
        {
            m_Compute.ForceLoad = m_Score.MiddleSideTab[(int)RapidMiddle.Force] = m_RebaParam.forceLoadScore;
        }


        /// <summary>
        /// Updates the activity score.
        /// </summary>
        private void UpdateActivity()
        {
            m_Compute.ActivityScore = m_RebaParam.activity;
        }
    }


    /// <summary>
    /// Extends the RULA parameters with the REBA-only inputs: coupling, force/load, activity, shock
    /// and knee angles.
    /// </summary>
    public class RebaPostureParameters : RulaPostureParameters
    {
        public int leftCouplingScore { get; set; }

        public int rightCouplingScore { get; set; }

        public int activity { get; set; }

        public int forceLoadScore { get; set; }

        public bool shock { get; set; }

        // Legs
        public float leftKneeDegree;
        public float rightKneeDegree;

        /// <summary>
        /// All label-driven scores start at 0 until the first label update.
        /// </summary>
        public RebaPostureParameters()
        {
            // Side
            leftCouplingScore = 0;
            rightCouplingScore = 0;

            // Middle
            activity = 0;
            forceLoadScore = 0;
        }

        public override void UpdateAssessmentParameters(RawPostureParameters rawData)
        {
            base.UpdateAssessmentParameters(rawData);
            // Knee angles are read from the lower-leg forward flexion values, on top of the arm
            // and trunk angles loaded by the base class.
            leftKneeDegree = rawData.LeftLowerLegForwardFlexion;
            rightKneeDegree = rawData.RightLowerLegForwardFlexion;
        }

        /// <summary>
        /// Label values overwrite the support and seated flags on every call, so the raw-data
        /// update must not be relied on for them.
        /// </summary>
        public override void UpdateAssessmentParameters(LabelParameters labelParameters)
        {
            LeftArmSupporting = labelParameters.GetMeasure<bool>(AssessmentMeasure.LeftArmSupported);
            RightArmSupporting = labelParameters.GetMeasure<bool>(AssessmentMeasure.RightArmSupported);
            Seated = labelParameters.GetMeasure<bool>(AssessmentMeasure.IsSeated);
            shock = labelParameters.GetMeasure<bool>(AssessmentMeasure.IsShockTransportation);

            forceLoadScore = labelParameters.GetMeasure<int>(AssessmentMeasure.RebaLoadForce);
            // A shock or rapid-transport label adds one point to the force/load score.
            forceLoadScore += Convert.ToInt32(shock);
            leftCouplingScore = labelParameters.GetMeasure<int>(AssessmentMeasure.LeftCoupling);
            rightCouplingScore = labelParameters.GetMeasure<int>(AssessmentMeasure.RightCoupling);
            // The activity measure is a bit field. Each set flag adds one point, so for example
            // the value 5 (two bits set) gives activity 2.
            activity = MathMisc.HammingWeight(labelParameters.GetMeasure<int>(AssessmentMeasure.ActivityScore));
        }
    }
}
