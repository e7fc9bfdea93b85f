namespace CYTATOR.Syverio.Checklist.UI
{
    /// <summary>
    /// Represents a label during checklist generation.
    /// </summary>
    public class LabelQuestionGui : AbstractMentalQuestionGui<LabelQuestion>
    {
        /// <summary>
        /// Labels have no answer to display.
        /// </summary>
        protected override void UpdateAnswerGui() { }
    }
}
