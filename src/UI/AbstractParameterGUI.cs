/*
 * Base for the immediate-mode panels that show the ErgoController's focused avatar for its current
 * assessment type. Start builds the shared white, top-centred label style. Show turns the
 * component, and so its OnGUI drawing, on or off.
 */
using UnityEngine;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.UI
{
    public abstract class AbstractParameterGUI : MonoBehaviour
    {
        protected GUIStyle GUIStyle;
        
        protected SyverioAvatar FocusedAvatar => MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar;

        protected RapidAssessment Assessment => MonoBehaviourSingleton<ErgoController>.Instance.AssessmentType;

        private void Start()
        {
            GUIStyle = new GUIStyle {alignment = TextAnchor.UpperCenter};
            GUIStyle.normal.textColor = Color.white;
        }
        
        /// <summary>
        /// Unity does not call OnGUI on a disabled MonoBehaviour, so this hides or shows a
        /// subclass's panel.
        /// </summary>
        public void Show(bool showGUI)
        {
            enabled = showGUI;
        }
    }
}
