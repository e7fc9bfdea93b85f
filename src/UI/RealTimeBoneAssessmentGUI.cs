/*
 * Represents one limb header: a name label, a slider for the live score and its maximum, and a
 * Content transform under which the score panel places its stamps. Awake prepares the slider
 * before any score or maximum is written to it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI {
  /// <summary>
  /// Holds the score and slider of a given limb.
  /// </summary>
  public class RealTimeBoneAssessmentGUI : MonoBehaviour {
    #region Serialzed fields
    public Text LimbText;
    public LimbSlider LiveLimbSlider;
    public Transform Content;
    #endregion

    #region Properties
    public string LimbName { set => LimbText.text = value; }
    public int LimbMaxScore { set => LiveLimbSlider.UpdateSliderMax(value); }
    public int LimbScore { set => LiveLimbSlider.UpdateSlider(value); }
    #endregion

    #region MonoBehaviour messages
    private void Awake() { LiveLimbSlider.InitializeSlider(); }
    #endregion
  }
}
