using System;
using CYTATOR.Syverio.Record;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// GUI component for the RecordTimer.
    /// Place it on a GameObject and assign it a Text widget for the timer number.
    /// An Image on the same GameObject gets the color change on record.
    /// </summary>
    public class RecordTimerGui : MonoBehaviour
    {
        /// <summary>
        /// The color of the widget when the recording timer is running
        /// </summary>
        public Color RecordingColor;

        private Color defaultColor;

        /// <summary>
        /// The Text widget used to show the timer
        /// </summary>
        public Text Timer;

        private Image Background
        {
            get
            {
                // Looked up on every access rather than cached, so an Image added or removed later
                // is still picked up.
                return GetComponent<Image>();
            }
        }

        private RecordHandler m_RecordHandler;

        private void Start()
        {
            TakeManager takeManager = TakeManager.Instance;

            // Without both a TakeManager and a Timer no handler is kept, and Update would then
            // read Time through a null reference every frame.
            if (takeManager && Timer)
            {
                m_RecordHandler = takeManager.Recorder;

                m_RecordHandler.OnRecordStarted += StartRecordCallback;
                m_RecordHandler.OnRecordStopped += StopRecordCallback;
            }

            // Read once at start-up, so a stop callback restores the colour the Image had before
            // any recording; white when no Image exists.
            defaultColor = Background ? Background.color : Color.white;
        }

        private void Update()
        {
            // NOTE: the timer thread updates values of non-monobehaviours
            // Therefore we cannot access them on another thread
            // Instead we have to access them on main thread
            // Hence, the recorder should be accessed here instead 
            // of in the timer tick method.
            SetTime(m_RecordHandler.Time);
        }

        private void OnDestroy()
        {
            TakeManager takeManager = TakeManager.Instance;

            if (takeManager)
            {
                takeManager.Recorder.OnRecordStarted -= StartRecordCallback;
                takeManager.Recorder.OnRecordStopped -= StopRecordCallback;
            }
        }

        private void SetTime(double time)
        {
            // Seconds become a TimeSpan, so 75.5 is shown through the shared formatter as one
            // minute 15.5 seconds.
            Timer.text = TimeSpan.FromSeconds(time).ToFormattedString();
        }

        private void StartRecordCallback()
        {
            if (Background)
                Background.color = RecordingColor;
        }

        private void StopRecordCallback()
        {
            // Shows zero after a stop so the last recorded time does not stay on screen until the
            // next record.
            SetTime(0);

            if (Background)
                Background.color = defaultColor;
        }
    }

}
