/*
 * Presents a yes/no measure as a single Toggle, read and written as a Measure<bool>. Initialize
 * switches it off, and IsDirty simply reports whether it is on.
 */
namespace CYTATOR.Syverio.UI {
    using CYTATOR.Syverio.Labeling;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Toggle))]
    public class ToggleMeasureGui : AbstractMeasureGui {
        public ToggleMeasure measure;

        private Toggle Toggle => GetComponent<Toggle>();

        public override Measure Value {
            get => new Measure<bool>(Toggle.isOn);
            set => Toggle.isOn = ((Measure<bool>) value).Value;
        }

        public override void Initialize() => Toggle.isOn = false;

        public override AssessmentMeasure GetAssessmentMeasureType() => (AssessmentMeasure) measure;

        public override bool IsDirty() => Toggle.isOn;

        /// <summary>
        /// These numbers are AssessmentMeasure codes used by the cast in GetAssessmentMeasureType,
        /// so they must not be renumbered on their own.
        /// </summary>
        public enum ToggleMeasure {
            LeftArmSupported = 3,
            RightArmSupported = 4,
            LeftMuscleUse = 5,
            RightMuscleUse = 6,
            TrunkMuscleUse = 7,
            IsSeated = 8,
            IsUnbalanced = 9,
            IsShockTransportation = 14,
            OneHandManipulation = 24,
            EAWSBackSupport = 28,
            LifingEffort = 29
        }
    }
}
