using System;
using UnityEngine;

namespace CYTATOR.Syverio.Record
{
	public class ReplayHandler : MonoBehaviour
	{
		public event Action<float> OnTimeUpdated;
		public event Action<float> OnTimeSought;
		public event Action<float> OnPreviousFrame;
		public event Action<float> OnSpeedChanged;

		public event Action OnPause;
		public event Action OnResume;

		/// <summary>
		/// If currently replaying.
		/// </summary>
		public bool Replaying { get; private set; }

		/// <summary>
		/// If currently playing a timeline.
		/// </summary>
		public bool Playing { get; private set; }

		/// <summary>
		/// Timeline's total duration in seconds.
		/// </summary>
		public float Duration { get; private set; }

		/// <summary>
		/// Replay time in seconds.
		/// </summary>
		public float Timer
		{
			get
			{
				return m_Timer;
			}
			private set
			{
				// Clamping keeps the time inside 0 to Duration, so seeking past the end stops at
				// the end.
				m_Timer = Mathf.Clamp(value, 0f, Duration);
				OnTimeUpdated?.Invoke(m_Timer);
			}
		}

		/// <summary>
		/// Replay speed ratio.
		/// </summary>
		public float Speed
		{
			get
			{
				return m_Speed;
			}
			set
			{
				if (value != m_Speed)
				{
					m_Speed = value;
					OnSpeedChanged?.Invoke(value);
				}
			}
		}

		/// <summary>
		/// Replay speed ratio.
		/// </summary>
		private float m_Speed = 1f;

		/// <summary>
		/// Replay time in seconds.
		/// </summary>
		private float m_Timer;

		/// <summary>
		/// Plays a new timeline.
		/// </summary>
		/// <param name="duration">The new timeline's total duration in seconds.</param>
		public void LoadMocap(float duration)
		{
			Duration = duration;
			Replaying = true;
		}

		/// <summary>
		/// Resumes the replay by playing the remaining timeline.
		/// </summary>
		public void Resume()
		{
			if (Replaying && !Playing)
			{
				Playing = true;
				OnResume?.Invoke();

				// If replay is over, go back to the beginning of the timeline.
				if (Timer >= Duration)
				{
					SeekTime(0f);
				}
			}
		}

		/// <summary>
		/// Pauses the replay.
		/// </summary>
		public void Pause()
		{
			if (Replaying && Playing)
			{
				Playing = false;
				OnPause?.Invoke();
			}
		}

		/// <summary>
		/// Pauses the replay, ignoring threshold.
		/// </summary>
		/// <param name="thresholdTime">The threshold to be ignored on the time mark.</param>
		public void Pause(float thresholdTime)
		{
			// Sends the threshold to listeners first, so they can step back before the pause
			// event.
			if (Replaying && Playing)
			{
				PreviousFrame(thresholdTime);
				Pause();
			}
		}

		/// <summary>
		/// Toggles the play/pause state.
		/// </summary>
		public void TogglePlay()
		{
			if (Playing)
			{
				Pause();
			}
			else
			{
				Resume();
			}
		}

		/// <summary>
		/// Stops the replay.
		/// </summary>
		public void Stop()
		{
			Replaying = false;
			Playing = false;
			// Written to the field directly so no time update is raised while stopping.
			m_Timer = 0f;
			Speed = 1f;
		}

		/// <summary>
		/// Goes to the specified replay time.
		/// </summary>
		/// <param name="time">The replay time in seconds.</param>
		public void SeekTime(float time)
		{
			Timer = time;
			OnTimeSought?.Invoke(m_Timer);
		}

		/// <summary>
		/// Requests the previous frame.
		/// </summary>
		/// <param name="value">The threshold to be ignored on the time mark.</param>
		private void PreviousFrame(float value)
		{
			if (Replaying)
			{
				OnPreviousFrame?.Invoke(value);
			}
		}

		void Update()
		{
			if (!Replaying)
				return;

			// Playback
			if (Playing)
			{
				// A negative Speed plays backwards; the clamp stops it at zero without pausing.
				Timer += Time.deltaTime * Speed;
			}

			// Pause when the end of the timeline is reached when replaying in forward mode
			if (Playing && Timer >= Duration && Speed > 0f)
			{
				Pause();
			}
		}
	}
}
