/*
 * Records one avatar's motion capture for a take. It subscribes to the shared recorder's start and
 * per-frame events. On start it initializes the serializer with the avatar's record bones, and on
 * each tick it appends a frame. StopRecord is called from outside with an already created take: it
 * writes the buffered frames to a binary file in the take folder, registers that file in take
 * storage, clears the buffer, then raises OnHumanoidRecorded.
 */
using CYTATOR.Syverio.Animation;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Storage;
using System;

using UnityEngine;

namespace CYTATOR.Syverio.Record
{
	/// <summary>
	/// Requires SyverioAvatar because recorded bones are read from it when a recording starts.
	/// </summary>
	[DisallowMultipleComponent, RequireComponent(typeof(SyverioAvatar))]
    public class HumanoidRecordable : MonoBehaviour
    {
		private readonly MocapSerializer m_MocapRecorder = new MocapSerializer();
		public event Action<ITake> OnHumanoidRecorded;

        private void OnEnable()
        {
	        TakeManager takeManager = MonoBehaviourSingleton<TakeManager>.Instance;
	        if (takeManager)
	        {
		        var recorder = takeManager.Recorder;
		        recorder.OnRecordStarted += StartRecord;
		        recorder.OnFrameRecorded += AddFrame;
	        }
        }

        private void OnDisable()
        {
	        TakeManager takeManager = MonoBehaviourSingleton<TakeManager>.Instance;
	        if (takeManager)
	        {
		        var recorder = takeManager.Recorder;
		        recorder.OnRecordStarted -= StartRecord;
		        recorder.OnFrameRecorded -= AddFrame;
	        }
        }

        private void StartRecord()
        {
            SimpleBone[] bones = GetComponent<SyverioAvatar>().ParametricBones.GetRecordBones();
            m_MocapRecorder.Initialize(bones);
        }

        private void AddFrame()
        {
            m_MocapRecorder.AddFrame();
        }

        public void StopRecord(ITake take)
        {
            var recorder = MonoBehaviourSingleton<TakeManager>.Instance.Recorder;
            string mocapFileName = take.GenerateTakeFileName(TakeManager.MOTION_CAPTURE_FILE, "bin");
            // TakeManager stops the recorder before calling this, so the frame count and elapsed
            // seconds read here are frozen values for the finished take.
            long mocapSize = m_MocapRecorder.Serialize(take.TakeFile(mocapFileName), recorder.FramesNumber, (float)recorder.Time);
            MonoBehaviourSingleton<AbstractTakeStorage>.Instance.InsertMocap(take.ID, string.Empty, recorder.FramesNumber, mocapSize, mocapFileName);

            // The buffer is cleared only after the size has been stored, so the next StartRecord
            // begins from empty data.
            m_MocapRecorder.ClearData();
            OnHumanoidRecorded?.Invoke(take);
		}
    }
}
