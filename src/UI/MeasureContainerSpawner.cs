/*
 * Fills a scroll view with the measure containers configured for one assessment. The serialized
 * array is indexed by the Assessment enum's integer value, so its length must equal the enum's
 * count, which Awake checks. OpenAssessment destroys the previous containers, creates and
 * initializes new copies under the scroll content, and records which assessment is shown.
 */
namespace CYTATOR.Syverio.UI {
    using Ergo;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(ScrollRect))]
    public class MeasureContainerSpawner : MonoBehaviour {
        [EnumArray(typeof(Assessment))]
        [SerializeField] private AssessmentMeasures[] m_AssessmentsMeasures = new AssessmentMeasures[EnumExtension.Count<Assessment>()];
        [SerializeField] private Text m_PanelTitleText;

        private RectTransform MeasureContainer => GetComponent<ScrollRect>().content;
        public Assessment LabelAssessment { get; private set; }

        private void Awake() {
            if (m_AssessmentsMeasures.Length != EnumExtension.Count<Assessment>()) {
                Debug.LogError("MeasureContainerSpawner: missing some assessment containers in m_AssessmentsMeasures");
            }
        }

        public void OpenAssessment(Assessment assessment) {
            ClearAssessment();

            // An assessment with no containers falls back to the first rapid assessment that has
            // some. If none does, FirstOrDefault gives the default value, which is then cast to
            // Assessment.
            if (!HasMeasures(assessment)) {
                assessment = (Assessment)ErgoController.AvailableRapidAssessments.FirstOrDefault(a => HasMeasures((Assessment)a));
            }

            foreach (MeasureContainerGui measure in GetMeasureContainers(assessment)) {
                Instantiate(measure, MeasureContainer).Initialize();
            }

            // The title and LabelAssessment use the assessment actually opened, which may be the
            // fallback.
            m_PanelTitleText.text = assessment.GetTranslation();
            LabelAssessment = assessment;
        }

        private void ClearAssessment() => MeasureContainer.DestroyChildren();

        public IEnumerable<MeasureContainerGui> GetCustomizedMeasures() => MeasureContainer.GetComponentsInDirectChildren<MeasureContainerGui>();

        private AssessmentMeasures GetMeasureContainers(Assessment assessment) => m_AssessmentsMeasures[(int)assessment];

        private bool HasMeasures(Assessment assessment) => !m_AssessmentsMeasures[(int)assessment].Empty;
    }
}
