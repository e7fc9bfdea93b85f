namespace CYTATOR.Syverio.Labeling
{
    /// <summary>
    /// Keys of the labeled inputs that feed the assessments. Indexes are the declared order, so new
    /// keys belong at the end.
    /// </summary>
    public enum AssessmentMeasure
    {
        LeftLoad,
        RightLoad,
        TrunkLoad,
        LeftArmSupported,
        RightArmSupported,
        LeftMuscleUse,
        RightMuscleUse,
        TrunkMuscleUse,
        IsSeated,
        IsUnbalanced,
        LeftCoupling,
        RightCoupling,
        RebaLoadForce,
        ActivityScore,
        IsShockTransportation,
        WeightHandled,
        MaxWeightHandled,
        NioshGripQuality,
        ActionFrequency,
        ContinuousOperationTime,
        MovementType,
        ManipulationConditions,
        OperationEnvironment,
        OrganizationConstraints,
        OneHandManipulation,
        X35WorkDurationHours,
        X35PullFrequency,
        BasicPostureDetection,
        /// <summary>
        /// <para>If the body is sitting or truncal supported, EAWS load is high</para>
        /// <para>If the body is supported by a straight arm or is sitting, EAWS load is medium</para>
        /// <para>If the body has no specified support, EAWS load is none</para>
        /// </summary>
        EAWSBackSupport,
        /// <summary>
        /// <para>Once this option choosen, high EAWS load, and medium NIOSH load remains until body support changes</para>
        /// </summary>
        LifingEffort,
        X35LiftingDistance,
        X35PullingDistance
    }
}
