/*
 * Tooltip text that is translated through I18n.Tr when assigned. Start reapplies non-blank
 * serialized text, so text set in the inspector is translated too.
 */
using System;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    public class TranslateTooltipable : StaticTooltipable
    {
        public override string TooltipText
        {
            set
            {
                m_StaticTooltip = I18n.Tr(value);
            }
        }

        private void Start()
        {
            if (!String.IsNullOrWhiteSpace(m_StaticTooltip))
            {
                TooltipText = m_StaticTooltip;
            }
        }
    }
}
