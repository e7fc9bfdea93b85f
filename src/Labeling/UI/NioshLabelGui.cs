/*
 * Shows a license message as the tooltip of a NIOSH range, or else its RWL in kg and its LI to two
 * decimals on separate lines in the normal colour.
 */
using System;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class NioshLabelGui : AssessmentLabelGui
    {
        protected override void UpdateTooltip()
        {
            if (!LicenseManager.IsFeatureAvailable(LicenseManager.Feature.Niosh))
            {
                SetTooltipText("Your license prevents you from using Niosh.".Tr());
            }
            else
            {
                var nioshRange = (NioshRange)Range;
                SetTooltipText("RWL : {0:N2} kg{1}LI : {2:N2}".Tr(nioshRange.NioshEvaluation.RWL, Environment.NewLine, nioshRange.NioshEvaluation.LI));
                SetTooltipColor(NormalColor);
            }
        }
    }
}
