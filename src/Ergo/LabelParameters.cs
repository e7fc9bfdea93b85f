using CYTATOR.Syverio.Labeling;
using System;
using System.Collections.Generic;

namespace CYTATOR.Syverio.Ergo
{
    /// <summary>
    /// A label avatar that contains ergonomic parameters which can be labeled.
    /// </summary>
    public class LabelParameters
    {
        private Measure[] labelMeasures;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public LabelParameters()
        {
            // This sizes the array from the count of enum names, so the enum values must run from
            // 0 to count-1 with no gaps or aliases, or the cast indexes below go out of range.
            int measureAmount = Enum.GetNames(typeof(AssessmentMeasure)).Length;
            labelMeasures = new Measure[measureAmount];

            // Every slot is filled at construction, so the getters never return null unless a
            // caller later stores null through SetMeasure.
            foreach (AssessmentMeasure assessmentMeasure in Enum.GetValues(typeof(AssessmentMeasure)))
                SetMeasure(assessmentMeasure, Measure.CreateMeasure(assessmentMeasure));
        }

        /// <summary>
        /// Sets the <paramref name="assessmentMeasure"/> to the new measure.
        /// </summary>
        public void SetMeasure(AssessmentMeasure assessmentMeasure, Measure measure)
        {
            // The slot is replaced outright; callers that still hold the old Measure instance do
            // not see the change.
            labelMeasures[(int)assessmentMeasure] = measure;
        }

        /// <summary>
        /// Sets the <paramref name="assessmentMeasure"/> of this instance to the specified value.
        /// </summary>
        /// <typeparam name="Datatype">Datatype of the measure.</typeparam>
        public void SetMeasure<Datatype>(AssessmentMeasure assessmentMeasure, Datatype measure)
        {
            ((Measure<Datatype>)labelMeasures[(int)assessmentMeasure]).Value = measure;
        }

        /// <summary>
        /// Sets the value of the <paramref name="assessmentMeasure"/> to the <paramref name="measure"/>'s.
        /// </summary>
        public void SetMeasureValue(AssessmentMeasure assessmentMeasure, Measure measure)
        {
            // Unlike SetMeasure, this keeps the existing instance and copies the value into it.
            GetMeasure(assessmentMeasure).SetValue(measure);
        }

        /// <summary>
        /// Returns the measure of this instance that corresponds to the <paramref name="assessmentMeasure"/>.
        /// </summary>
        public Measure GetMeasure(AssessmentMeasure assessmentMeasure)
        {
            return labelMeasures[(int)assessmentMeasure];
        }

        /// <summary>
        /// Returns the measure of this instance that corresponds to the <paramref name="assessmentMeasure"/> and has the specified datatype.
        /// </summary>
        /// <typeparam name="DataType">Datatype of the measure.</typeparam>
        public DataType GetMeasure<DataType>(AssessmentMeasure assessmentMeasure)
        {
            // The cast throws InvalidCastException if DataType does not match the type the measure
            // was created with.
            return ((Measure<DataType>)labelMeasures[(int)assessmentMeasure]).Value;
        }

        /// <summary>
        /// Clears the <paramref name="assessmentMeasure"/> of this instance by assigning the default value.
        /// </summary>
        public void ClearMeasure(AssessmentMeasure assessmentMeasure)
        {
            // The default is chosen per measure; that default value stands for "unlabeled".
            GetMeasure(assessmentMeasure).SetDefaultValue(assessmentMeasure);
        }

        /// <summary>
        /// Clears all measures of this instance.
        /// </summary>
        public void ClearMeasures()
        {
            foreach (AssessmentMeasure assessmentMeasure in Enum.GetValues(typeof(AssessmentMeasure)))
                ClearMeasure(assessmentMeasure);
        }

        /// <summary>
        /// Returns all measures which are not unlabeled.
        /// </summary>
        public List<MeasureSerializable> GetSerializableMeasures()
        {
            var measureList = new List<MeasureSerializable>();

            foreach (AssessmentMeasure assessmentMeasure in Enum.GetValues(typeof(AssessmentMeasure)))
            {
                // Only labeled measures are exported, and each export is a clone, so later edits
                // to a label do not change an already serialized list. If nothing is labeled, the
                // list is empty.
                if (!GetMeasure(assessmentMeasure).IsDefaultValue(assessmentMeasure))
                    measureList.Add(new MeasureSerializable((int)assessmentMeasure, GetMeasure(assessmentMeasure).Clone()));
            }

            return measureList;
        }
    }
}
