/*
 * Shows a license message as the tooltip of an X35109 range, or else the evaluation's text. The
 * normal colour is set only when some weight is handled, otherwise the colour is left unchanged.
 */
using System;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class X35109LabelGui : AssessmentLabelGui
    {
        protected override void UpdateTooltip()
        {
            if (!LicenseManager.IsFeatureAvailable(LicenseManager.Feature.Nfx35109))
            {
                SetTooltipText("Your license prevents you from using X35019.".Tr());
            }
            else
            {
                var x35109Range = (X35109Range)Range;
                SetTooltipText(x35109Range.X35109Evaluation.ToString());
                if (x35109Range.X35109Evaluation.WeightHandled > 0)
                {
                    SetTooltipColor(NormalColor);
                }
            }
        }
    }
}
