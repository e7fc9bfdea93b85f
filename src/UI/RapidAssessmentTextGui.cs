/*
 * Shows the translated name of the loaded rapid assessment in the attached Text. It updates
 * through the ErgoController's assessment-loaded callback while enabled, subscribing with
 * AddAssessmentLoadedCallback and removing the handler directly from OnAssessmentLoaded.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(Text))]
    public class RapidAssessmentTextGui : MonoBehaviour
    {
        /// <summary>
        /// Both accessors call GetComponent on each use; the setter is private, so only UpdateText
        /// changes the text.
        /// </summary>
        public string Text
        {
            get => GetComponent<Text>().text;
            private set => GetComponent<Text>().text = value;
        }

        private void OnEnable()
        {
            // With no controller singleton nothing is subscribed and the text keeps its current
            // content.
            if (MonoBehaviourSingleton<ErgoController>.Instance)
                MonoBehaviourSingleton<ErgoController>.Instance.AddAssessmentLoadedCallback(UpdateText);
        }

        private void OnDisable()
        {
            if (MonoBehaviourSingleton<ErgoController>.Instance)
                MonoBehaviourSingleton<ErgoController>.Instance.OnAssessmentLoaded -= UpdateText;
        }
        
        private void UpdateText(RapidAssessment assessment) 
            => Text = assessment.GetTranslation();
    }
}
