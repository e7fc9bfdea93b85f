using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

namespace CYTATOR.Syverio.Record
{
	/// <summary>
	/// RecordHandler is the main class that handles the Record widget's functionalities.
	/// </summary>
	public class RecordHandler : MonoBehaviour
	{
		public event Action OnRecordStarted;
		public event Action OnRecordStopped;

		public event Action OnFrameRecorded;

		/// <summary>
		/// Whether if the Record function is running or not.
		/// </summary>
		public bool Recording
		{
			get
			{
				// A non-null coroutine reference is the only marker of an ongoing recording, so
				// StopRecording must clear it.
				return null != m_RecordCoroutine;
			}
		}

		/// <summary>
		/// Current record real time in seconds.
		/// </summary>
		public double Time
		{
			get
			{
				return m_Timer.Elapsed.TotalSeconds;
			}
		}

		/// <summary>
		/// Current frame count.
		/// </summary>
		public int FramesNumber { get; private set; }

		/// <summary>
		/// Derived from the current clock minus elapsed record time, so it drifts if read long
		/// after recording stopped without a timer reset.
		/// </summary>
		public DateTime StartTime => DateTime.Now.Subtract(TimeSpan.FromSeconds(Time));

		/// <summary>
		/// Record frame interval in seconds.
		/// </summary>
		public const float RECORDING_REFRESH_TIME = 1.0f / 30.0f;

		/// <summary>
		/// Stopwatch timer.
		/// </summary>
		private Stopwatch m_Timer;

		private IEnumerator m_RecordCoroutine;

		void Start()
		{
			m_Timer = new Stopwatch();
			FramesNumber = 0;
		}

		/// <summary>
		/// Start the record by starting the Record coroutine.
		/// </summary>
		public void StartRecording()
		{
			if (!Recording)
			{
				OnRecordStarted?.Invoke();
				FramesNumber = 0;
				m_Timer.Restart();
				m_RecordCoroutine = RecordCoroutine();
				StartCoroutine(m_RecordCoroutine);
			}
		}

		/// <summary>
		/// Stop the record by stopping the Record coroutine.
		/// </summary>
		public void StopRecording()
		{
			if (Recording)
			{
				StopCoroutine(m_RecordCoroutine);
				m_RecordCoroutine = null;
				m_Timer.Stop();
				OnRecordStopped?.Invoke();
			}
		}

		/// <summary>
		/// Record coroutine which records a frame at each frame interval until stopped.
		/// </summary>
		private IEnumerator RecordCoroutine()
		{
			double targetTime = 0;
			while (true)
			{
				if (m_Timer.ElapsedMilliseconds < targetTime)
				{
					yield return null;
					continue;
				}

				// Await the end of the frame to get the latest state of the objects.
				yield return new WaitForEndOfFrame();
				OnFrameRecorded?.Invoke();
				FramesNumber++;

				// Converted to milliseconds to match ElapsedMilliseconds.
				targetTime += RECORDING_REFRESH_TIME * 1000.0;
			}
		}
	}
}
