/*
 * Colours four body-area images from the ergo-square result: each area's result is cast to int and
 * used as an index into SyverioColor.ExtendedScoresColors, so every result value must fall within
 * that palette's range. All four image fields must be assigned before UpdateView runs.
 */
using CYTATOR.Syverio.Ergo;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    using Statistics;
    using UnityEngine.UI;

    /// <summary>
    /// Ergo-square statistics class
    /// </summary>
    public class ErgoSquareStatisticsGUI : CustomStatisticsGUI<ErgoSquareStatisticResult>
    {
        public Image ShoulderImage;
        public Image TrunkImage;
        public Image KneesImage;
        public Image LoadPortImage;

        /// <summary>
        /// Sets current ergo-square color
        /// </summary>
        /// <param name="statisticsResult">Current ergo-square score</param>
        protected override void UpdateView(ErgoSquareStatisticResult statisticsResult)
        {
            // The extended palette is used here, not ScoresColors, so result values index a
            // different color table than the other statistics views.
            ShoulderImage.color = SyverioColor.ExtendedScoresColors[(int)statisticsResult.Results.ShouldersResult];
            TrunkImage.color = SyverioColor.ExtendedScoresColors[(int)statisticsResult.Results.TrunkResult];
            LoadPortImage.color = SyverioColor.ExtendedScoresColors[(int)statisticsResult.Results.LoadPortResult];
            KneesImage.color = SyverioColor.ExtendedScoresColors[(int)statisticsResult.Results.KneesResult];
        }
    }
}
