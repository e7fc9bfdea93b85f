using System;
using CYTATOR.Syverio.Core;

namespace CYTATOR.Syverio.Checklist
{
	/// <summary>
	/// Flags: 1 means the question's own score counts. 2 means only the children under
	/// Components[Index] count. 8 counts Bad answers in the extra sum slot.
	/// </summary>
	public abstract class AbstractMentalQuestion : ChecklistComponent
	{
		public readonly string	Question;
		public readonly int		Flags;
		
		/// <summary>
		/// Computed from the current answer, so it is right from construction on.
		/// </summary>
		public MentalScore		Score => ComputeScore();

		public abstract int		Index { get; }
		public abstract int		AnswerNumber { get;  }

		public event Action OnAnswerChanged;

		public override MentalScore MentalScore
		{
			get
			{
				MentalScore result = MentalScore.Good;
				
				// If the Question is taken into account
				if (Is(QuestionFlags.Evaluated))
				{
					// Starts from the score of the current answer.
					result = Score;
					if (result == MentalScore.Bad)
					{
						return MentalScore.Bad;
					}
				}

				if (Is(QuestionFlags.Conditional))
				{
					// With flag 2, each child is the branch for one answer index, and only the
					// selected branch's children are scored.
					int selectedIndex = Index;

					// If the index is outside, there is nothing we can do (and there is a default value at MentalScore.Good)
					if (selectedIndex < Components.Length)
					{
						ChecklistComponent[] components = Components[selectedIndex].Components;
						for (int i = 0; i < components.Length; ++i)
						{
							result = ResultScore(result, components[i].MentalScore);
							if (result == MentalScore.Bad)
							{
								return MentalScore.Bad;
							}
						}
					}
				}
				else
				{
					ChecklistComponent[] components = Components;
					for (int i = 0; i < components.Length; ++i)
					{
						result = ResultScore(result, components[i].MentalScore);
						if (result == MentalScore.Bad)
						{
							return MentalScore.Bad;
						}
					}
				}

				return result;
			}
		}

		protected AbstractMentalQuestion(AbstractMentalQuestionSerializable mentalQuestionSerializable) : base(mentalQuestionSerializable)
		{
			Question = mentalQuestionSerializable.Question;
			Flags = mentalQuestionSerializable.Flags;
		}

		public override void ComputeScoreSums(int[] scoreSums)
		{
			MentalScore definedScore = ComputeScore();

			if (Is(QuestionFlags.Evaluated))
			{
				// This relies on the MentalScore values being 0 to 2, so that they can serve
				// directly as array indexes.
				scoreSums[(int)definedScore]++;
				if (Is(QuestionFlags.Marked) && definedScore == MentalScore.Bad)
				{
					// Slot 3 is the extra slot added in MentalScoreSums.
					scoreSums[3]++;
				}
			}

			if (Is(QuestionFlags.Conditional))
			{
				int selectedIndex = Index;

				// If the index is outside, there is nothing we can do
				if (selectedIndex < Components.Length)
				{
					ChecklistComponent[] components = Components[selectedIndex].Components;
					for (int i = 0; i < components.Length; ++i)
					{
						components[i].ComputeScoreSums(scoreSums);
					}
				}
			}
			else
			{
				ChecklistComponent[] components = Components;
				for (int i = 0; i < components.Length; ++i)
				{
					components[i].ComputeScoreSums(scoreSums);
				}
			}
		}

		protected void UpdateSelectedAnswer()
		{
			if (OnAnswerChanged != null)
			{
				OnAnswerChanged();
			}
		}

		/// <summary>
		/// Tells if this question has the given flag.
		/// </summary>
		/// <param name="flag">The flag to test</param>
		public bool Is(int flag)
		{
			// Every bit in flag must be set, so Is(3) requires both 1 and 2.
			return (Flags & flag) == flag;
		}

		protected abstract MentalScore ComputeScore();
	}
}
