using System;
using ProtoBuf;

namespace CYTATOR.Syverio.Checklist
{
	[ProtoContract]
	public class ChecklistsAnswersContainer
	{
		[ProtoMember(1)]
		public ChecklistComponentAnswersSerializable[] Checklists { get; set; }

		[ProtoMember(2)]
		public bool[] ChecklistsFillState { get; set; }

		public ChecklistsAnswersContainer()
		{
		}

		public ChecklistsAnswersContainer(ChecklistComponent[] checklists, bool[] checklistsFillState)
		{
			// Empty entries are kept for checklists that are not loaded, so indexes still line up
			// with ChecklistType.
			Checklists = Array.ConvertAll(checklists, checklist => checklist == null ? new ChecklistComponentAnswersSerializable() : checklist.GetSerializableAnswers());
			ChecklistsFillState = checklistsFillState;
		}
	}
}
