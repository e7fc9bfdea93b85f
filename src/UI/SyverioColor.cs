/*
 * A static palette of interface colours built from packed hexadecimal uint values with
 * ParseHexaColor and ColorsFromHexa.
 */
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
	public static class SyverioColor
	{
		public static readonly Color SyverioWhiteColor = 0xF2F2F2FF.ParseHexaColor();
		public static readonly Color SyverioGreyColor = 0x444F59FFu.ParseHexaColor();
		public static readonly Color RangeNormalColor = 0x0BA7AFFFu.ParseHexaColor();
		public static readonly Color HeaderNormalColor = 0x252A2DFFu.ParseHexaColor();
		public static readonly Color RangeHighlightColor = 0xDF6E21FFu.ParseHexaColor();
		public static readonly Color RangeSelectedColor = 0xA92F2FFFu.ParseHexaColor();
		public static readonly Color RightVectorColor = 0xFF2A00FFu.ParseHexaColor();
		public static readonly Color UpVectorColor = 0x97FF00FFu.ParseHexaColor();
		public static readonly Color ForwardVectorColor = 0x00B7FFFFu.ParseHexaColor();

		/// <summary>
		/// ScoresColors is indexed 0–2 by criticality in AssessmentResultStamp and by LimbSlider's
		/// band index, with index 0 the lowest band. ExtendedScoresColors holds four entries.
		/// </summary>
		private static readonly uint[] scoresColors = { 0x02D3ABFF, 0xE8A30AFF, 0xBA2D52FF };
		private static readonly uint[] extendedScoresColors = { 0x008DEFFF, 0x0CC355FF, 0xEFCC00FF, 0xEF0700FF };

		/// <summary>
		/// Static fields initialise in textual order, so the uint arrays above must stay declared
		/// before these conversions, or they would still be null here.
		/// </summary>
		public static readonly Color[] ScoresColors = scoresColors.ColorsFromHexa();
		public static readonly Color[] ExtendedScoresColors = extendedScoresColors.ColorsFromHexa();
	}
}
