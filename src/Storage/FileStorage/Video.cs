/*
 * Describes the video record attached to a take: length, a weight value and a filename, serialized
 * with protobuf-net and printable through ToString or an implicit string conversion.
 */
using System;
using CYTATOR.Syverio.Common;
using ProtoBuf;

namespace CYTATOR.Syverio.Storage.FileStorage
{
    [ProtoContract]
    public class Video : IVideo
    {
        [ProtoMember(1)]
        public long Length { get; set; }
        [ProtoMember(2)]
        public long Weight { get; set; }
        [ProtoMember(3)]
        public string Filename { get; set; }

        /// <summary>
        /// Non-null defaults let an empty record serialize and print without null values.
        /// </summary>
        public Video()
        {
            Length = 0L;
            Weight = 0L;
            Filename = String.Empty;
        }

        public override string ToString()
        {
            return $"Video [{nameof(Filename)} = '{Filename}', {nameof(Length)} = {Length}, {nameof(Weight)} = {Weight}]";
        }

        public static implicit operator string(Video video) => video.ToString();
    }
}
