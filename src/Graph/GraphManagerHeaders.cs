/*
 * Header rows for the graph filter list; each one labels a graph and lets the user change its
 * color. Each color button opens a color picker. On validation it repaints the button and stores
 * the color in the GraphColors of the nearest AbstractGraphFilterSelector ancestor. A cancelled
 * picker changes nothing.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.UI.Popups;
using static CYTATOR.Syverio.UI.Popups.ColorPicker;
using CYTATOR.Syverio.Statistics;

using UnityEngine;

namespace CYTATOR.Syverio.Graph
{
    public abstract class AbstractGraphHeader : MonoBehaviour
    {
        #region Fields

        public UnityEngine.UI.Text Name;

        #endregion Fields

        #region Accessors

        /// <summary>
        /// Looked up on every access, so a header must sit under an AbstractGraphFilterSelector.
        /// </summary>
        protected GraphColors GraphColors
            => GetComponentInParent<AbstractGraphFilterSelector>().GraphColors;

        #endregion Accessors

        public abstract void Initialize(StatsBone bone);
    }

    public class AngularGraphHeader : AbstractGraphHeader
    {
        #region Fields

        /// <summary>
        /// Tri-state toggles that aggregate the per-rotation lock and show toggles subscribed in
        /// Initialize.
        /// </summary>
        public UI.TriStateToggle TriStateLockToggle;

        public UI.TriStateToggle TriStateShowToggle;

        public UnityEngine.UI.Toggle[] LockAngle;

        public UnityEngine.UI.Toggle[] ShowAngle;

        /// <summary>
        /// One button per StatsRotation value, indexed by (int)rotation.
        /// </summary>
        public UnityEngine.UI.Button[] AngularGraphsColors;

        #endregion Fields

        #region Updates

        /// <summary>
        /// Listeners are added, not replaced, so each call adds one more click listener to every
        /// color button.
        /// </summary>
        public override void Initialize(StatsBone bone)
        {
            TriStateLockToggle.SubscribeToggles(LockAngle);
            TriStateShowToggle.SubscribeToggles(ShowAngle);

            GraphColors graphColors = GraphColors;
            foreach (StatsRotation rotation in EnumExtension.Values<StatsRotation>())
            {
                AngularGraphsColors[(int)rotation].targetGraphic.color = graphColors.GetColor(rotation);
                // The lambda captures the loop's rotation, which C# makes a fresh variable each
                // iteration, so each button edits its own rotation.
                AngularGraphsColors[(int)rotation].onClick.AddListener(() =>
                {
                    PopupManager.OpenColorPicker(popup =>
                    {
                        if (popup.Validated)
                        {
                            AngularGraphsColors[(int)rotation].targetGraphic.color = popup.Color;
                            // Stored per bone and rotation, while the button's initial color came
                            // from the rotation alone.
                            GraphColors.SetColor(bone, rotation, popup.Color);
                        }
                    }, I18n.Tr("OK"), I18n.Tr("CANCEL"));
                });
            }
        }

        #endregion Updates
    }

    public class AssessmentGraphHeader : AbstractGraphHeader
    {
        #region Fields

        public UnityEngine.UI.Toggle LockToggle;
        public UnityEngine.UI.Toggle ShowToggle;
        public UnityEngine.UI.Button ColorButton;

        #endregion Fields

        #region Updates

        /// <summary>
        /// Shows the bone's stored color and writes the picked color back for that bone.
        /// </summary>
        public override void Initialize(StatsBone bone)
        {
            ColorButton.targetGraphic.color = GraphColors.GetColor(bone);

            ColorButton.onClick.AddListener(() =>
            {
                PopupManager.OpenColorPicker(popup =>
                {
                    if (popup.Validated)
                    {
                        ColorButton.targetGraphic.color = popup.Color;
                        GraphColors.SetColor(bone, popup.Color);
                    }
                }, I18n.Tr("OK"), I18n.Tr("CANCEL"));
            });
        }

        #endregion Updates
    }

    public class GlobalAssessmentGraphHeader : AssessmentGraphHeader
    {
        #region Updates
        /// <summary>
        /// An overload for global statistics rather than an override; it does not run the bone
        /// version, so the button gets a single listener for the global statistic.
        /// </summary>
        public void Initialize(StatsGlobal global)
        {
            ColorButton.targetGraphic.color = GraphColors.GetColor(global);

            ColorButton.onClick.AddListener(() =>
            {
                PopupManager.OpenColorPicker(popup =>
                {
                    if (popup.Validated)
                    {
                        ColorButton.targetGraphic.color = popup.Color;
                        GraphColors.SetColor(global, popup.Color);
                    }
                }, I18n.Tr("OK"), I18n.Tr("CANCEL"));
            });
        }
        #endregion Updates

    }
}
