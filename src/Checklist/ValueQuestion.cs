/*
 * A numeric question whose answer is clamped between a minimum and a maximum, then classified by
 * the first entry in Ranges that contains it. That entry's position is cached in m_Index whenever
 * the answer changes. It drives the score (the first range is Good, the last is Bad, the rest are
 * Average) and picks the child group when the question is Conditional.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Checklist
{
	public class ValueQuestion : AbstractMentalQuestion
	{
		public readonly FloatRangeSerializable[]	Ranges;
		public readonly float						DefaultAnswer, MinAnswer, MaxAnswer;
		public readonly InputField.ContentType		ContentType;

		private float								m_Answer;
		public float								Answer
		{
			get
			{
				return m_Answer;
			}
			set
			{
				// Clamping happens before the change test. With a maximum of 100, setting 150
				// twice stores 100 once and notifies once.
				value = Mathf.Clamp(value, MinAnswer, MaxAnswer);
				if (m_Answer != value)
				{
					m_Answer = value;
					m_Index = ValueToIndex(m_Answer);
					// -1 means no range holds the value. Mapping it to 0 keeps Index a valid
					// branch, and the score reads Good.
					if (m_Index == -1) m_Index = 0;
					UpdateSelectedAnswer();
				}
			}
		}

		private int							m_Index;
		public override int					Index { get { return m_Index; } }
		public override int 				AnswerNumber { get { return Ranges.Length; } }

		public ValueQuestion(ValueQuestionSerializable valueQuestionSerializable) : base(valueQuestionSerializable)
		{
			// Reversed bounds are swapped so that Mathf.Clamp receives a minimum no greater than
			// the maximum. Equal bounds take the else branch and pin every answer to that value.
			if (valueQuestionSerializable.MinAnswer < valueQuestionSerializable.MaxAnswer)
			{
				MinAnswer = valueQuestionSerializable.MinAnswer;
				MaxAnswer = valueQuestionSerializable.MaxAnswer;
			}
			else
			{
				MinAnswer = valueQuestionSerializable.MaxAnswer;
				MaxAnswer = valueQuestionSerializable.MinAnswer;
			}

			// m_Answer starts as NaN, so the setter always runs its update for the default answer.
			m_Index = 0;
			m_Answer = float.NaN;
			// Ranges must be assigned before the Answer setter runs below, because the setter
			// calls ValueToIndex, which reads Ranges.
			Ranges = valueQuestionSerializable.Ranges;
			DefaultAnswer = valueQuestionSerializable.DefaultAnswer;
			ContentType = valueQuestionSerializable.ContentType;
			Answer = DefaultAnswer;
		}

		protected override MentalScore ComputeScore()
		{
			// Example with three ranges: a value in the second range gives m_Index 1 and scores
			// Average, and a value in the third gives 2 and scores Bad.
			if (m_Index == 0)
			{
				return MentalScore.Good;
			}
			else if (m_Index == Ranges.Length - 1)
			{
				return MentalScore.Bad;
			}

			return MentalScore.Average;
		}

		private int ValueToIndex(float value)
		{
			// When ranges overlap, the earlier one wins, because the loop returns the first match.
			for (int i = 0; i < Ranges.Length; i++)
			{
				if (Ranges[i].Contains(value))
				{
					return i;
				}
			}

			return -1;
		}

		public override void RestoreDefaultAnswers()
		{
			base.RestoreDefaultAnswers();
			Answer = DefaultAnswer;
		}

		public override ChecklistComponentAnswersSerializable GetSerializableAnswers()
		{
			return new ValueAnswerSerializable(this);
		}

		public override void LoadSerializableAnswers(ChecklistComponentAnswersSerializable serializable)
		{
			base.LoadSerializableAnswers(serializable);
			Answer = (serializable as ValueAnswerSerializable).Answer;
		}
	}
}
