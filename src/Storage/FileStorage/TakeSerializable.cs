/*
 * Protobuf shape of a TakeInfo file; the owning project is kept as its ID and the date as a long,
 * while Mocap and Video are stored as nested messages.
 */
using ProtoBuf;

using CYTATOR.Syverio.Common;

namespace CYTATOR.Syverio.Storage.FileStorage
{
    [ProtoContract]
    public class TakeSerializable
    {
        [ProtoMember(1)]
        public int ID { get; set; }
        [ProtoMember(2)]
        public string Name { get; set; }
        [ProtoMember(3)]
        public string Folder { get; set; }
        /// <summary>
        /// Value produced by DateTime.ToBinary.
        /// </summary>
        [ProtoMember(4)]
        public long Date { get; set; }
        [ProtoMember(5)]
        public string Comment { get; set; }
        [ProtoMember(6)]
        public int ProjectID { get; set; }
        [ProtoMember(7)]
        public Mocap Mocap { get; set; }
        [ProtoMember(8)]
        public Video Video { get; set; }
        [ProtoMember(9)]
        public string ChecklistsFilename { get; set; }
        [ProtoMember(10)]
        public string ConfigurationFilename { get; set; }
    }
}
