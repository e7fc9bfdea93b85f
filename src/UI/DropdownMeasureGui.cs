/*
 * Presents one labelling measure as a Unity Dropdown whose selected option index is the measure's
 * integer value. Initialize uses the measure field to pick one of the static label sets, fills the
 * options from it and resets the selection to the first label. Value then reads or writes that
 * index as a Measure<int>. GetAssessmentMeasureType turns the measure field into an
 * AssessmentMeasure code, mostly by a direct numeric cast of the enum, and IsDirty treats any
 * option past the first as a user choice.
 */
namespace CYTATOR.Syverio.UI {
    using CYTATOR.Syverio.Labeling;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Dropdown))]
    public class DropdownMeasureGui : AbstractMeasureGui {
        public DropdownMeasure measure;

        private Dropdown Dropdown => GetComponent<Dropdown>();

        /// <summary>
        /// The getter returns the selected option index, for example 2 for the third label; the
        /// setter expects a Measure&lt;int&gt; carrying such an index.
        /// </summary>
        public override Measure Value {
            get => new Measure<int>(Dropdown.value);
            set => Dropdown.value = ((Measure<int>) value).Value;
        }

        #region Labels

        /// <summary>
        /// Each label property builds a new array and runs I18n.Tr again on every access. A label's
        /// position in its array is the integer value stored for the measure, so reordering entries
        /// changes what stored values mean.
        /// </summary>
        public static string[] RulaForce => new string[] {
            I18n.Tr("No resistance (< 2Kg)"),
            I18n.Tr("2-10Kg intermittent"),
            I18n.Tr("2-10Kg static, repeated or intermittent"),
            I18n.Tr(">10Kg static, repeated or intermittent")
        };

        public static string[] CouplingQuality => new string[] {
            I18n.Tr("Well fitting handle"),
            I18n.Tr("Acceptable but not ideal hold"),
            I18n.Tr("Hand hold not acceptable but possible"),
            I18n.Tr("No handles, awkward or unsafe")
        };

        public static string[] RebaLoad => new string[] {
            I18n.Tr("Load < 5kg"),
            I18n.Tr("Load 5kg to 10kg"),
            I18n.Tr("Load > 10kg")
        };

        public static string[] NioshGrip => new string[] {
            I18n.Tr("Good"),
            I18n.Tr("Acceptable"),
            I18n.Tr("Mediocre")
        };

        public static string[] OverallTime => new string[] {
            I18n.Tr("Less than an hour"),
            I18n.Tr("Less than two hours"),
            I18n.Tr("Less than eight hours")
        };
        
        public static string[] Transportation => new string[]{
            I18n.Tr("Transportation"),
            I18n.Tr("Pushing or pulling")
        };

        public static string[] BasicPosture => new string[] {
            I18n.Tr("Unknown"),
            I18n.Tr("Standing"),
            I18n.Tr("Sitting"),
            I18n.Tr("Kneeling"),
            I18n.Tr("Crouching"),
            I18n.Tr("Lying"),
            I18n.Tr("Climbing")
        };

        public static string[] ErgoSquarePostures => new string[] {
            I18n.Tr("Standing"),
            I18n.Tr("Sitting"),
            I18n.Tr("Sitting/Standing"),
            I18n.Tr("Crouching"),
            I18n.Tr("Kneeling"),
            I18n.Tr("Lying"),
            I18n.Tr("Go up / down")
        };

        public static string[] ErgoSquareLoad => new string[]{
            I18n.Tr("Load under 5 kg"),
            I18n.Tr("Load between 5 kg and 10 kg"),
            I18n.Tr("Load between 10 kg and 15 kg"),
            I18n.Tr("Load above 15 kg")
        };

        #endregion Labels

        /// <summary>
        /// While the dropdown is open, its option list sits in a child that has a ScrollRect.
        /// Passing false skips inactive children, so only an active list is found and destroyed,
        /// and nothing stays open once the component is disabled.
        /// </summary>
        private void OnDisable() {
            var scrollView = transform.GetComponentInChildren<ScrollRect>(false);
            if (scrollView) {
                Destroy(scrollView.gameObject);
            }
        }

        public override void Initialize() {
            // Several measures share a label set; for example, the three load measures all use
            // RulaForce. A measure with no case here logs an error and keeps whatever options the
            // Dropdown already had.
            switch (measure) {
                case DropdownMeasure.LeftLoad:
                    InitDropdown(RulaForce);
                    break;
                case DropdownMeasure.RightLoad:
                    InitDropdown(RulaForce);
                    break;
                case DropdownMeasure.TrunkLoad:
                    InitDropdown(RulaForce);
                    break;
                case DropdownMeasure.LetfCoupling:
                    InitDropdown(CouplingQuality);
                    break;
                case DropdownMeasure.RightCoupling:
                    InitDropdown(CouplingQuality);
                    break;
                case DropdownMeasure.ForceLoadReba:
                    InitDropdown(RebaLoad);
                    break;
                case DropdownMeasure.NioshGripQuality:
                    InitDropdown(NioshGrip);
                    break;
                case DropdownMeasure.ContinuousOperationTime:
                    InitDropdown(OverallTime);
                    break;
                case DropdownMeasure.MovementType:
                    InitDropdown(Transportation);
                    break;
                case DropdownMeasure.BasicPostureDetection:
                    InitDropdown(BasicPosture);
                    break;
                case DropdownMeasure.ErgoSquarePostures:
                    InitDropdown(ErgoSquarePostures);
                    break;
                case DropdownMeasure.ErgoSquareLoad:
                    InitDropdown(ErgoSquareLoad);
                    break;
                default:
                    Debug.LogError($"Can't initialize Dropdown Measure for '{measure}'");
                    break;
            }
        }

        public override AssessmentMeasure GetAssessmentMeasureType() {
            // The two ErgoSquare values get explicit targets because a plain cast would give codes
            // 3 and 28. Every other value maps by its number, for example NioshGripQuality (17)
            // becomes AssessmentMeasure 17.
            switch (measure) {
                case DropdownMeasure.ErgoSquareLoad:
                    return AssessmentMeasure.TrunkLoad;
                case DropdownMeasure.ErgoSquarePostures:
                    return AssessmentMeasure.BasicPostureDetection;
                default:
                    return (AssessmentMeasure) measure;
            }
        }

        /// <summary>
        /// Index 0 is the state InitDropdown leaves, so only a later choice counts. For example,
        /// picking the second RebaLoad label sets value 1 and makes the measure dirty.
        /// </summary>
        public override bool IsDirty() => Dropdown.value > 0;

        private void InitDropdown(string[] labels) {
            // Clearing first keeps options from piling up when Initialize runs again on the same
            // instance.
            Dropdown.ClearOptions();

            var options = new List<Dropdown.OptionData>();
            foreach (var label in labels) {
                options.Add(new Dropdown.OptionData(label));
            }

            Dropdown.AddOptions(options);
            Dropdown.value = 0;
        }

        /// <summary>
        /// These numbers are the AssessmentMeasure codes read through the cast in
        /// GetAssessmentMeasureType, so they must stay in step with that enum.
        /// </summary>
        public enum DropdownMeasure {
            LeftLoad = 0,
            RightLoad = 1,
            TrunkLoad = 2,
            LetfCoupling = 10,
            RightCoupling = 11,
            ForceLoadReba = 12,
            NioshGripQuality = 17,
            ContinuousOperationTime = 19,
            MovementType = 20,
            BasicPostureDetection = 27,
            ErgoSquarePostures = 28,
            ErgoSquareLoad = 3
        }
    }
}
