/*
 * Presents a weight measure as a numeric InputField, read and written as a Measure<float> in the
 * invariant culture. Initialize limits input to six decimal characters, strips a leading minus
 * sign on every edit and shows the default of 0. IsDirty compares the parsed text against that
 * default.
 */
namespace CYTATOR.Syverio.UI {
    using Labeling;
    using System.Globalization;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(InputField))]
    public class InputMeasureGui : AbstractMeasureGui {
        public FloatMeasure measure;

        private InputField Input => GetComponent<InputField>();

        private float InputFieldValue {
            // Parsing uses the invariant culture so a dot is the decimal mark on every system; an
            // empty or lone "." text reads as the default value.
            get => float.TryParse(Input.text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture.NumberFormat, out var parsed) ? parsed : defaultValue;
            set => Input.text = value.ToString(CultureInfo.InvariantCulture.NumberFormat);
        }

        public override Measure Value {
            get => new Measure<float>(InputFieldValue);
            set => InputFieldValue = ((Measure<float>) value).Value;
        }

        private float defaultValue;

        public override void Initialize() {
            switch (measure) {
                case FloatMeasure.WeightHandled:
                case FloatMeasure.MaxWeightHandled:
                    Input.text = "0";
                    defaultValue = 0;
                    break;
            }

            Input.characterLimit = 6;
            Input.contentType = InputField.ContentType.DecimalNumber;
            Input.onValueChanged.AddListener(AbsoluteValue);
            Input.text = defaultValue.ToString();
        }

        public override AssessmentMeasure GetAssessmentMeasureType() => (AssessmentMeasure) measure;

        /// <summary>
        /// The comparison happens after parsing, so text such as "0.0" or an empty field still
        /// counts as unchanged.
        /// </summary>
        public override bool IsDirty() => InputFieldValue != defaultValue;

        /// <summary>
        /// Setting the text raises onValueChanged again, but the rewritten text has no leading
        /// minus, so the second pass changes nothing. For example, "-12.5" becomes "12.5".
        /// </summary>
        private void AbsoluteValue(string text) {
            Input.text = (text.Length > 0 && text[0] == '-') ? text.Remove(0, 1) : text;
        }

        public enum FloatMeasure {
            WeightHandled = 15,
            MaxWeightHandled = 16
        }
    }
}
