/*
 * Protobuf-net contract for a mocap clip. It holds the frame count, length in seconds and per-bone
 * containers from which MocapAnimation is built.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

namespace CYTATOR.Syverio.Animation
{
    [Serializable, ProtoContract]
    public class MocapAnimationSerializable
    {
        [ProtoMember(1)]
        public int frames;
        [ProtoMember(2)]
        public float length;

        [ProtoMember(3)]
        public HashSet<MotionContainerSerializable> containers = new HashSet<MotionContainerSerializable>();

        public MocapAnimationSerializable() { }

        public MocapAnimationSerializable(int frames, float length)
        {
            this.frames = frames;
            this.length = length;
        }

        static MocapAnimationSerializable()
        {
            // Registers the type on the default model with default behaviour off, so only the
            // three members added here by field number are serialized. These numbers must match
            // the ProtoMember attributes. IsDefined keeps the type from being added twice.
            if (!RuntimeTypeModel.Default.IsDefined(typeof(MocapAnimationSerializable)))
            {
                var metaType = RuntimeTypeModel.Default.Add(typeof(MocapAnimationSerializable), false);
                metaType.Add(1, "frames");
                metaType.Add(2, "length");
                metaType.Add(3, "containers");
            }
        }
    }
}
