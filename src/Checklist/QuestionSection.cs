/*
 * A named grouping of checklist items; scoring, sums and answers come unchanged from
 * ChecklistComponent.
 */
namespace CYTATOR.Syverio.Checklist
{
	public class QuestionSection : ChecklistComponent
	{
		public readonly string Name;

		public QuestionSection(QuestionSectionSerializable questionSectionSerializable) : base(questionSectionSerializable)
		{
			Name = questionSectionSerializable.Name;
		}
	}
}
