/*
 * Presents a bit-mask measure as a row of independent toggles, where toggle i stands for bit 1 <<
 * i. The Value getter picks a per-measure method, which passes each switched-on toggle's bit to
 * Measure.SetFlags, but only when the toggle count matches the number of names in the matching
 * enum; otherwise the result stays 0. The setter works the other way, switching each toggle on or
 * off from Measure.ContainsFlags on its bit. Initialize clears every toggle, and IsDirty reports
 * whether any is on.
 */
namespace CYTATOR.Syverio.UI {
    using Labeling;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class FlagToggleMeasureGui : AbstractMeasureGui {
        public FlagMeasure measure;
        /// <summary>
        /// Order matters: the toggle at index i maps to bit 1 &lt;&lt; i in both the getter and the
        /// setter, for example index 3 to bit 8.
        /// </summary>
        public Toggle[] flags;

        public override Measure Value {
            get {
                var resultValue = 0;

                // A measure value with no case here yields a Measure<int> of 0.
                switch (measure) {
                    case FlagMeasure.ActivityScore: GetValueForRebaActivityScore(ref resultValue); break;
                    case FlagMeasure.ManipulationConditions: GetValueForManipulationCondition(ref resultValue); break;
                    case FlagMeasure.OperationEnvironment: GetValueForOperationEnvironment(ref resultValue); break;
                    case FlagMeasure.OrganizationConstraints: GetValueForOrganizationConstraint(ref resultValue); break;
                }

                return new Measure<int>(resultValue);
            }

            set {
                var flagsMeasure = (Measure<int>)value;
                // Each toggle's isOn is overwritten from the stored value, so no toggle keeps its
                // previous state.
                for (var flagIndex = 0; flagIndex < flags.Length; flagIndex++) {
                    flags[flagIndex].isOn = Measure.ContainsFlags(flagsMeasure.Value, 1 << flagIndex);
                }
            }
        }

        public override void Initialize() {
            foreach (var flag in flags) {
                flag.isOn = false;
            }
        }

        public override AssessmentMeasure GetAssessmentMeasureType() => (AssessmentMeasure)measure;

        public override bool IsDirty() {
            foreach (var flag in flags) {
                if (flag.isOn) {
                    return true;
                }
            }

            return false;
        }

        private void GetValueForRebaActivityScore(ref int value) {
            // If the row's toggle count differs from the enum's name count, no bits are added and
            // the measure reads as 0, even when toggles are on.
            if (flags.Length == Enum.GetNames(typeof(RebaActivity)).Length) {
                if (flags[0].isOn) {
                    Measure.SetFlags(ref value, 1);
                }

                if (flags[1].isOn) {
                    Measure.SetFlags(ref value, 2);
                }

                if (flags[2].isOn) {
                    Measure.SetFlags(ref value, 4);
                }
            }
        }

        private void GetValueForManipulationCondition(ref int value) {
            // Same pattern over seven toggles, with bits 1 through 64; a mismatched count again
            // leaves the value at 0.
            if (flags.Length == Enum.GetNames(typeof(ManipulationCondition)).Length) {
                if (flags[0].isOn) {
                    Measure.SetFlags(ref value, 1);
                }
                if (flags[1].isOn) {
                    Measure.SetFlags(ref value, 2);
                }
                if (flags[2].isOn) {
                    Measure.SetFlags(ref value, 4);
                }
                if (flags[3].isOn) {
                    Measure.SetFlags(ref value, 8);
                }
                if (flags[4].isOn) {
                    Measure.SetFlags(ref value, 16);
                }
                if (flags[5].isOn) {
                    Measure.SetFlags(ref value, 32);
                }
                if (flags[6].isOn) {
                    Measure.SetFlags(ref value, 64);
                }
            }
        }

        private void GetValueForOperationEnvironment(ref int value) {
            // Six toggles map to bits 1 through 32.
            if (flags.Length == Enum.GetNames(typeof(OperationEnvironment)).Length) {
                if (flags[0].isOn) {
                    Measure.SetFlags(ref value, 1);
                }
                if (flags[1].isOn) {
                    Measure.SetFlags(ref value, 2);
                }
                if (flags[2].isOn) {
                    Measure.SetFlags(ref value, 4);
                }
                if (flags[3].isOn) {
                    Measure.SetFlags(ref value, 8);
                }
                if (flags[4].isOn) {
                    Measure.SetFlags(ref value, 16);
                }
                if (flags[5].isOn) {
                    Measure.SetFlags(ref value, 32);
                }
            }
        }

        private void GetValueForOrganizationConstraint(ref int value) {
            // Three toggles map to bits 1, 2 and 4.
            if (flags.Length == Enum.GetNames(typeof(OrganizationConstraint)).Length) {
                if (flags[0].isOn) {
                    Measure.SetFlags(ref value, 1);
                }
                if (flags[1].isOn) {
                    Measure.SetFlags(ref value, 2);
                }
                if (flags[2].isOn) {
                    Measure.SetFlags(ref value, 4);
                }
            }
        }

        /// <summary>
        /// These numbers are the AssessmentMeasure codes produced by the cast in
        /// GetAssessmentMeasureType.
        /// </summary>
        public enum FlagMeasure {
            ActivityScore = 13,
            ManipulationConditions = 21,
            OperationEnvironment = 22,
            OrganizationConstraints = 23
        }
    }
}
