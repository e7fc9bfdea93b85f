/*
 * Label snapshot that collects ranges in a growable list that is not serialized; they reach the
 * serialized Ranges array only when ApplyDynamicChanges copies them.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace CYTATOR.Syverio.Labeling
{
    [ProtoContract]
    public class RecordLabelSerializable : LabelLineSerializable
    {
        [ProtoIgnore]
        public List<TimeRangeSerializable> RangesList { get; private set; }

        public RecordLabelSerializable()
        {
            RangesList = new List<TimeRangeSerializable>();
        }

        public void ApplyDynamicChanges()
        {
            Ranges = RangesList.ToArray();
        }
    }
}
