
/*
 * Named tolerance constants for ergonomic posture checks: one per joint measure, plus general,
 * high and forearm tolerances. GLOBAL is on a much smaller scale than the other values.
 */
namespace CYTATOR.Syverio.Ergo
{
    public static class AnglesTolerance
    {
        public const float GLOBAL = 0.07f;
        public const float ELBOW_PRONO_SUPINATION = 10.0f;
        public const float WRIST_DEVIATION = 10.0f;
        public const float TRUNK_AXIAL_ROTATION = 10.0f;
        public const float TRUNK_BENDING = 10.0f;
        public const float NECK_BENDING = 10.0f;
        public const float NECK_ROTATION = 10.0f;
        public const float ARM_ABDUCTION = 20.0f;
        public const float SHOULDER_ELEVATION = 10.0f;
        public const float TOLERANCE = 6.3f;
        public const float HIGH_TOLERANCE = 12.6f;
        public const float FOREARM_TOLERANCE = 20.0f;
    }
}
