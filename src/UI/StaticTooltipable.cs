/*
 * Keeps the tooltip text in a serialized, multi-line inspector field and returns it unchanged.
 */
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    public class StaticTooltipable : Tooltipable
    {
        [SerializeField, TextArea]
        protected string m_StaticTooltip;

        public override string TooltipText
        {
            get { return m_StaticTooltip; }
            set { m_StaticTooltip = value; }
        }
    }
}
