/*
 * Colours the ErgoSquare panel every frame from the focused avatar's overall Evaluation, without
 * the fabrication provider's Assessing check.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    public class ErgoSquareGlobalProvider : AbstractErgoSquareProvider
    {
        protected override void UpdateColors(ErgoSquareHumanoidManager ergoSquareHumanoidManager)
        {
            ErgoSquareGUI.SetColors(ergoSquareHumanoidManager.Evaluation);
        }
    }
}
