/*
 * Enumerations used to index bone statistics: which body segment, which rotation axis, and which
 * side to report (worst, left or right).
 */
namespace CYTATOR.Syverio.Statistics
{
    public enum StatsBone
    {
        /// <summary>
        /// Each Translation attribute gives the display label of its member, so Head is shown as
        /// "Neck" and the other members as spaced names.
        /// </summary>
        [Translation("Neck")]
        Head,
        [Translation("Trunk")]
        Trunk,
        [Translation("Legs")]
        Legs,
        [Translation("Left shoulder")]
        LeftShoulder,
        [Translation("Right shoulder")]
        RightShoulder,
        [Translation("Left elbow")]
        LeftElbow,
        [Translation("Right elbow")]
        RightElbow,
        [Translation("Left wrist")]
        LeftWrist,
        [Translation("Right wrist")]
        RightWrist,
    }
    public enum StatsRotation
    {
        Forward,
        Lateral,
        Twist
    }
    public enum StatsGlobal
    {
        Worst,
        Left,
        Right
    }
}
