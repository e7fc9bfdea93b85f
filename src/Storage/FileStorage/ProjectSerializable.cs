/*
 * Protobuf shape of a ProjectInfo file; field numbers, not property order, define the stored
 * layout.
 */
using ProtoBuf;

namespace CYTATOR.Syverio.Storage.FileStorage
{
    [ProtoContract]
    public class ProjectSerializable
    {
        [ProtoMember(1)]
        public int ID { get; set; }
        [ProtoMember(2)]
        public string Name { get; set; }
        [ProtoMember(3)]
        public string Comment { get; set; }
        [ProtoMember(4)]
        public string Path { get; set; }
    }
}
