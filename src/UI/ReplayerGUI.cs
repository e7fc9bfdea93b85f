using System;
using UnityEngine;
using UnityEngine.UI;
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Common;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// The GUI layer for replaying a take.
    /// </summary>
    public class ReplayerGUI : MonoBehaviour
    {
        private ReplayHandler m_Replayer;

        #region GUI references
        [SerializeField]
        private Button m_PlayButton;

        [SerializeField]
        private Button m_PauseButton;

        [SerializeField]
        private Button m_StopButton;

        [SerializeField]
        private Button m_AccelerateButton;

        [SerializeField]
        private Button m_DecelerateButton;

        [SerializeField]
        private Text m_SpeedText;

        [SerializeField]
        private Text m_TimeText;

        [SerializeField]
        private Text m_DurationText;
        #endregion

        // Speed limits
        private const float MIN_SPEED = 0.25f;
        private const float MAX_SPEED = 16f;

        /// <summary>
        /// Called when this component is enabled or when the world is loaded.
        /// </summary>
        protected virtual void OnEnable()
        {
            TakeManager takeManager = TakeManager.Instance;
            // Unlike the recorder panel, this assumes a TakeManager exists; without one this line
            // throws.
            m_Replayer = takeManager.Replayer;

            takeManager.OnTakeLoaded += SetUpButtons;

            // Register events for replayer
            m_Replayer.OnResume += ShowPauseButton;
            m_Replayer.OnPause += ShowPlayButton;
            m_Replayer.OnSpeedChanged += UpdateSpeedText;

            // It may need it for the duration and speed
            if (m_Replayer.Replaying)
            {
                m_DurationText.text = TimeSpan.FromSeconds(m_Replayer.Duration).ToFormatedChronoString();
                UpdateSpeedText(m_Replayer.Speed);
            }

            SetUpButtons();
        }

        /// <summary>
        /// Called before the first update.
        /// </summary>
        protected virtual void Start()
        {
            // Listeners are added once here rather than per enable, so toggling the component does
            // not stack duplicate handlers.
            if(m_Replayer)//null if there is no take loaded
            {
                //Add lister to buttons
                m_PlayButton.onClick.AddListener(m_Replayer.Resume);
                m_PauseButton.onClick.AddListener(m_Replayer.Pause);
                m_AccelerateButton.onClick.AddListener(SpeedUp);
                m_DecelerateButton.onClick.AddListener(SpeedDown);

                m_StopButton.onClick.AddListener(Stop);
            }
        }

        protected virtual void Update()
        {
            if (m_Replayer.Replaying)
            {
                // Update the timer
                m_TimeText.text = TimeSpan.FromSeconds(m_Replayer.Timer).ToFormatedChronoString();
                m_DurationText.text = TimeSpan.FromSeconds(m_Replayer.Duration).ToFormatedChronoString();
            }
        }

        /// <summary>
        /// Called when the component is disabled
        /// </summary>
        protected virtual void OnDisable()
        {
            // Might be called after world is destoyed. Would throw exception
            if (MonoBehaviourSingleton<TakeManager>.Exists && m_Replayer)
            {
                MonoBehaviourSingleton<TakeManager>.Instance.OnTakeLoaded -= SetUpButtons;

                // Remove replayer events
                m_Replayer.OnResume -= ShowPauseButton;
                m_Replayer.OnPause -= ShowPlayButton;
                m_Replayer.OnSpeedChanged -= UpdateSpeedText;
            }
        }

        /// <summary>
        /// Defaulted parameter lets this serve both as the take-loaded handler and as a plain call
        /// from OnEnable.
        /// </summary>
        private void SetUpButtons(Take take = null)
        {
            // Last button state on reload
            if(m_Replayer && m_Replayer.Playing)
            {
                ShowPauseButton();
            }
            else
            {
                ShowPlayButton();
            }
        }

        private void ShowPlayButton()
        {
            // There can be only one button activated at a time
            // We switch based on the replayer hence the 2 labels for the same button
            m_PlayButton.gameObject.SetActive(true);
            m_PauseButton.gameObject.SetActive(false);
        }

        private void ShowPauseButton()
        {
            // There can be only one button activated at a time
            // We switch based on the replayer hence the 2 labels for the same button
            m_PlayButton.gameObject.SetActive(false);
            m_PauseButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Pause the playback and seek at the begining.
        /// </summary>
        protected virtual void Stop()
        {
            // Pausing first keeps playback from advancing after the seek back to zero.
            m_Replayer.Pause();
            m_Replayer.SeekTime(0);
        }

        private void UpdateSpeedText(float speed)
        {
            // Below 1 up to two decimals are shown, as x0.25 or x0.5; from 1 up whole numbers, as
            // x2 or x16.
            m_SpeedText.text = (speed < 1f) ? string.Format("x{0:0.##}", speed) : string.Format("x{0:F0}", speed);
        }

        /// <summary>
        /// Set the replayer's playback speed.
        /// </summary>
        protected virtual void UpdateSpeed(float speed)
        {
            // Clamping keeps the repeated doubling and halving within 0.25 to 16, so from 1 the
            // steps are 0.25, 0.5, 1, 2, 4, 8, 16.
            speed = Mathf.Clamp(speed, MIN_SPEED, MAX_SPEED);
            m_Replayer.Speed = speed;
        }

        protected virtual void SpeedUp()
        {
            UpdateSpeed(m_Replayer.Speed * 2.0f);
        }

        protected virtual void SpeedDown()
        {
            UpdateSpeed(m_Replayer.Speed / 2.0f);
        }
    }
}
