/*
 * Describes the motion-capture record attached to a take: tracking system, frame count, a weight
 * value and a filename, serialized with protobuf-net.
 */
using System;
using ProtoBuf;

namespace CYTATOR.Syverio.Storage.FileStorage
{
    [ProtoContract]
    public class Mocap : IMocap
    {
        /// <summary>
        /// Protobuf field numbers identify each value in saved files, so they must stay fixed.
        /// </summary>
        [ProtoMember(1)]
        public string Tracking { get; set; }
        [ProtoMember(2)]
        public int FrameCount { get; set; }
        [ProtoMember(3)]
        public long Weight { get; set; }
        [ProtoMember(4)]
        public string Filename { get; set; }

        public Mocap()
        {
            Tracking = String.Empty;
            FrameCount = 0;
            Weight = 0L;
            Filename = String.Empty;
        }

        public override string ToString()
        {
            return $"Mocap [{nameof(Filename)} = '{Filename}', {nameof(Tracking)} = '{Tracking}', {nameof(FrameCount)} = {FrameCount}, {nameof(Weight)} = {Weight}]";
        }

        /// <summary>
        /// Lets a Mocap be used wherever a string is expected, through ToString.
        /// </summary>
        public static implicit operator string(Mocap mocap) => mocap.ToString();
    }
}
