/*
 * Shows one stored take as a list row. The first initialization stores the take and writes its
 * name through the subclass's TakeName. It also wires the delete button and fills the duration
 * label from the take's video, or else from its motion-capture data. Deleting goes through a
 * confirmation popup and is refused while the take manager has this same take open.
 */
using System;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Storage;
using CYTATOR.Syverio.UI.Popups;
using CYTATOR.Syverio.Record;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CYTATOR.Syverio.UI {
  /// <summary>
  /// Base class which manages the display of a take in a list.
  /// </summary>
  public abstract class AbstractTakeItem : MonoBehaviour {
    #region Serialized fields
    [SerializeField]
    private Text      m_DurationText;
    [SerializeField]
    private Button    m_DeleteButton;
    [SerializeField]
    private Toggle    m_ExportToggle;
    #endregion

    #region Properties
    /// <summary>
    /// Subclasses choose which UI element shows the name; InitializeOverride writes it once from
    /// take.Name.
    /// </summary>
    protected abstract string TakeName { get; set; }

    public ITake              Take { get; private set; }
    public Toggle             ExportToggle => m_ExportToggle;
    #endregion

    /// <summary>
    /// Only calls made while Take is still null pass through, so the delete listener is not added a
    /// second time, provided the override assigns Take.
    /// </summary>
    public void Initialize(ITake take) {
      if (Take == null) {
        InitializeOverride(take);
      }
    }
    #region Virtual Methods
    protected virtual void InitializeOverride(ITake take) {
      this.Take = take;
      TakeName = take.Name;
      m_DeleteButton.onClick.AddListener(OpenDeleteConfirmationPopup);
      SetTakeDuration(take.ID);
    }
    /// <summary>
    /// The opened take is matched by ID rather than by reference; on a match only an information
    /// box appears. Otherwise Delete runs only if the user validates the warning popup.
    /// </summary>
    protected void OpenDeleteConfirmationPopup() {
      if (MonoBehaviourSingleton<TakeManager>.Instance.TakeOpened && MonoBehaviourSingleton<TakeManager>.Instance.OpenedTake.StorageTake.ID == this.Take.ID) {
        PopupManager.OpenMessageBox(I18n.Tr("This Take is opened. Please close it if you want to remove it.", Array.Empty<object>()), null, PopupType.Information, null, null);
        return;
      }
      PopupManager.OpenMessageBox
               (I18n.Tr("Do you really want to remove the take \"{0}\" ?", new object[1] {Take.Name}), popup => {
      if (popup.Validated) { Take.Delete(); }
}, PopupType.Warning, I18n.Tr("Yes", Array.Empty<object>()), I18n.Tr("No", Array.Empty<object>()));
    }
    /// <summary>
    /// Video length takes priority over motion capture. The motion-capture duration is frame count
    /// times RECORDING_REFRESH_TIME, so N frames give N times that many seconds. A result of
    /// exactly zero, including no media at all, shows "-".
    /// </summary>
    private void SetTakeDuration(int takeId) {
      double duration = 0.0f;
      var video = MonoBehaviourSingleton<AbstractTakeStorage>.Instance.GetVideo(takeId);
      if (video != null) {
        duration = video.Length;
      }
      else {
        var mocap = MonoBehaviourSingleton<AbstractTakeStorage>.Instance.GetMocap(takeId);
        if (mocap != null) duration = mocap.FrameCount * RecordHandler.RECORDING_REFRESH_TIME;
      }

      m_DurationText.text =
          duration == 0.0f ? "-" : TimeSpan.FromSeconds(duration).ToStringMinutesSeconds();
    }
    #endregion
  }
}
