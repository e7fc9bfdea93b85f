/*
 * Tooltip text in which each <br/> becomes a line break and each segment between <tr> and </tr> is
 * passed through I18n.Tr.
 */
using System;

namespace CYTATOR.Syverio.UI
{
    public class RichTextTooltipable : StaticTooltipable
    {
        public override string TooltipText
        {
            set
            {
                value = value.Replace("<br/>", Environment.NewLine);
                // For "A<tr>Hi</tr>B" the split gives "A" and "Hi</tr>B", and the inner split
                // gives "Hi" and "B", so the result is A + Tr("Hi") + B. A <tr> with no </tr>
                // translates the rest of its segment.
                string[] splitText = value.Split(new[] { "<tr>" }, StringSplitOptions.None);
                for (int i = 1; i < splitText.Length; i++)
                {
                    string[] innerSplitText = splitText[i].Split(new[] { "</tr>" }, StringSplitOptions.None);
                    innerSplitText[0] = I18n.Tr(innerSplitText[0]);
                    splitText[i] = String.Join(String.Empty, innerSplitText);
                }
                m_StaticTooltip = String.Join(String.Empty, splitText);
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
