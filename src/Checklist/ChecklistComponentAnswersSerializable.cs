/*
 * Protobuf record of a checklist node's answers. A base record holds only its children's records,
 * in Components order, and the ProtoInclude tags let the answer subclasses round-trip through
 * base-typed fields.
 */
using System;
using ProtoBuf;

namespace CYTATOR.Syverio.Checklist
{
	/// <summary>
	/// These tags and the member numbers are written into saved files, so changing them stops
	/// earlier files from reading back.
	/// </summary>
	[ProtoContract]
	[ProtoInclude(200, typeof(EnumerationAnswerSerializable))]
	[ProtoInclude(201, typeof(ValueAnswerSerializable))]
	[ProtoInclude(202, typeof(BooleanAnswerSerializable))]
	public class ChecklistComponentAnswersSerializable
	{
		[ProtoMember(1)]
		public ChecklistComponentAnswersSerializable[] ComponentsAnswers { get; set; }

		public ChecklistComponentAnswersSerializable()
		{
		}

		public ChecklistComponentAnswersSerializable(ChecklistComponent checklistComponent)
		{
			ComponentsAnswers = Array.ConvertAll(checklistComponent.Components, component => component.GetSerializableAnswers());
		}
	}
}
