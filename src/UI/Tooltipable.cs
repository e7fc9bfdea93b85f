/*
 * Base for components that show the shared Tooltip while the pointer is over them; subclasses only
 * decide the text. On enter, it copies its font style, size, line spacing, alignment and color
 * onto the tooltip's Text before calling Show, so the first immediate layout already uses them. On
 * exit, it asks the tooltip to hide, which takes effect only if this component is still the
 * current source.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CYTATOR.Syverio.UI
{
    [DisallowMultipleComponent]
    public abstract class Tooltipable : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public const int DEFAULT_FONT_SIZE = 20;

        public float MaximumTooltipWidth = 0;
        public int FontSize = DEFAULT_FONT_SIZE;
        public FontStyle FontStyle;
        public TextAlignment Alignment;
        public float LineSpacing = 1;
        public Color TextColor = Color.white;

        public abstract string TooltipText { get; set; }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            var tooltip = Tooltip.Instance;
            var textAnchor = TextAnchor.MiddleLeft;
            // Each horizontal alignment maps to the vertically centered TextAnchor on the same
            // side; any other value keeps MiddleLeft.
            switch (Alignment)
            {
                case TextAlignment.Left:
                    textAnchor = TextAnchor.MiddleLeft;
                    break;
                case TextAlignment.Center:
                    textAnchor = TextAnchor.MiddleCenter;
                    break;
                case TextAlignment.Right:
                    textAnchor = TextAnchor.MiddleRight;
                    break;
            }
            tooltip.TooltipText.fontStyle = FontStyle;
            tooltip.TooltipText.fontSize = FontSize;
            tooltip.TooltipText.lineSpacing = LineSpacing;
            tooltip.TooltipText.alignment = textAnchor;
            tooltip.TooltipText.color = TextColor;
            tooltip.Show(this, MaximumTooltipWidth);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            if (Tooltip.Exists)
            {
                Tooltip.Instance.Hide(this);
            }
        }
    }
}
