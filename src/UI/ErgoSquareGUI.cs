/*
 * Maps an ErgoSquareEvaluation onto four UI Images, turning each zone's result into a colour from
 * a shared palette. The providers call SetColors every frame and ResetColors when they are
 * enabled.
 */
using CYTATOR.Syverio.Ergo;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// Colours four body-zone images. Each zone's result value is used as an index into
    /// SyverioColor.ExtendedScoresColors.
    /// </summary>
    public class ErgoSquareGUI : MonoBehaviour
    {
        public Image ShouldersImage;
        public Image TrunkImage;
        public Image LoadPortImage;
        public Image KneesImage;

        public void SetColors(ErgoSquareEvaluation evaluation)
        {
            // A result with integer value 2, for example, takes ExtendedScoresColors[2], so each
            // result value must fall inside the palette.
            ShouldersImage.color = SyverioColor.ExtendedScoresColors[(int)evaluation.ShouldersResult];
            TrunkImage.color = SyverioColor.ExtendedScoresColors[(int)evaluation.TrunkResult];
            LoadPortImage.color = SyverioColor.ExtendedScoresColors[(int)evaluation.LoadPortResult];
            KneesImage.color = SyverioColor.ExtendedScoresColors[(int)evaluation.KneesResult];
        }

        public void ResetColors()
        {
            // All four zones get palette entry 0 in one chained assignment, which is the same
            // colour a result of integer value 0 would give.
            TrunkImage.color = KneesImage.color = ShouldersImage.color = LoadPortImage.color = SyverioColor.ExtendedScoresColors[0];
        }
    }
}
