using CYTATOR.Syverio.Labeling;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
    /// <summary>
    /// Explicit numbers keep each method's value stable when entries are added. RapidAssessment
    /// reuses the same numbers for the shared names, so casting between the two enums keeps the
    /// method. Niosh (3) and X35109 (4) have no RapidAssessment counterpart.
    /// </summary>
    public enum Assessment
    {
        [Translation("None")]
        None = 0,
        [Translation("RULA")]
        Rula = 1,
        [Translation("REBA")]
        Reba = 2,
        [Translation("NIOSH")]
        Niosh = 3,
        [Translation("X35109")]
        X35109 = 4,
        [Translation("EAWS")]
        Eaws = 5,
        [Translation("Ergo square")]
        ErgoSquare = 6,
        [Translation("MURI")]
        Muri = 7,
        [Translation("Reach zones")]
        ReachZones = 8,
    }

    /// <summary>
    /// EAWS posture classes. The order is the declared index, so reordering changes any stored or
    /// array-indexed value.
    /// </summary>
    public enum BasicEawsPosture
    {
        [Translation("Standing (with body support) or walking")]
        StandingSupport,
        [Translation("Standing without any kind of body support")]
        StandingNormal,
        [Translation("Standing bent forward (between 20° and 60°)")]
        StandingBent,
        [Translation("Standing strongly bent forward (>60°)")]
        StandingStronglyBent,
        [Translation("Standing upright with elbow at/above shoulder level")]
        StandingElbowsUp,
        [Translation("Standing upright with hands above head level")]
        StandingHandsUp,
        [Translation("Sitting upright with back support slightly bent forward or backward")]
        SittingSupport,
        [Translation("Sitting upright without back support")]
        SittingNormal,
        [Translation("Sitting bent forward (>20°)")]
        SittingBent,
        [Translation("Sitting with elbows at/above shoulder level")]
        SittingElbowsUp,
        [Translation("Sitting with hands above head level")]
        SittingHandsUp,
        [Translation("Kneeling or crouching upright (back straight)")]
        KneelingNormal,
        [Translation("Kneeling or crouching bent forward (>20°)")]
        KneelingBent,
        [Translation("Kneeling or crouching bent forward with elbows at/above shoulder level")]
        KneelingElbowsUp,
        [Translation("Lying on back, breast or side with arms above head")]
        Lying,
        [Translation("Climbing")]
        Climbing
    }

    /// <summary>
    /// Coarse body posture. Undetermined is value 0, the default before detection.
    /// </summary>
    public enum BasicPosture
    {
        Undetermined,
        Standing,
        Sitting,
        Kneeling,
        Crouching,
        Lying,
        Climbing
    }

    /// <summary>
    /// Body segments that receive a risk color. LastBone is not a segment; it gives the count (20)
    /// for sizing arrays.
    /// </summary>
    public enum ColoredBone
    {
        HeadColor,
        WaistColor,
        LumbarColor,
        ThoracicColor,
        RightClavicularColor,
        RightArmColor,
        RightForearmColor,
        RightHandColor,
        LeftClavicularColor,
        LeftArmColor,
        LeftForearmColor,
        LeftHandColor,
        RightThighColor,
        RightLegColor,
        RightAnkleColor,
        RightToesColor,
        LeftThighColor,
        LeftLegColor,
        LeftAnkleColor,
        LeftToesColor,
        LastBone
    }

    /// <summary>
    /// Indexes of the EAWS posture sub-scores.
    /// </summary>
    public enum EawsPostureScore
    {
        BasicPostureState,
        BasicPositionEffect,
        AsymmetryEffect,
        TrunkRotationEffect,
        TrunkLateralEffect,
        FarReachEffect,
        TrunkRotationIntensity,
        TrunkLateralIntensity,
        FarReachIntensity
    }

    /// <summary>
    /// Indexes of the EAWS whole-body and section totals.
    /// </summary>
    public enum EawsWholeScore
    {
        WholeBody,
        Posture,
        Loads,
        Force,
        Extra,
        PostureEffectSum,
        AsymmetryEffectSum,
        TrunkRotationSum,
        TrunkLateralSum,
        FarReachSum
    }

    /// <summary>
    /// Three-level risk rating. Low is 0, so a default value reads as Low.
    /// </summary>
    public enum ErgonomicsCriticality
    {
        Low,
        Medium,
        High
    }

    /// <summary>
    /// Adds Unconstrained below Low, which shifts every level up by one compared with
    /// ErgonomicsCriticality (Low is 1 here, 0 there).
    /// </summary>
    public enum ExtendedErgonomicsCriticality
    {
        Unconstrained,
        Low,
        Medium,
        High
    }

    /// <summary>
    /// Joint angles, heights, step distances and reach measures computed from bone axes and
    /// positions. Every input is passed in, so each method works per frame from the given vectors.
    /// </summary>
    public interface IAssessmentAvatar
    {
        #region Trunk

        /// <summary>
        /// Angle around chest X (Euler X) (hips referential)
        /// </summary>
        /// <param name="hipsUp"></param>
        /// <param name="chestUp"></param>
        /// <param name="hipsRight"></param>
        /// <returns></returns>
        float TrunkFlexionExtension(Vector3 hipsUp, Vector3 chestUp, Vector3 hipsRight);

        /// <summary>
        /// Angle around chest Z (Euler Z) (hips referential)
        /// </summary>
        /// <param name="hipsUp"></param>
        /// <param name="chestUp"></param>
        /// <param name="hipsForward"></param>
        /// <returns></returns>
        float TrunkLateralBending(Vector3 hipsUp, Vector3 chestUp, Vector3 hipsForward);

        /// <summary>
        /// Angle around chest Y (Euler Y) (hips referential)
        /// </summary>
        /// <param name="hipsForward"></param>
        /// <param name="chestForward"></param>
        /// <param name="hipsUp"></param>
        /// <returns></returns>
        float TrunkAxialRotation(Vector3 hipsForward, Vector3 chestForward, Vector3 hipsUp);

        #endregion

        #region Neck

        /// <summary>
        /// Angle around head X (Euler X) (hips referential) this value is combined with each shoulders flexion/extension
        /// to compute real neck flexion/extension
        /// </summary>
        /// <param name="chestUp"></param>
        /// <param name="headUp"></param>
        /// <param name="chestRight"></param>
        /// <returns></returns>
        float NeckFlexionExtension(Vector3 chestUp, Vector3 headUp, Vector3 chestRight);

        /// <summary>
        /// Angle around head Z (Euler Z) (hips referential) this value is combined with each shoulders abduction/adduction
        /// to compute real neck lateral bending
        /// </summary>
        /// <param name="chestUp"></param>
        /// <param name="headUp"></param>
        /// <param name="chestForward"></param>
        /// <returns></returns>
        float NeckLateralBending(Vector3 chestUp, Vector3 headUp, Vector3 chestForward);

        /// <summary>
        /// Angle around head Y (Euler Y) (hips referential) this value is combined with trunk rotation to compute real
        /// neck rotation
        /// </summary>
        /// <param name="chestForward"></param>
        /// <param name="headForward"></param>
        /// <param name="chestUp"></param>
        /// <returns></returns>
        float NeckAxialRotation(Vector3 chestForward, Vector3 headForward, Vector3 chestUp);

        #endregion

        #region Shoulders

        /// <summary>
        /// Angle around left shoulder X (Euler X) (hips referential) apply negativ sign
        /// to combine with neck flexion/extension
        /// </summary>
        /// <param name="leftShoulderUp"></param>
        /// <param name="leftUpperArmRight"></param>
        /// <param name="leftShoulderRight"></param>
        /// <returns></returns>
        float LeftShoulderFlexionExtension(Vector3 leftShoulderUp, Vector3 leftUpperArmRight, Vector3 leftShoulderRight);

        /// <summary>
        /// Angle around right shoulder X (Euler X) (hips referential) apply negativ sign
        /// to combine with neck flexion/extension
        /// </summary>
        /// <param name="rightShoulderUp"></param>
        /// <param name="rightUpperArmRight"></param>
        /// <param name="rightShoulderRight"></param>
        /// <returns></returns>
        float RightShoulderFlexionExtension(Vector3 rightShoulderUp, Vector3 rightUpperArmRight,
            Vector3 rightShoulderRight);

        /// <summary>
        /// Angle around left shoulder Z (Euler Z) (hips referential) apply negativ sign
        /// to combine with neck lateral flexion (bending)
        /// </summary>
        /// <param name="leftShoulderUp"></param>
        /// <param name="leftUpperArmRight"></param>
        /// <param name="leftShoulderForward"></param>
        /// <returns></returns>
        float LeftShoulderAbductionAdduction(Vector3 leftShoulderUp, Vector3 leftUpperArmRight,
            Vector3 leftShoulderForward);

        /// <summary>
        /// Angle around right shoulder Z (Euler Z) (hips referential) apply negativ sign
        /// to combine with neck lateral flexion (bending)
        /// </summary>
        /// <param name="rightShoulderUp"></param>
        /// <param name="rightUpperArmRight"></param>
        /// <param name="rightShoulderForward"></param>
        /// <returns></returns>
        float RightShoulderAbductionAdduction(Vector3 rightShoulderUp, Vector3 rightUpperArmRight,
            Vector3 rightShoulderForward);

        #endregion

        #region Elbow

        /// <summary>
        /// Angle around left elbow X (Euler X) (hips referential)
        /// </summary>
        /// <param name="leftUpperArmRight"></param>
        /// <param name="leftLowerArmRight"></param>
        /// <param name="leftUpperArmUp"></param>
        /// <returns></returns>
        float LeftElbowFlexion(Vector3 leftUpperArmRight, Vector3 leftLowerArmRight, Vector3 leftUpperArmUp);

        /// <summary>
        /// Angle around right elbow X (Euler X) (hips referential)
        /// </summary>
        /// <param name="rightUpperArmRight"></param>
        /// <param name="rightLowerArmRight"></param>
        /// <param name="rightUpperArmUp"></param>
        /// <returns></returns>
        float RightElbowFlexion(Vector3 rightUpperArmRight, Vector3 rightLowerArmRight, Vector3 rightUpperArmUp);

        /// <summary>
        /// Sum (sign accounted) of angles around left elbow Y (Euler Y) (hips referential) and left shoulder Y
        /// </summary>
        /// <param name="chestForward"></param>
        /// <param name="leftLowerArmRight"></param>
        /// <param name="chestUp"></param>
        /// <returns></returns>
        float LeftElbowLateralFlexion(Vector3 chestForward, Vector3 leftLowerArmRight, Vector3 chestUp);

        /// <summary>
        /// Sum (sign accounted) of angles around right elbow Y (Euler Y) (hips referential) and right shoulder Y
        /// </summary>
        /// <param name="chestForward"></param>
        /// <param name="rightLowerArmRight"></param>
        /// <param name="chestUp"></param>
        /// <returns></returns>
        float RightElbowLateralFlexion(Vector3 chestForward, Vector3 rightLowerArmRight, Vector3 chestUp);

        #endregion

        #region Wrist

        /// <summary>
        /// Angle around left wrist X (Euler X) (hips referential)
        /// </summary>
        /// <param name="leftLowerArmRight"></param>
        /// <param name="leftHandRight"></param>
        /// <param name="leftLowerArmForward"></param>
        /// <returns></returns>
        float LeftWristFlexionExtension(Vector3 leftLowerArmRight, Vector3 leftHandRight, Vector3 leftLowerArmForward);

        /// <summary>
        /// Angle around right wrist X (Euler X) (hips referential)
        /// </summary>
        /// <param name="rightLowerArmRight"></param>
        /// <param name="rightHandRight"></param>
        /// <param name="rightLowerArmForward"></param>
        /// <returns></returns>
        float RightWristFlexionExtension(Vector3 rightLowerArmRight, Vector3 rightHandRight,
            Vector3 rightLowerArmForward);

        /// <summary>
        /// Angle around left wrist Z (Euler Z) (hips referential)
        /// </summary>
        /// <param name="leftLowerArmRight"></param>
        /// <param name="leftHandRight"></param>
        /// <param name="leftLowerArmUp"></param>
        /// <returns></returns>
        float LeftWristDeviation(Vector3 leftLowerArmRight, Vector3 leftHandRight, Vector3 leftLowerArmUp);

        /// <summary>
        /// Angle around right wrist Z (Euler Z) (hips referential)
        /// </summary>
        /// <param name="rightLowerArmRight"></param>
        /// <param name="rightHandRight"></param>
        /// <param name="rightLowerArmUp"></param>
        /// <returns></returns>
        float RightWristDeviation(Vector3 rightLowerArmRight, Vector3 rightHandRight, Vector3 rightLowerArmUp);

        #endregion

        #region Forearm

        /// <summary>
        /// Angle around left lower arm Y (Euler Y) (hips referential)
        /// </summary>
        /// <param name="leftHandUp"></param>
        /// <param name="leftLowerArmUp"></param>
        /// <param name="leftUpperArmUp"></param>
        /// <param name="leftLowerArmRight"></param>
        /// <param name="leftUpperArmRight"></param>
        /// <returns></returns>
        float LeftForearmPronosupination(Vector3 leftHandUp, Vector3 leftLowerArmUp, Vector3 leftUpperArmUp,
            Vector3 leftLowerArmRight, Vector3 leftUpperArmRight);

        /// <summary>
        /// Angle around right lower arm Y (Euler Y) (hips referential)
        /// </summary>
        /// <param name="rightHandUp"></param>
        /// <param name="rightUpperArmUp"></param>
        /// <param name="rightLowerArmUp"></param>
        /// <param name="rightLowerArmRight"></param>
        /// <param name="rightUpperArmRight"></param>
        /// <returns></returns>
        float RightForearmPronosupination(Vector3 rightHandUp, Vector3 rightLowerArmUp, Vector3 rightUpperArmUp,
            Vector3 rightLowerArmRight, Vector3 rightUpperArmRight);

        #endregion

        #region Legs

        /// <summary>
        /// Angle around left upper leg X (Euler X) (hips referential)
        /// </summary>
        /// <param name="hipsUp"></param>
        /// <param name="leftUpperLegUp"></param>
        /// <param name="hipsRight"></param>
        /// <returns></returns>
        float LeftUpperLegForwardFlexion(Vector3 hipsUp, Vector3 leftUpperLegUp, Vector3 hipsRight);

        /// <summary>
        /// Angle around right upper leg X (Euler X) (hips referential)
        /// </summary>
        /// <param name="hipsUp"></param>
        /// <param name="rightUpperLegUp"></param>
        /// <param name="hipsRight"></param>
        /// <returns></returns>
        float RightUpperLegForwardFlexion(Vector3 hipsUp, Vector3 rightUpperLegUp, Vector3 hipsRight);

        /// <summary>
        /// Angle around left upper leg Z (Euler Z) (hips referential)
        /// </summary>
        /// <param name="hipsUp"></param>
        /// <param name="leftUpperLegUp"></param>
        /// <param name="hipsForward"></param>
        /// <returns></returns>
        float LeftUpperLegAbduction(Vector3 hipsUp, Vector3 leftUpperLegUp, Vector3 hipsForward);

        /// <summary>
        /// Angle around right upper leg Z (Euler Z) (hips referential)
        /// </summary>
        /// <param name="hipsUp"></param>
        /// <param name="rightUpperLegUp"></param>
        /// <param name="hipsForward"></param>
        /// <returns></returns>
        float RightUpperLegAbduction(Vector3 hipsUp, Vector3 rightUpperLegUp, Vector3 hipsForward);

        /// <summary>
        /// Angle around left lower leg X (Euler X) (left upper leg referential)
        /// </summary>
        /// <param name="leftUpperLegUp"></param>
        /// <param name="leftLowerLegUp"></param>
        /// <param name="leftUpperLegRight"></param>
        /// <returns></returns>
        float LeftLowerLegForwardFlexion(Vector3 leftUpperLegUp, Vector3 leftLowerLegUp, Vector3 leftUpperLegRight);

        /// <summary>
        /// Angle around right lower leg X (Euler X) (right upper leg referential)
        /// </summary>
        /// <param name="rightUpperLegUp"></param>
        /// <param name="rightLowerLegUp"></param>
        /// <param name="rightUpperLegRight"></param>
        /// <returns></returns>
        float RightLowerLegForwardFlexion(Vector3 rightUpperLegUp, Vector3 rightLowerLegUp, Vector3 rightUpperLegRight);

        /// <summary>
        /// Angle around left lower leg Z (Euler Z) (left upper leg referential)
        /// </summary>
        /// <param name="leftUpperLegUp"></param>
        /// <param name="leftLowerLegUp"></param>
        /// <param name="leftUpperLegForward"></param>
        /// <returns></returns>
        float LeftLowerLegLateralFlexion(Vector3 leftUpperLegUp, Vector3 leftLowerLegUp, Vector3 leftUpperLegForward);

        /// <summary>
        /// Angle around right lower leg Z (Euler Z) (right upper leg referential)
        /// </summary>
        /// <param name="rightUpperLegUp"></param>
        /// <param name="rightLowerLegUp"></param>
        /// <param name="rightUpperLegForward"></param>
        /// <returns></returns>
        float RightLowerLegLateralFlexion(Vector3 rightUpperLegUp, Vector3 rightLowerLegUp,
            Vector3 rightUpperLegForward);

        /// <summary>
        /// Angle around left ankle X (Euler X) (left lower leg referential)
        /// </summary>
        /// <param name="leftLowerLegUp"></param>
        /// <param name="leftFootUp"></param>
        /// <param name="leftLowerLegRight"></param>
        /// <returns></returns>
        float LeftAnkleForwardFlexion(Vector3 leftLowerLegUp, Vector3 leftFootUp, Vector3 leftLowerLegRight);

        /// <summary>
        /// Angle around right ankle X (Euler X) (right lower leg referential)
        /// </summary>
        /// <param name="rightLowerLegUp"></param>
        /// <param name="rightFootUp"></param>
        /// <param name="rightLowerLegRight"></param>
        /// <returns></returns>
        float RightAnkleForwardFlexion(Vector3 rightLowerLegUp, Vector3 rightFootUp, Vector3 rightLowerLegRight);

        /// <summary>
        /// Angle around left ankle Z (Euler Z) (left lower leg referential)
        /// </summary>
        /// <param name="leftLowerLegUp"></param>
        /// <param name="leftFootUp"></param>
        /// <param name="leftLowerLegForward"></param>
        /// <returns></returns>
        float LeftAnkleLateralFlexion(Vector3 leftLowerLegUp, Vector3 leftFootUp, Vector3 leftLowerLegForward);

        /// <summary>
        /// Angle around right ankle Z (Euler Z) (right lower leg referential)
        /// </summary>
        /// <param name="rightLowerLegUp"></param>
        /// <param name="rightFootUp"></param>
        /// <param name="rightLowerLegForward"></param>
        /// <returns></returns>
        float RightAnkleLateralFlexion(Vector3 rightLowerLegUp, Vector3 rightFootUp, Vector3 rightLowerLegForward);

        /// <summary>
        /// Angle around left foot Y (Euler Y) (left up leg referential)
        /// </summary>
        /// <param name="leftFootForward"></param>
        /// <param name="leftLowerLegForward"></param>
        /// <param name="leftLowerLegUp"></param>
        /// <returns></returns>
        float LeftAnkleTwist(Vector3 leftFootForward, Vector3 leftLowerLegForward, Vector3 leftLowerLegUp);

        /// <summary>
        /// Angle around right foot Y (Euler Y) (right up leg referential)
        /// </summary>
        /// <param name="rightFootForward"></param>
        /// <param name="rightLowerLegForward"></param>
        /// <param name="rightLowerLegUp"></param>
        /// <returns></returns>
        float RightAnkleTwist(Vector3 rightFootForward, Vector3 rightLowerLegForward, Vector3 rightLowerLegUp);

        #endregion

        #region Altitudes

        /// <summary>
        /// Computes median altitude of neuron both feet positions
        /// </summary>
        /// <param name="leftFootPosition"></param>
        /// <param name="rightFootPosition"></param>
        /// <returns></returns>
        float GroundElevation(Vector3 leftFootPosition, Vector3 rightFootPosition);

        /// <summary>
        /// Computes distance from left foot to <paramref name="feetContactPoint"/>
        /// </summary>
        /// <param name="leftFootPosition"></param>
        /// <param name="feetContactPoint"></param>
        /// <returns></returns>
        float LeftFootAltitude(Vector3 leftFootPosition, float feetContactPoint);

        /// <summary>
        /// Computes distance from right foot to <paramref name="feetContactPoint"/>
        /// </summary>
        /// <param name="rightFootPosition"></param>
        /// <param name="feetContactPoint"></param>
        /// <returns></returns>
        float RightFootAltitude(Vector3 rightFootPosition, float feetContactPoint);

        /// <summary>
        /// Computes distance from left hand to <paramref name="feetContactPoint"/>
        /// </summary>
        /// <param name="leftHandPosition"></param>
        /// <param name="feetContactPoint"></param>
        /// <returns></returns>
        float LeftHandAltitude(Vector3 leftHandPosition, float feetContactPoint);

        /// <summary>
        /// Computes distance from right hand to <paramref name="feetContactPoint"/>
        /// </summary>
        /// <param name="rightHandPosition"></param>
        /// <param name="feetContactPoint"></param>
        /// <returns></returns>
        float RightHandAltitude(Vector3 rightHandPosition, float feetContactPoint);

        /// <summary>
        /// Computes distance from left elbow to <paramref name="feetContactPoint"/>
        /// </summary>
        /// <param name="leftLowerArmPosition"></param>
        /// <param name="feetContactPoint"></param>
        /// <returns></returns>
        float LeftElbowAltitude(Vector3 leftLowerArmPosition, float feetContactPoint);

        /// <summary>
        /// Computes distance from right elbow to <paramref name="feetContactPoint"/>
        /// </summary>
        /// <param name="rightLowerArmPosition"></param>
        /// <param name="feetContactPoint"></param>
        /// <returns></returns>
        float RightElbowAltitude(Vector3 rightLowerArmPosition, float feetContactPoint);

        /// <summary>
        /// Computes distance from left shoulder to <paramref name="feetContactPoint"/>
        /// </summary>
        /// <param name="leftShoulderPosition"></param>
        /// <param name="feetContactPoint"></param>
        /// <returns></returns>
        float LeftShoulderAltitude(Vector3 leftShoulderPosition, float feetContactPoint);

        /// <summary>
        /// Computes distance from right shoulder to <paramref name="feetContactPoint"/>
        /// </summary>
        /// <param name="rightShoulderPosition"></param>
        /// <param name="feetContactPoint"></param>
        /// <returns></returns>
        float RightShoulderAltitude(Vector3 rightShoulderPosition, float feetContactPoint);

        /// <summary>
        /// Computes distance from chest to <paramref name="feetContactPoint"/>
        /// </summary>
        /// <param name="chestPosition"></param>
        /// <param name="feetContactPoint"></param>
        /// <returns></returns>
        float HeartAltitude(Vector3 chestPosition, float feetContactPoint);

        /// <summary>
        /// Computes distance from neck to <paramref name="feetContactPoint"/>
        /// </summary>
        /// <param name="neckPosition"></param>
        /// <param name="feetContactPoint"></param>
        /// <returns></returns>
        float NeckAltitude(Vector3 neckPosition, float feetContactPoint);

        /// <summary>
        /// Computes distance from eyes to <paramref name="feetContactPoint"/>
        /// </summary>
        /// <param name="headUp"></param>
        /// <param name="neckUp"></param>
        /// <param name="headPosition"></param>
        /// <param name="feetContactPoint"></param>
        /// <returns></returns>
        float EyesAltitude(Vector3 headUp, Vector3 neckUp, Vector3 headPosition, float feetContactPoint);

        #endregion

        #region Foot steps

        /// <summary>
        /// Computes longitudinal distance between right and left foot
        /// </summary>
        /// <param name="leftFootPosition"></param>
        /// <param name="rightFootPosition"></param>
        /// <param name="hipsForward"></param>
        /// <returns></returns>
        float FootStepLength(Vector3 leftFootPosition, Vector3 rightFootPosition, Vector3 hipsForward);

        /// <summary>
        /// Computes lateral distance between right and left foot
        /// </summary>
        /// <param name="leftFootPosition"></param>
        /// <param name="rightFootPosition"></param>
        /// <param name="hipsRight"></param>
        /// <returns></returns>
        float FootStepWidth(Vector3 leftFootPosition, Vector3 rightFootPosition, Vector3 hipsRight);

        /// <summary>
        /// Computes vertical distance between right and left foot
        /// </summary>
        /// <param name="leftFootPosition"></param>
        /// <param name="rightFootPosition"></param>
        /// <param name="hipsUp"></param>
        /// <returns></returns>
        float FootStepHeight(Vector3 leftFootPosition, Vector3 rightFootPosition, Vector3 hipsUp);

        #endregion

        #region Shoulder Elevation & Hands

        /// <summary>
        /// Computes shoulder elevation around left shoulder X (Euler X) (hips referential)
        /// </summary>
        /// <param name="leftShoulderAngle"></param>
        /// <param name="leftShoulderLever"></param>
        /// <returns></returns>
        float LeftShoulderElevation(float leftShoulderAngle, float leftShoulderLever);

        /// <summary>
        /// Computes shoulder elevation around right shoulder X (Euler X) (hips referential)
        /// </summary>
        /// <param name="rightShoulderAngle"></param>
        /// <param name="rightShoulderLever"></param>
        /// <returns></returns>
        float RightShoulderElevation(float rightShoulderAngle, float rightShoulderLever);

        /// <summary>
        /// Tells if left hand is crossing middle line to right
        /// </summary>
        /// <param name="hips"></param>
        /// <param name="leftHand"></param>
        /// <returns></returns>
        bool LeftArmCrossingMiddleLine(Displacement hips, Displacement leftHand);

        /// <summary>
        /// Tells if right hand is crossing middle line to left
        /// </summary>
        /// <param name="hips"></param>
        /// <param name="rightHand"></param>
        /// <returns></returns>
        bool RightArmCrossingMiddleLine(Displacement hips, Displacement rightHand);

        /// <summary>
        /// Computes left hand far reach using NIOSH calculation
        /// </summary>
        /// <param name="hipsPosition"></param>
        /// <param name="leftHandPosition"></param>
        /// <param name="hipsUp"></param>
        /// <returns></returns>
        float LeftHandDistanceAway(Vector3 hipsPosition, Vector3 leftHandPosition, Vector3 hipsUp);

        /// <summary>
        /// Computes right hand far reach using NIOSH calculation
        /// </summary>
        /// <param name="hipsPosition"></param>
        /// <param name="rightHandPosition"></param>
        /// <param name="hipsUp"></param>
        /// <returns></returns>
        float RightHandDistanceAway(Vector3 hipsPosition, Vector3 rightHandPosition, Vector3 hipsUp);

        #endregion

        #region Angles global frame

        /// <summary>
        /// Per-bone axes, position and displacement in the global frame, used to build the
        /// arguments of the methods above.
        /// </summary>
        Vector3 Up(HumanBodyBones bone);
        Vector3 Right(HumanBodyBones bone);
        Vector3 Forward(HumanBodyBones bone);
        Vector3 Position(HumanBodyBones bone);
        Displacement Displacement(HumanBodyBones bone);

        #endregion
    }
}
