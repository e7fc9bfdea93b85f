/*
 * A question with no answer. It always scores Good and always reports branch 0, so when it is
 * Conditional only its first child group counts.
 */
using System;

namespace CYTATOR.Syverio.Checklist
{
	public class LabelQuestion : AbstractMentalQuestion
	{
		public override int Index
		{
			get
			{
				return 0;
			}
		}

		public override int AnswerNumber
		{
			get
			{
				return 0;
			}
		}

		public LabelQuestion(LabelQuestionSerializable labelQuestionSerializable) : base(labelQuestionSerializable)
		{
		}

		protected override MentalScore ComputeScore()
		{
			return MentalScore.Good;
		}
	}
}
