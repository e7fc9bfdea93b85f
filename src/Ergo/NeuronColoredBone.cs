namespace CYTATOR.Syverio.Ergo
{
    /// <summary>
    /// Neuron skeleton segments. The explicit numbers in the comments are the implicit enum values,
    /// 0 to 34 (35 entries), so the order must match any array indexed by them.
    /// </summary>
    public enum NeuronColoredBone
    {
        Head, // 0
        Neck, // 1
        Neck1, // 2
        Neck2, // 3
        Thoracic, // 4
        Lumbar, // 5
        Lumbar1, // 6
        Waist, // 7
        LeftClavicular, // 8
        LeftArm, // 9
        LeftForearm, // 10
        LeftHand, // 11
        LeftFinger, // 12
        LeftFinger1, // 13
        LeftFinger2, // 14
        LeftFinger3, // 15
        LeftFinger4, // 16
        RightClavicular, // 17
        RightArm, // 18
        RightForearm, // 19
        RightHand, // 20
        RightFinger, // 21
        RightFinger1, // 22
        RightFinger2, // 23
        RightFinger3, // 24
        RightFinger4, // 25
        LeftThigh, // 26
        LeftLeg, // 27
        LeftAnkle, // 28
        LeftToes, // 29
        RightThigh, // 30
        RightLeg, // 31
        RightAnkle, // 32
        RightToes, // 33
        Head1 // 34
    }
}
