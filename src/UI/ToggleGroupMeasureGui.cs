/*
 * Presents a single-choice measure as toggles joined into a ToggleGroup that cannot be switched
 * off. For MovementType, the getter returns the index of the selected toggle, checking
 * Transportation first. The setter switches on the toggle at the stored index, and the group turns
 * the others off.
 */
namespace CYTATOR.Syverio.UI {
    using System;
    using Labeling;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(ToggleGroup))]
    public class ToggleGroupMeasureGui : AbstractMeasureGui {
        public ToggleGroupMeasure measure;
        public Toggle[] toggles;

        public override Measure Value {
            get {
                var resultValue = 0;

                if (measure == ToggleGroupMeasure.MovementType) {
                    GetValueForMovementType(ref resultValue);
                }

                return new Measure<int>(resultValue);
            }
            set => toggles[((Measure<int>)value).Value].isOn = true;
        }

        public override AssessmentMeasure GetAssessmentMeasureType() => (AssessmentMeasure)measure;

        public override void Initialize() {
            var group = GetComponent<ToggleGroup>();
            group.allowSwitchOff = false;

            foreach (var toggle in toggles) {
                toggle.group = group;
            }
        }

        /// <summary>
        /// Always true, so this measure is always included among a container's dirty measures.
        /// </summary>
        public override bool IsDirty() => true;

        private void GetValueForMovementType(ref int value) {
            // Toggles are indexed by the MovementType values themselves, so their order must
            // follow that enum. A count mismatch or no selection leaves the value at 0.
            if (toggles.Length == Enum.GetNames(typeof(MovementType)).Length) {
                if (toggles[(int)MovementType.Transportation].isOn) {
                    value = (int)MovementType.Transportation;
                }
                else if (toggles[(int)MovementType.PushOrPull].isOn) {
                    value = (int)MovementType.PushOrPull;
                }
            }
        }

        public enum ToggleGroupMeasure {
            MovementType = 20,
        }
    }
}
