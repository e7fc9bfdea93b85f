/*
 * Colours the ErgoSquare panel with the focused avatar's fabrication-order score, but only while
 * its manager reports Assessing; otherwise the last colours stay.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    public class ErgoSquareFabricationProvider : AbstractErgoSquareProvider
    {
        protected override void UpdateColors(ErgoSquareHumanoidManager ergoSquareHumanoidManager)
        {
            if (ergoSquareHumanoidManager.Assessing)
            {
                ErgoSquareGUI.SetColors(ergoSquareHumanoidManager.CurrentFabricationOrderScore);
            }
        }
    }
}
