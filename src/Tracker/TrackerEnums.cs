/*
 * Shared tracker enumerations: attach outcomes, calibration postures, body marker roles, subject
 * sex, setup stages and the supported tracking systems.
 */
namespace CYTATOR.Syverio.Tracker
{
    public enum AttachResult
    {
        Failed,
        SavePose,
        Success,
        SaveAndSuccess,
    }

    /// <summary>
    /// TPose comes first, so a default-initialized posture reads as TPose and not None.
    /// </summary>
    public enum CalibrationPosture
    {
        TPose,
        NPose,
        IKPose,
        Standing,
        None
    }

    /// <summary>
    /// Roles are numbered from 1, so a zero or default MarkerRole matches no named role.
    /// </summary>
    public enum MarkerRole
    {
        Head = 1,
        RightHand = 2,
        RightForeArm = 3,
        RightUpperArm = 4,
        LeftHand = 5,
        LeftForeArm = 6,
        LeftUpperArm = 7,
        Waist = 8,
        RightThigh = 9,
        RightLeg = 10,
        RightFoot = 11,
        LeftThigh = 12,
        LeftLeg = 13,
        LeftFoot = 14,
        LeftShoulder = 15,
        RightShoulder = 16,
        BackSpine = 17

    }
    public enum Sexe
    {
        Male = 0,
        Female = 1
    }

    /// <summary>
    /// Stages run from FreeSkeleton to Tracking in declared order, so their integer values increase
    /// along that list.
    /// </summary>
    public enum Stage
    {
        FreeSkeleton,
        Assignation,
        Calibration,
        Tracking,
    }

    /// <summary>
    /// None comes first, so a default-initialized tracking system reads as None.
    /// </summary>
    public enum TrackingSystem
    {
        None,
        NeuronPerception,
        Kinect,
        ManualIK,
        VRIKTracker,
        Xsens,
        XsensMVN,
        SyverioMocap,
        ARKit,
        MLKit,
        WebcamCapture,
        VideoCapture
    };
}
