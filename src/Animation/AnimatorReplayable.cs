/*
 * Plays a MocapAnimation back onto a ParametricBones rig. Load resets playback and builds one
 * MotionWrapper for each clip container whose shifted bone has a transform. SetTime converts
 * seconds to a frame index, pushes that frame through every wrapper and records it in lastFrame.
 * Update advances timer while AutoUpdate is set and loops it back to zero once it reaches
 * Duration. Play and Pause only toggle AutoUpdate, and Stop drops the wrappers so no further
 * frames are applied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CYTATOR.Syverio.Animation
{
    [RequireComponent(typeof(ParametricBones))]
    public class AnimatorReplayable : AbstractAnimatorReplayable
    {
        public int TotalFrame { get; private set; }

        public float NTime
        {
            // Frames span TotalFrame-1 steps, as in TimeToFrame, so the last frame reads 1.
            get { return (float)lastFrame / Math.Max(1, TotalFrame - 1); }
        }

        public float timer;

        public bool AutoUpdate;

        private List<MotionWrapper> wrappers = new List<MotionWrapper>();

        /// <summary>
        /// Index of the frame last applied, or -1 before any frame has played.
        /// </summary>
        public int lastFrame = -1;

        public string Path = string.Empty;

        [Range(0, 1)]
        public float Speed = 1f;

        [Tooltip(
            "Replay Hips motion in world space (true) or local space (false)"
        )]
        public bool RootMotion = true;

        private ParametricBones Bones { get { return GetComponent<ParametricBones>(); } }

        public List<MotionWrapper> GetWrappers()
        {
            return wrappers;
        }

        public override float GetTime()
        {
            // Maps lastFrame back to seconds over TotalFrame-1 intervals. For example, Duration 2,
            // TotalFrame 5 and lastFrame 2 give 2*2/4 = 1 s. Before any frame has played,
            // lastFrame is -1, so the result is negative.
            return Duration * lastFrame / Math.Max(1, TotalFrame - 1);
        }

        public override void Stop()
        {
            wrappers.Clear();
        }

        public override void Play()
        {
            AutoUpdate = true;
        }

        public override void Pause()
        {
            AutoUpdate = false;
        }

        public override void SetSpeed(float speed)
        {
            Speed = speed;
        }

        private void Update()
        {
            if (!AutoUpdate)
                return;

            if (Speed > 0)
            {
                // Loops the clip: once timer has reached Duration it restarts from zero, then
                // takes the next step.
                if (timer >= Duration)
                    timer = 0;

                // Speed scales elapsed real time, so 0.5 advances the clip at half rate.
                timer += Time.deltaTime * Speed;
                SetTime(timer);
            }
            else if (0 < lastFrame && lastFrame < TotalFrame)
            {
                wrappers.ForEach(w => w.PlayFrame(lastFrame));
                timer = GetTime();
            }
        }

        public void PlayFrame(int frame)
        {
            // Skips a frame that is already shown. Callers must update lastFrame after this call,
            // as SetTime does, or the new frame would be skipped.
            if (frame == lastFrame) return;

            wrappers.ForEach(w => w.PlayFrame(frame));
        }

        public override void SetTime(float time)
        {
            var frame = TimeToFrame(time);

            // TimeToFrame already falls back to lastFrame for out-of-range times. This guard also
            // catches that fallback being -1 before anything has played.
            if (0 > frame || frame > TotalFrame - 1) return;

            PlayFrame(frame);
            lastFrame = frame;
        }

        private int TimeToFrame(float time)
        {
            // Rounds to the nearest frame. For example, Duration 2, TotalFrame 5 and time 0.6 give
            // round(0.6*4/2) = round(1.2) = frame 1.
            var frame = (int)Math.Round(time * (TotalFrame - 1) / Duration);

            if (0 > frame || frame > TotalFrame - 1) return lastFrame;

            return frame;
        }

        public override void Load(MocapAnimation clip)
        {
            // Stops playback and resets lastFrame to -1, so the first SetTime after loading never
            // matches it and always applies a frame.
            AutoUpdate = false;
            lastFrame = -1;
            timer = 0;
            wrappers.Clear();
            Duration = clip.Duration;
            TotalFrame = clip.Frames;

            if (RootMotion)
            {
                foreach (var container in clip.MotionContainers)
                {
                    var boneTarget = Bones.GetShiftedBone(container.Bone);
                    if (!boneTarget.Transform)
                        continue;
                    // In root-motion mode only the hips get a HipsMotionWrapper, which writes
                    // world displacement. Every other bone, and every bone when RootMotion is off,
                    // is driven in local space.
                    var wrapper = boneTarget.Bone.Equals(HumanBodyBones.Hips)
                                ? new HipsMotionWrapper(boneTarget, container)
                                : new MotionWrapper(boneTarget, container);
                    wrappers.Add(wrapper);
                }
            }
            else
            {
                foreach (var container in clip.MotionContainers)
                {
                    var boneTarget = Bones.GetShiftedBone(container.Bone);
                    if (boneTarget.Transform)
                        wrappers.Add(new MotionWrapper(boneTarget, container));
                }
            }
        }

        public void LoadFromPath()
        {
            // On a null result the error is logged and the current clip and wrappers stay as they
            // were.
            var mocapAnimation = MocapDeserializer.DeserializeMocapAnimation(Path);
            if (mocapAnimation == null)
            {
                Debug.LogError("AnimatorReplayable : unable to deserialize mocap file.");
                return;
            }
            Load(mocapAnimation);
            AutoUpdate = false;
        }
    }
}
