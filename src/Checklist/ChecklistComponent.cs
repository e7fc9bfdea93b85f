/*
 * A tree node of a checklist, built from its XML form and used as the base for sections and
 * questions. Scores combine upward: Bad outweighs Average, and Average outweighs Good. Score
 * counts are summed by a recursive walk over the tree. Answers are saved and restored as a
 * parallel tree of protobuf records whose order matches Components.
 */
using System;

namespace CYTATOR.Syverio.Checklist
{
	public class ChecklistComponent : IAppraisable
	{
		public readonly ChecklistComponent[] Components;

		public virtual MentalScore MentalScore
		{
			get
			{
				MentalScore result = MentalScore.Good;
				foreach (ChecklistComponent c in Components)
				{
					result = ResultScore(result, c.MentalScore);
					if (result == MentalScore.Bad)
					{
						return MentalScore.Bad;
					}
				}

				return result;
			}
		}

		public int[] MentalScoreSums
		{
			get
			{
				// One slot for each score value, indexed by the enum's integer, plus one extra
				// slot. AbstractMentalQuestion counts marked questions that scored Bad at index 3.
				int[] mentalScoreSums = new int[Enum.GetNames(typeof(MentalScore)).Length + 1];
				ComputeScoreSums(mentalScoreSums);
				return mentalScoreSums;
			}
		}

		public ChecklistComponent(ChecklistComponentSerializable checklistComponentSerializable)
		{
			// A node with no child list gets an empty array, so loops over Components need no null
			// check. Each child's own LoadChecklistComponent override decides its runtime type.
			Components = checklistComponentSerializable.Components != null ? Array.ConvertAll(checklistComponentSerializable.Components, component => component.LoadChecklistComponent()) : new ChecklistComponent[0];
		}

		public virtual void ComputeScoreSums(int[] scoreSums)
		{
			foreach (ChecklistComponent c in Components)
			{
				c.ComputeScoreSums(scoreSums);
			}
		}

		/// <summary>
		/// For example, Good with Average gives Average, and Average with Bad gives Bad. The
		/// callers stop at the first Bad because nothing can raise the score back.
		/// </summary>
		protected MentalScore ResultScore(MentalScore first, MentalScore second)
		{
			if (first == MentalScore.Bad || second == MentalScore.Bad)
			{
				return MentalScore.Bad;
			}
			else if (first == MentalScore.Average || second == MentalScore.Average)
			{
				return MentalScore.Average;
			}

			return MentalScore.Good;
		}

		public virtual void RestoreDefaultAnswers()
		{
			foreach (ChecklistComponent c in Components)
			{
				c.RestoreDefaultAnswers();
			}
		}

		public virtual ChecklistComponentAnswersSerializable GetSerializableAnswers()
		{
			return new ChecklistComponentAnswersSerializable(this);
		}

		public virtual void LoadSerializableAnswers(ChecklistComponentAnswersSerializable serializable)
		{
			// Answers are matched by position, so the record must have at least as many entries as
			// Components, in the same order. A shorter or null array throws, and
			// ChecklistsConfiguration treats that as a corrupted file.
			for (int i = 0; i < Components.Length; i++)
			{
				Components[i].LoadSerializableAnswers(serializable.ComponentsAnswers[i]);
			}
		}
	}
}
