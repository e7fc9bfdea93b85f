using CYTATOR.Syverio.Ergo;
using ProtoBuf;
using System;

namespace CYTATOR.Syverio.Labeling
{
    /// <summary>
    /// This is an abstract measure class to be implemented in classes that has to implement this base type.\n
    /// Generic classes is preferable to avoid a cast at the same time as in contruction. \n
    /// This will help to keep protobuf serializable class.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(151, typeof(Measure<int>))]
    [ProtoInclude(152, typeof(Measure<float>))]
    [ProtoInclude(153, typeof(Measure<bool>))]
    public abstract class Measure :  IEquatable<Measure>
    {
        protected abstract object ValueObject { get; set; }

        /// <summary>Clone a measure.</summary>
        /// <returns>A clone of this measure.</returns>
        public abstract Measure Clone();

        /// <summary>Create a new measure according to its assessment. </summary>
        /// <param name="assessmentMeasure"> The assessment measure. </param>
        /// <returns> The measure created. </returns>
        /// <exception cref="NotImplementedException">Missing implementation for a measure type.</exception>
        public static Measure CreateMeasure(AssessmentMeasure assessmentMeasure)
        {
            // The concrete Measure type is chosen from the runtime type of the default value, so a
            // measure's declared default fixes its storage type.
            switch (GetDefaultValue(assessmentMeasure))
            {
                case int i:
                    return new Measure<int>(i);
                case bool b:
                    return new Measure<bool>(b);
                case float f:
                    return new Measure<float>(f);
            }
            throw new NotImplementedException("Missing implementation for a measure type.");
        }

        /// <summary>Gets the default value for a specific AssessmentMeasure. </summary>
        /// <param name="assessmentMeasure">        The assessment measure. </param>
        /// <returns> The default value according to the measure. </returns>
        /// <exception cref="System.NotImplementedException">Missing implementation for a measure type. </exception>
        public static object GetDefaultValue(AssessmentMeasure assessmentMeasure)
        {
            switch (assessmentMeasure)
            {
                case AssessmentMeasure.LeftLoad:
                case AssessmentMeasure.RightLoad:
                case AssessmentMeasure.TrunkLoad:
                case AssessmentMeasure.RebaLoadForce:
                    // These defaults are boxed int zero, not float zero; an int default makes the
                    // measure a Measure<int>, and the casts in NioshRange depend on that.
                    return 0;
                case AssessmentMeasure.ActionFrequency:
                    return 0;
                case AssessmentMeasure.ContinuousOperationTime:
                    return 0;
                case AssessmentMeasure.LeftCoupling:
                case AssessmentMeasure.RightCoupling:
                case AssessmentMeasure.NioshGripQuality:
                    return 0;
                case AssessmentMeasure.MovementType:
                    return 0;
                case AssessmentMeasure.X35PullFrequency:
                    // The only integer measure whose default is 1 rather than 0.
                    return 1;
                case AssessmentMeasure.X35LiftingDistance:
                case AssessmentMeasure.X35PullingDistance:
                    return 0;
                case AssessmentMeasure.X35WorkDurationHours:
                case AssessmentMeasure.BasicPostureDetection:
                    return 0;
                case AssessmentMeasure.ActivityScore:
                case AssessmentMeasure.ManipulationConditions:
                case AssessmentMeasure.OperationEnvironment:
                case AssessmentMeasure.OrganizationConstraints:
                    return 0;
                case AssessmentMeasure.LeftArmSupported:
                case AssessmentMeasure.RightArmSupported:
                case AssessmentMeasure.LeftMuscleUse:
                case AssessmentMeasure.RightMuscleUse:
                case AssessmentMeasure.TrunkMuscleUse:
                case AssessmentMeasure.IsSeated:
                case AssessmentMeasure.IsUnbalanced:
                case AssessmentMeasure.IsShockTransportation:
                case AssessmentMeasure.OneHandManipulation:
                case AssessmentMeasure.EAWSBackSupport:
                case AssessmentMeasure.LifingEffort:
                    return false;
                case AssessmentMeasure.WeightHandled:
                case AssessmentMeasure.MaxWeightHandled:
                    // Float literal so that the weight measures are created as Measure<float>.
                    return 0f;
                default:
                    // Any measure missing from this switch fails here and also in CreateMeasure,
                    // SetDefaultValue and IsDefaultValue.
                    throw new NotImplementedException($"Missing implementation for {nameof(AssessmentMeasure)}.{assessmentMeasure} measure.");
            }
        }

        /// <summary>Sets a value for a specific AssessmentMeasure. </summary>
        /// <param name="assessmentMeasure">        The assessment measure. </param>
        public void SetDefaultValue(AssessmentMeasure assessmentMeasure)
        {
            // The setter casts to the measure's own type, so this throws if the measure was not
            // created for the same assessment measure's type.
            ValueObject = GetDefaultValue(assessmentMeasure);
        }

        /// <summary>
        /// Uses object.Equals on boxed values, so an int 0 and a float 0 are not equal; the type
        /// must match too.
        /// </summary>
        public bool IsDefaultValue(AssessmentMeasure assessmentMeasure) => object.Equals(ValueObject, GetDefaultValue(assessmentMeasure));

        public void SetValue(Measure measure)
        {
            // Both measures must hold the same value type, or the cast in the setter throws.
            ValueObject = measure.ValueObject;
        }

        /// <summary>
        /// Compares values only; the concrete generic type is not checked beyond what the boxed
        /// Equals does.
        /// </summary>
        public bool Equals(Measure measure) => ValueObject.Equals(measure.ValueObject);

        /// <summary>Sets the flags. </summary>
        /// <param name="flags">     [in,out] The flags. </param>
        /// <param name="flagsToSet"> The flags to set. </param>
        public static void SetFlags(ref int flags, int flagsToSet)
        {
            flags |= flagsToSet;
        }

        /// <summary>Removes the flags described by flagsToRemove. </summary>
        /// <param name="flags">     [in,out] The flags. </param>
        /// <param name="flagsToUnset"> The flags to remove. </param>
        public static void UnsetFlags(ref int flags, int flagsToUnset)
        {
            flags &= ~flagsToUnset;
        }

        /// <summary>Checks if the flags contains flag to test. </summary>
        /// <param name="flags">      The flags. </param>
        /// <param name="flagsToTest"> The flag to test. </param>
        public static bool ContainsFlags(int flags, int flagsToTest)
        {
            // True only when every bit of flagsToTest is set; an empty mask of zero always returns
            // true.
            return (flags & flagsToTest) == flagsToTest;
        }
    }

    /// <summary>Measure. </summary>
    /// <typeparam name="DataType">  Type of the data. </typeparam>
    [Serializable]
    [ProtoContract]
    public class Measure<DataType> : Measure
    {
        /// <summary>Value of the measure.</summary>
        [ProtoMember(1)] public DataType Value;
        /// <summary>
        /// Parameterless constructor that protobuf-net and Unity serialization can use; it starts
        /// from the type's default value.
        /// </summary>
        public Measure() : this(default(DataType))
        {
        }

        public Measure(DataType value)
        {
            Value = value;
        }

        /// <summary>Clone a measure.</summary>
        /// <returns>A clone of this measure.</returns>
        public override Measure Clone()
        {
            // Copies the value; for the int, float and bool types used here the copy is
            // independent.
            return new Measure<DataType>(Value);
        }

        protected override object ValueObject
        {
            get => Value;
            // Unboxing cast, so the assigned object must be exactly DataType.
            set => Value = (DataType)value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
