/*
 * A multiple-choice question whose answer is an index into Cases. The setter and the default both
 * clamp that index to the range 0 to Cases.Length - 1. The first case scores Good, the last scores
 * Bad and any case between scores Average. The same index picks the child group that counts when
 * the question is Conditional.
 */
using CYTATOR.Syverio.Core;
using UnityEngine;

namespace CYTATOR.Syverio.Checklist
{
	public class EnumerationQuestion : AbstractMentalQuestion
	{
		public readonly int				DefaultAnswer;
		public readonly string[]		Cases;

		private int						m_Answer;
		public int						Answer
		{
			get
			{
				return m_Answer;
			}
			set
			{
				// Out-of-range input is clamped, not rejected: with three cases, 7 becomes 2 and
				// -1 becomes 0.
				value = Mathf.Clamp(value, 0, Cases.Length - 1);
				if (m_Answer != value)
				{
					m_Answer = value;
					UpdateSelectedAnswer();
				}
			}
		}

		public override int Index { get { return m_Answer; } }
		public override int AnswerNumber { get { return Cases.Length; } }

		public EnumerationQuestion(EnumerationQuestionSerializable enumerationQuestionSerializable) : base(enumerationQuestionSerializable)
		{
			Cases = enumerationQuestionSerializable.Cases;
			DefaultAnswer = Mathf.Clamp(enumerationQuestionSerializable.DefaultAnswer, 0, Cases.Length - 1);
			Answer = DefaultAnswer;
		}

		protected override MentalScore ComputeScore()
		{
			// With four cases, 0 scores Good, 1 and 2 score Average, and 3 scores Bad. With a
			// single case, 0 is tested first and scores Good.
			if (Answer == 0)
			{
				return MentalScore.Good;
			}
			else if (Answer == Cases.Length - 1)
			{
				return MentalScore.Bad;
			}
			else
			{
				return MentalScore.Average;
			}
		}

		public override void RestoreDefaultAnswers()
		{
			base.RestoreDefaultAnswers();
			Answer = DefaultAnswer;
		}

		public override ChecklistComponentAnswersSerializable GetSerializableAnswers()
		{
			return new EnumerationAnswerSerializable(this);
		}

		public override void LoadSerializableAnswers(ChecklistComponentAnswersSerializable serializable)
		{
			base.LoadSerializableAnswers(serializable);
			Answer = (serializable as EnumerationAnswerSerializable).Answer;
		}
	}
}
