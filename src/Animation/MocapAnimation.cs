/*
 * Runtime form of a mocap clip. It holds the frame count, duration and per-bone MotionContainers,
 * with DeltaTime and Frequency derived once so that TimeToFrame and FrameToTime are single
 * multiplications.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace CYTATOR.Syverio.Animation
{

    public class MocapAnimation
    {
        public readonly int Frames;
        public readonly float Duration;
        public readonly float DeltaTime;
        public readonly float Frequency;

        public readonly HashSet<MotionContainer> MotionContainers;

        public MocapAnimation(int frames, float duration)
        {
            Frames = frames;
            Duration = duration;
            // Frames span frames-1 intervals. For example, 5 frames over 2 s give DeltaTime 0.5
            // and Frequency 2. A single frame gives 0 for both, and a non-positive duration also
            // gives Frequency 0.
            DeltaTime = frames > 1 ? duration / (frames - 1) : 0;
            Frequency = frames > 1 && duration > 0 ? (frames - 1) / duration : 0;
            MotionContainers = new HashSet<MotionContainer>();
        }

        public MocapAnimation(MocapAnimationSerializable mocapAnimationSerializable) : this(mocapAnimationSerializable.frames, mocapAnimationSerializable.length)
        {
            foreach (var motionContainerSerializable in mocapAnimationSerializable.containers)
                MotionContainers.Add(new MotionContainer(motionContainerSerializable));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int TimeToFrame(float time)
        {
            // Truncates rather than rounds, so 0.9 s at Frequency 2 gives 1.8, which becomes frame
            // 1.
            return (int)(time * Frequency);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float FrameToTime(int frame)
        {
            return frame * DeltaTime;
        }
    }
}
