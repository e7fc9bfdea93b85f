/*
 * A yes/no question that scores Good when the answer is true and Bad when it is false. True
 * selects branch 0 and false selects branch 1, and the base class uses that branch to pick which
 * child group counts when the question is Conditional. Construction, loading and restoring
 * defaults all go through the Answer setter, which raises the change notification only when the
 * value really changes.
 */
using CYTATOR.Syverio.Core;

namespace CYTATOR.Syverio.Checklist
{
	public class BooleanQuestion : AbstractMentalQuestion
	{
		public readonly bool DefaultAnswer;

		private bool m_Answer;
		public bool Answer
		{
			get
			{
				return m_Answer;
			}
			set
			{
				if (m_Answer != value)
				{
					m_Answer = value;
					UpdateSelectedAnswer();
				}
			}
		}

		public override int Index
		{
			get
			{
				// True selects child 0 and false selects child 1, so a Conditional question's XML
				// must list the branch for true first.
				return m_Answer == false ? 1 : 0;
			}
		}

		public override int AnswerNumber
		{
			get
			{
				return 2;
			}
		}

		public BooleanQuestion(BooleanQuestionSerializable booleanQuestionSerializable) : base(booleanQuestionSerializable)
		{
			DefaultAnswer = booleanQuestionSerializable.DefaultAnswer;
			// m_Answer starts as false, so a default of false does not trigger
			// UpdateSelectedAnswer here.
			Answer = DefaultAnswer;
		}

		protected override MentalScore ComputeScore()
		{
			if (Answer == false)
			{
				return MentalScore.Bad;
			}

			return MentalScore.Good;
		}

		public override void RestoreDefaultAnswers()
		{
			base.RestoreDefaultAnswers();
			Answer = DefaultAnswer;
		}

		public override ChecklistComponentAnswersSerializable GetSerializableAnswers()
		{
			return new BooleanAnswerSerializable(this);
		}

		public override void LoadSerializableAnswers(ChecklistComponentAnswersSerializable serializable)
		{
			base.LoadSerializableAnswers(serializable);
			// If the record is of another type, the as-cast yields null and this line throws
			// NullReferenceException, which ChecklistsConfiguration catches and treats as a
			// corrupted file.
			Answer = (serializable as BooleanAnswerSerializable).Answer;
		}
	}
}
