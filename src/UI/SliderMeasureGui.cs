/*
 * Presents a stepped measure as a Unity Slider whose whole-number position picks a label to show
 * in an optional Text. Initialize hooks the text update to value changes, then sets the range and
 * starting position for each measure. Value exposes the position as a Measure<int>, and IsDirty
 * compares the position against the starting position set for that measure.
 */
namespace CYTATOR.Syverio.UI {
    using Labeling;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Slider))]
    public class SliderMeasureGui : AbstractMeasureGui {
        public SliderMeasure measure;
        public Text Text;

        private Slider Slider => GetComponent<Slider>();

        public override Measure Value {
            // The float slider value is cast to int; with wholeNumbers set, this is the exact
            // step.
            get => new Measure<int>((int) Slider.value);
            set => Slider.value = ((Measure<int>) value).Value;
        }

        #region Labels

        /// <summary>
        /// Each label set is rebuilt and translated again on every access. Slider position n shows
        /// entry n, so each set needs an entry for every position up to maxValue; for example,
        /// X35Duration's nine entries cover positions 0 to 8.
        /// </summary>
        public static string[] Frequency => new string[]{
            I18n.Tr("0,2/min (About 5 min/operation)"), I18n.Tr("0,5/min (About 2 min/operation)"),
            I18n.Tr("1 operation/min"), I18n.Tr("2 operations/min"), I18n.Tr("3 operations/min"),
            I18n.Tr("4 operations/min"), I18n.Tr("5 operations/min"), I18n.Tr("6 operations/min"),
            I18n.Tr("7 operations/min"), I18n.Tr("8 operations/min"), I18n.Tr("9 operations/min"),
            I18n.Tr("10 operations/min"), I18n.Tr("11 operations/min"), I18n.Tr("12 operations/min"),
            I18n.Tr("13 operations/min"), I18n.Tr("14 operations/min"), I18n.Tr("15 operations/min"),
            I18n.Tr("More than 15 times per minutes !")
        };

        public static string[] X35Duration => new string[]{
            I18n.Tr("N/A"),
            I18n.Tr("1h"), I18n.Tr("2h"), I18n.Tr("3h"), I18n.Tr("4h"),
            I18n.Tr("5h"), I18n.Tr("6h"), I18n.Tr("7h"), I18n.Tr("8h")
        };

        public static string[] X35EventFrequency => new string[]{
            I18n.Tr("1 hour"), I18n.Tr("5 minutes"), I18n.Tr("1 minute"), I18n.Tr("30 seconds")
        };
        
        public static string[] X35LiftingDistance => new string[]{
            I18n.Tr("Automatic"),
            I18n.Tr("distance") + " < 2m",
            "2m < " + I18n.Tr("distance") + " < 5m",
            "5m < " + I18n.Tr("distance") + " < 10m",
            I18n.Tr("distance") + " > 10m"
        };

        public static string[] X35PullingDistance => new string[]{
            I18n.Tr("Automatic"),
            I18n.Tr("distance") + " < 10m",
            "10m < " + I18n.Tr("distance") + " < 30m",
            "30m < " + I18n.Tr("distance") + " < 60m",
            I18n.Tr("distance") + " > 60m"
        };

        #endregion Labels

        public override AssessmentMeasure GetAssessmentMeasureType() => (AssessmentMeasure) measure;

        public override void Initialize() {
            Slider.onValueChanged.AddListener(value => SetTextMeasure(value));
            Slider.wholeNumbers = true;

            switch (measure) {
                case SliderMeasure.ActionFrequency:
                    Slider.minValue = 0;
                    Slider.maxValue = (int)EnumExtension.Last<LiftFrequency>();
                    Slider.value = 0;
                    break;
                case SliderMeasure.X35WorkDurationHours:
                    Slider.minValue = 0;
                    // The duration range comes from its label array instead of an enum: 9 labels
                    // give a maxValue of 8.
                    Slider.maxValue = X35Duration.Length - 1;
                    Slider.value = 0;
                    break;
                case SliderMeasure.X35PullFrequency:
                    Slider.minValue = 0;
                    Slider.maxValue = (int)EnumExtension.Last<X35Frequency>();
                    // Pull frequency starts at position 1, the "5 minutes" label, which is why
                    // IsDirty treats 1 rather than 0 as untouched.
                    Slider.value = 1;
                    break;
                case SliderMeasure.X35LiftingDistance:
                    Slider.minValue = 0;
                    Slider.maxValue = (int)EnumExtension.Last<X35DistanceCoef>();
                    Slider.value = 0;
                    break;
                case SliderMeasure.X35PullingDistance:
                    Slider.minValue = 0;
                    Slider.maxValue = (int)EnumExtension.Last<X35DistanceCoef>();
                    Slider.value = 0;
                    break;
                // A measure without a case keeps the slider's existing range, shows no label and
                // never reports dirty.
                default: Slider.value = 0; break;
            }
            // This is called directly because Slider does not raise onValueChanged when the
            // assigned value equals the current one. Without it, the label would stay unset at
            // position 0.
            SetTextMeasure(Slider.value);
        }

        public override bool IsDirty() {
            switch (measure) {
                case SliderMeasure.ActionFrequency: return Slider.value > 0;
                case SliderMeasure.X35WorkDurationHours: return Slider.value > 0;
                case SliderMeasure.X35PullFrequency: return Slider.value != 1;
                case SliderMeasure.X35LiftingDistance: return Slider.value > 0;
                case SliderMeasure.X35PullingDistance: return Slider.value > 0;
                default: return false;
            }
        }

        private void SetTextMeasure(float value) {
            // The Text reference may be left unassigned; the slider then works without a visible
            // label.
            if (!Text) {
                return;
            }

            switch (measure) {
                case SliderMeasure.ActionFrequency: Text.text = Frequency[(int)value]; break;
                case SliderMeasure.X35WorkDurationHours: Text.text = X35Duration[(int)value]; break;
                case SliderMeasure.X35PullFrequency: Text.text = X35EventFrequency[(int)value]; break;
                case SliderMeasure.X35LiftingDistance: Text.text = X35LiftingDistance[(int)value]; break;
                case SliderMeasure.X35PullingDistance: Text.text = X35PullingDistance[(int)value]; break;
            }
        }

        /// <summary>
        /// These numbers are AssessmentMeasure codes used by the cast in GetAssessmentMeasureType.
        /// </summary>
        public enum SliderMeasure {
            ActionFrequency = 18,
            X35WorkDurationHours = 25,
            X35PullFrequency = 26,
            X35LiftingDistance = 30,
            X35PullingDistance = 31
        }
    }
}
