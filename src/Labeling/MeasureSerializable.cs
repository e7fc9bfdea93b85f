using ProtoBuf;
using System;

namespace CYTATOR.Syverio.Labeling
{
    /// <summary>Defines the <see cref="MeasureSerializable" />. Classe serializable d'une AssessmentMeasure. </summary>
    [ProtoContract]
    public class MeasureSerializable : IEquatable<MeasureSerializable>
    {
        /// <summary>Gets or sets the value of the <see cref="MeasureSerializable.AssessmentMeasure" />. </summary>
        [ProtoMember(1)]
        public int AssessmentMeasure { get; set; }
        /// <summary>Gets or sets the value of the <see cref="Measure">Measure</see>.</summary>
        [ProtoMember(2)]
        public Measure Measure { get; set; }

        /// <summary>
        /// Needed by protobuf-net to create instances while deserializing.
        /// </summary>
        public MeasureSerializable() { }

        /// <summary>Initializes a new instance of the <see cref="MeasureSerializable" />. </summary>
        /// <param name="assessmentMeasure">        The m assessment measure. </param>
        /// <param name="measure">        The m measure. </param>
        public MeasureSerializable(int assessmentMeasure, Measure measure)
        {
            // Stored as int so the serialized form holds the AssessmentMeasure enum as a plain
            // number.
            AssessmentMeasure = assessmentMeasure;
            Measure = measure;
        }
        /// <summary>Check if this instance and a specific serializable measure are identical.</summary>
        /// <param name="measureSerializable">        The serializable measure to compare. </param>
        /// <returns>True if they are identical; false otherwise.</returns>
        public bool Equals(MeasureSerializable measureSerializable) => AssessmentMeasure == measureSerializable.AssessmentMeasure && Measure.Equals(measureSerializable.Measure);
    }
}
