/*
 * Moves the ErgoController on to the next available rapid assessment on each click of the attached
 * Button. The listener is added in OnEnable and removed in OnDisable, so a disabled button does
 * not act and re-enabling it does not add a second listener.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(Button))]
    public class RapidAssessmentButton : MonoBehaviour
    {
        private Button Button => GetComponent<Button>();

        private void OnEnable()
        {
            Button.onClick.AddListener(LoadNextAssessment);
        }

        private void OnDisable()
        {
            Button.onClick.RemoveListener(LoadNextAssessment);
        }

        private void LoadNextAssessment()
        {
            var ergoController = MonoBehaviourSingleton<ErgoController>.Instance;
            // With no controller singleton the click does nothing.
            if (ergoController)
            {
                var currentAssessment = ergoController.AssessmentType;
                var nextAssessment = ErgoController.AvailableRapidAssessments
                    .NextOrFirst(assessment => assessment == currentAssessment);
                ergoController.LoadAssessment(nextAssessment);
            }
        }
    }
}
