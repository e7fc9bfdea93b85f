using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Record;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// The GUI layer for recording a take.
    /// </summary>
    public class RecorderGUI : MonoBehaviour
    {
        //Custom behavior callback
        private UnityAction m_CustomRecordCallback;

        #region GUI references
        [Header("GUI references")]
        [SerializeField]
        private InputField m_TakeNameInput;

        [SerializeField]
        private InputField m_DescriptionInput;

        [SerializeField]
        private Button m_RecordButton;

        [SerializeField]
        private Button m_StopRecordButton;
        #endregion

        /// <summary>
        /// Get/Set the take name
        /// </summary>
        public string TakeName
        {
            get
            {
                // An empty field falls back to the translated default name, so callers never
                // receive an empty take name.
                if(!string.IsNullOrEmpty(m_TakeNameInput.text))
                {
                    return m_TakeNameInput.text;
                }
                
                //If it is empty, call it Take
                return I18n.Tr("Take");
            }

            set
            {
                // Values pass through the file-name check, so whatever is written here is already
                // usable as a file name; null or empty becomes the default.
                m_TakeNameInput.text = CheckTakeName(value);
            }
        }

        /// <summary>
        /// Get/Set the take description
        /// </summary>
        public string TakeDescription
        {
            get
            {
                return m_DescriptionInput.text;
            }

            set
            {
                m_DescriptionInput.text = value;
            }
        }

        private void OnEnable()
        {
            TakeManager takeManager = TakeManager.Instance;

            if (takeManager)
            {
                // Register recording related events
                takeManager.Recorder.OnRecordStarted += OnRecordStarted;
                takeManager.Recorder.OnRecordStopped += OnRecordStopped;

                // Load a take -> update GUI info
                takeManager.OnTakeLoaded += UpdateTakeInfo;

                // m_CustomRecordCallback will only be null if SetStartRecordBehavior is not called
                m_RecordButton.onClick.AddListener(m_CustomRecordCallback ?? takeManager.StartRecording);
                m_StopRecordButton.onClick.AddListener(takeManager.StopRecording);

                // The panel may be enabled while a recording is running, so the fields show the
                // manager's stored name and comment instead of starting a fresh take.
                if (takeManager.Recorder.Recording)
                {
                    // We resume a recording
                    // Just update the GUI info to the current ones
                    m_TakeNameInput.text = takeManager.TakeName;
                    m_DescriptionInput.text = takeManager.TakeComment;

                    m_RecordButton.interactable = false;
                    m_StopRecordButton.interactable = true;
                }
                else
                {
                    // Initialize new take
                    m_TakeNameInput.text = TakeName;
                    m_DescriptionInput.text = string.Empty;

                    m_RecordButton.interactable = true;
                    m_StopRecordButton.interactable = false;
                }
            }
        }

        private void OnDisable()
        {
            TakeManager takeManager = TakeManager.Instance;

            if (takeManager)
            {
                takeManager.Recorder.OnRecordStarted -= OnRecordStarted;
                takeManager.Recorder.OnRecordStopped -= OnRecordStopped;
                takeManager.OnTakeLoaded -= UpdateTakeInfo;

                // Must match the listener added in OnEnable; if the custom callback changed since,
                // SetStartRecordBehavior already swapped it, keeping the two in step.
                m_RecordButton.onClick.RemoveListener(m_CustomRecordCallback ?? takeManager.StartRecording);
                m_StopRecordButton.onClick.RemoveListener(takeManager.StopRecording);
            }
        }

        /// <summary>
        /// Set custom behavior for the start record button.
        /// Can be called from the editor in the button component or through a script.
        /// </summary>
        public void SetStartRecordBehavior(UnityAction recordCallback)
        {
            TakeManager takeManager = TakeManager.Instance;

            // Change dynamically
            if (enabled)
            {
                m_RecordButton.onClick.RemoveListener(m_CustomRecordCallback ?? takeManager.StartRecording);
                m_RecordButton.onClick.AddListener(recordCallback ?? takeManager.StartRecording);
            }

            // Stored after the swap so the removal above still targets the previously registered
            // delegate.
            m_CustomRecordCallback = recordCallback;
        }

        private void SetRecordingTakeInfo()
        {
            TakeManager takeManager = TakeManager.Instance;
            // The name and comment are handed to the manager when recording starts, and the fields
            // lock so they cannot drift from the take being written.
            takeManager.TakeName = TakeName;
            takeManager.TakeComment = TakeDescription;

            m_TakeNameInput.interactable = false;
            m_DescriptionInput.interactable = false;
        }

        private void ResetDescription()
        {
            // Only the description is cleared; the take name is kept so the next take can reuse or
            // edit it.
            TakeDescription = string.Empty;
            m_TakeNameInput.interactable = true;
            m_DescriptionInput.interactable = true;
        }

        /// <summary>
        /// Return a correct file name based on the given name.
        /// </summary>
        private string CheckTakeName(string name)
        {
            if(!string.IsNullOrEmpty(name))
            {
                return FileUtil.CheckFileName(name);
            }

            return I18n.Tr("Take");
        }

        /// <summary>
        /// Start recording callback.
        /// </summary>
        private void OnRecordStarted()
        {
            // Fix the file name as well as the description
            SetRecordingTakeInfo();

            // GUI component
            m_RecordButton.interactable = false;
            m_StopRecordButton.interactable = true;
        }

        /// <summary>
        /// Stop recording callback.
        /// </summary>
        private void OnRecordStopped()
        {
            // Reset the description
            ResetDescription();

            // GUI component
            m_RecordButton.interactable = true;
            m_StopRecordButton.interactable = false;
        }

        private void UpdateTakeInfo(Core.Take take)
        {
            // Goes through the setter, so a loaded name is also passed through the file-name
            // check.
            TakeName = take.StorageTake.Name;
            TakeDescription = take.StorageTake.Comment;
        }
    }
}
