/*
 * Holds the inputs, factors and threshold results that X35109Compute writes for one labeled span,
 * and derives a criticality and a printable summary from them. The three result arrays have one
 * slot per X35109Threshold value. The factor fields start at a neutral 1, so a factor left unset
 * cannot lower the combined product.
 */
namespace CYTATOR.Syverio.Ergo
{
    public class X35109Evaluation : IAssessmentEvaluation
    {
        public override string ToString()
        {
            // When not carrying, the compute step zeroes TonnageResults, so the second figure on
            // each line reads 0.
            var unit = IsCarrying ? "Kg" : "daN";
            var tonUnit = IsCarrying ? "T" : "daN";

            // Each of the first three lines ends with a newline argument, so they stack above the
            // distance line.
            var unacceptable = I18n.Tr("Max under condition: {0:N2} {1} | {2:N2} {3}{4}",
                Results[(int)X35109Threshold.Max],
                unit,
                TonnageResults[(int)X35109Threshold.Max],
                tonUnit,
                System.Environment.NewLine);

            var needrest = I18n.Tr("Max acceptable: {0:N2} {1} | {2:N2} {3}{4}",
                Results[(int)X35109Threshold.Acceptable],
                unit,
                TonnageResults[(int)X35109Threshold.Acceptable],
                tonUnit,
                System.Environment.NewLine);

            var lownorisk = I18n.Tr("Minimum risk: {0:N2} {1} | {2:N2} {3}{4}",
                Results[(int)X35109Threshold.Min],
                unit,
                TonnageResults[(int)X35109Threshold.Min],
                tonUnit,
                System.Environment.NewLine);

            var distance = I18n.Tr("Distance traveled: {0:N1}m (Factor = {1:N2})",
                Distance,
                DistanceFactor);

            return unacceptable
                + needrest
                + lownorisk
                + distance;
        }

        public readonly float[] Results;
        public readonly float[] HoldResults;
        public readonly float[] TonnageResults;

        /// <summary>
        /// This value is the column index of the tonnage table, so it must stay within 0..8.
        /// </summary>
        public int Duration = 0;

        public Labeling.X35Frequency ForceFrequency = Labeling.X35Frequency.FiveMinutes;

        public float WeightHandled;
        public Labeling.MovementType Manipulation;

        public float Distance = 0f;

        public X35109Evaluation()
        {
            var count = EnumExtension.Count<X35109Threshold>();

            Results = new float[count];
            HoldResults = new float[count];
            TonnageResults = new float[count];
        }

        public ErgonomicsCriticality Criticality
        {
            get
            {
                // WeightHandled is compared against Results. For example, with Acceptable at 4.2
                // and Max at 8.4, a handled value of 5 gives Medium and 9 gives High.
                if (WeightHandled > Results[(int)X35109Threshold.Max])
                    return ErgonomicsCriticality.High;

                return WeightHandled > Results[(int)X35109Threshold.Acceptable] ? ErgonomicsCriticality.Medium : ErgonomicsCriticality.Low;
            }
        }

        /// <summary>
        /// Returns a new array in a fixed order on each read, so callers may sort it without
        /// touching the fields.
        /// </summary>
        public float[] Factors => new float[]
        {
            VerticalFactor,
            DistanceFactor,
            ConditionFactor,
            EnvironmentFactor,
            OrganizationFactor,
            HandFactor
        };

        public bool IsCarrying => Manipulation == Labeling.MovementType.Transportation;
        public bool IsDisplacing => Manipulation == Labeling.MovementType.PushOrPull;

        public float DistanceFactor = 1f;

        public float VerticalFactor = 1f;

        public float ConditionFactor = 1f;

        public float EnvironmentFactor = 1f;

        public float OrganizationFactor = 1f;

        public float HandFactor = 1f;

        public float X35Factor = 1f;
    }
}
