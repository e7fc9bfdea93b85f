/*
 * Protobuf record of a value question's numeric answer, stored in field 2. Loading passes it back
 * through the question's clamping setter.
 */
using ProtoBuf;

namespace CYTATOR.Syverio.Checklist
{
	[ProtoContract]
	public class ValueAnswerSerializable : ChecklistComponentAnswersSerializable
	{
		[ProtoMember(2)]
		public float Answer { get; set; }

		public ValueAnswerSerializable()
		{
		}

		public ValueAnswerSerializable(ValueQuestion component) : base(component)
		{
			Answer = component.Answer;
		}
	}
}
