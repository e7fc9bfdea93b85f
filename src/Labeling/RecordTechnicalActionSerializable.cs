/*
 * Technical action snapshot that collects ranges in a growable list that is not serialized; they
 * reach the serialized Ranges array only when ApplyDynamicChanges copies them.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace CYTATOR.Syverio.Labeling
{
    [ProtoContract]
    public class RecordTechnicalActionSerializable : TechnicalActionSerializable
    {
        [ProtoIgnore]
        public List<TimeRangeSerializable> RangesList { get; private set; }

        public RecordTechnicalActionSerializable()
        {
            RangesList = new List<TimeRangeSerializable>();
        }

        public void ApplyDynamicChanges()
        {
            Ranges = RangesList.ToArray();
        }
    }
}
