/*
 * Protobuf root of a take's saved configuration: arrays of label and technical action snapshots.
 * It can be built empty, from given arrays, or from a live RangeConfiguration. Equality compares
 * both arrays element by element, and RangeConfiguration.IsDirty relies on that.
 */
using System;
using System.Linq;
using ProtoBuf;

namespace CYTATOR.Syverio.Labeling
{
    [ProtoContract]
    public class RangeConfigurationSerializable : IEquatable<RangeConfigurationSerializable>
    {
        [ProtoMember(1)]
        public LabelLineSerializable[] Labels { get; set; }

        [ProtoMember(2)]
        public TechnicalActionSerializable[] TechnicalActions { get; set; }

        public RangeConfigurationSerializable()
        {
            Labels = new LabelLineSerializable[0];
            TechnicalActions = new TechnicalActionSerializable[0];
        }

        public RangeConfigurationSerializable(LabelLineSerializable[] labelSerializable, TechnicalActionSerializable[] technicalActionSerializable)
        {
            Labels = labelSerializable;
            TechnicalActions = technicalActionSerializable;
        }

        public RangeConfigurationSerializable(RangeConfiguration rangeConfiguration)
        {
            Labels = rangeConfiguration.Labels.ConvertAllToArray(label => new LabelLineSerializable(label));
            // Technical actions come from the composite's name dictionary, so their order follows
            // its enumeration, not the time-sorted range list.
            TechnicalActions = rangeConfiguration.TechnicalActions.TechnicalActionsSet.Values
                .Select(technicalAction => new TechnicalActionSerializable(technicalAction)).ToArray();
        }

        public bool Equals(RangeConfigurationSerializable timelineConfigurationSerializable) =>
            timelineConfigurationSerializable != null &&
            Labels.SequenceEqual(timelineConfigurationSerializable.Labels) &&
            TechnicalActions.SequenceEqual(timelineConfigurationSerializable.TechnicalActions);

        public override bool Equals(object obj) => Equals(obj as RangeConfigurationSerializable);

        /// <summary>
        /// Uses only the array lengths, which equal arrays always share.
        /// </summary>
        public override int GetHashCode() => (Labels.Length, TechnicalActions.Length).GetHashCode();
    }
}
