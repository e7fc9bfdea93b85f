using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Labeling
{
    /// <summary>
    /// A label range scored by X35109. Clones get their own compute and evaluation objects.
    /// </summary>
    public class X35109Range : AssessmentRange
    {
        public readonly X35109Compute X35109Compute;
        public readonly X35109Evaluation X35109Evaluation;

        public override ErgonomicsCriticality Criticality => X35109Evaluation.Criticality;

        public X35109Range(AbstractRangeLine rangeLine, RangeData rangeData) : this(rangeLine, rangeData,
            new X35109Compute(), new X35109Evaluation())
        {}

        private X35109Range(AbstractRangeLine rangeLine, RangeData rangeData, X35109Compute compute, X35109Evaluation evaluation) : base(rangeLine, rangeData)
        {
            X35109Compute = compute;
            X35109Evaluation = evaluation;
        }

        public override TimeRange Clone()
        {
            // The clone gets its own compute and evaluation objects; its score is set by its own
            // call to UpdateScore.
            var clonedRange = new X35109Range(RangeLine, RangeData);
            clonedRange.SetRange(this);
            return clonedRange;
        }

        public override void UpdateScore()
        {
            // The cast assumes this range belongs to a LabelLine, which is how RangeFactory
            // creates it.
            X35109Compute.ComputeEvaluation(X35109Evaluation, (LabelLine)RangeLine, BeginTime, EndTime);
        }
    }
}
