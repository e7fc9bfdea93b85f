/*
 * Protobuf record of an enumeration question's chosen case index, stored in field 2 beside the
 * base record's child answers.
 */
using ProtoBuf;

namespace CYTATOR.Syverio.Checklist
{
	[ProtoContract]
	public class EnumerationAnswerSerializable : ChecklistComponentAnswersSerializable
	{
		[ProtoMember(2)]
		public int Answer { get; set; }

		public EnumerationAnswerSerializable()
		{
		}

		public EnumerationAnswerSerializable(EnumerationQuestion component) : base(component)
		{
			Answer = component.Answer;
		}
	}
}
