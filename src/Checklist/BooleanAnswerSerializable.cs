/*
 * Protobuf record of a boolean question's answer, stored in field 2 beside the child answers that
 * the base record keeps in field 1.
 */
using ProtoBuf;

namespace CYTATOR.Syverio.Checklist
{
	[ProtoContract]
	public class BooleanAnswerSerializable : ChecklistComponentAnswersSerializable
	{
		[ProtoMember(2)]
		public bool Answer { get; set; }

		public BooleanAnswerSerializable()
		{
		}

		public BooleanAnswerSerializable(BooleanQuestion component) : base(component)
		{
			Answer = component.Answer;
		}
	}
}
