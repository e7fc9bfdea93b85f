/*
 * Drives an ErgoSquareGUI from the focused avatar's ErgoSquareHumanoidManager each frame, and
 * leaves to subclasses, through UpdateColors, which evaluation is shown. Awake resolves the GUI
 * reference. OnEnable hides the panel and turns the component off during replay, then resets the
 * colours. Update skips frames that have no focused avatar or no manager on it.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Record;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    public abstract class AbstractErgoSquareProvider : MonoBehaviour
    {
        public ErgoSquareGUI ErgoSquareGUI;

        private void Awake()
        {
            // A reference set in the inspector is kept; a lookup on the same GameObject happens
            // only when none was assigned.
            if (!ErgoSquareGUI)
            {
                ErgoSquareGUI = GetComponent<ErgoSquareGUI>();
            }
            if (!ErgoSquareGUI)
            {
                Debug.LogError("AbstractErgoSquareProvider : missing ErgoSquareGUI reference.");
            }
        }

        private void OnEnable()
        {
            if (TakeManager.Instance.Replayer.Replaying)
            {
                ErgoSquareGUI.gameObject.SetActive(false);
                ErgoSquareGUI.transform.parent.gameObject.SetActive(false);
                // Turning the component off stops Update, so no colours are pushed while a take
                // replays; ResetColors below still runs.
                enabled = false;
            }
            ErgoSquareGUI.ResetColors();
        }

        private void Update()
        {
            var syverioAvatar = ErgoController.Instance.FocusedAvatar;
            var ergoSquareHumanoidManager = syverioAvatar ? syverioAvatar.GetComponent<ErgoSquareHumanoidManager>() : null;
            if (ergoSquareHumanoidManager)
            {
                UpdateColors(ergoSquareHumanoidManager);
            }
        }

        protected abstract void UpdateColors(ErgoSquareHumanoidManager ergoSquareHumanoidManager);

    }
}
