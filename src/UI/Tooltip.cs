/*
 * A single on-screen tooltip that follows the mouse and shows the text of whichever Tooltipable
 * last called Show. Show records that source, activates and resizes the tooltip, and positions it
 * at once. While the tooltip is active, Update re-reads the source's text, repositions the tooltip
 * and raises OnTooltipUpdated on every frame. Hide works only for the current source, and it
 * clears both the source and all OnTooltipUpdated subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    public class Tooltip : CYTATOR.Syverio.Common.MonoBehaviourSingleton<Tooltip>
    {
        [SerializeField]
        private Color m_DefaultBackgroundColor = ColorExtension.ParseHexaColor(0x282828FF);

        public static event Action OnTooltipUpdated;

        public Text TooltipText;
        public Image Background;
        public Vector3 TooltipOffset;

        private Tooltipable m_CurrentTooltipable;
        private RectTransform m_RectTransform;

        protected override void Awake()
        {
            if (!TooltipText)
            {
                Debug.LogError("Tooltip: missing TooltipText reference.");
            }
            if (!Background)
            {
                Debug.LogError("Tooltip: missing Background reference.");
            }
            gameObject.SetActive(false);
            // The RectTransform of Background supplies the size used to keep the tooltip on
            // screen.
            m_RectTransform = (RectTransform)Background.transform;
            ResetBackgroundColor();

            base.Awake();
        }

        private void Update()
        {
            var position = Vector2.zero;
            var mousePosition = (Vector2)Input.mousePosition;
            // Size and offset are scaled by the tooltip's world scale so they can be compared with
            // the mouse position in screen pixels.
            var tooltipSize = Vector2.Scale(m_RectTransform.sizeDelta, transform.lossyScale);
            var tooltipOffset = (Vector2)Vector3.Scale(TooltipOffset, transform.lossyScale);

            // Overflowing the right edge flips the tooltip to the left of the cursor. For example,
            // with screen width 1920, mouse x 1800, offset 10 and size 200, the sum 2010 exceeds
            // 1920, giving x = 1800 - 10 - 200 = 1590. A negative offset that would cross the left
            // edge is mirrored instead, and the vertical axis follows the same rules.
            if (mousePosition.x + tooltipOffset.x + tooltipSize.x > Screen.width)
            {
                position.x = mousePosition.x - tooltipOffset.x - tooltipSize.x;
            }
            else if (mousePosition.x + tooltipOffset.x < 0)
            {
                position.x = mousePosition.x - tooltipOffset.x;
            }
            else
            {
                position.x = mousePosition.x + tooltipOffset.x;
            }
            if (mousePosition.y + tooltipOffset.y + tooltipSize.y > Screen.height)
            {
                position.y = mousePosition.y - tooltipOffset.y - tooltipSize.y;
            }
            else if (mousePosition.y + tooltipOffset.y < 0)
            {
                position.y = mousePosition.y - tooltipOffset.y;
            }
            else
            {
                position.y = mousePosition.y + tooltipOffset.y;
            }

            transform.position = position;
            TooltipText.text = m_CurrentTooltipable?.TooltipText;
            OnTooltipUpdated?.Invoke();
        }

        public void Show(Tooltipable tooltipable, float maximumTooltipWidth = 0)
        {
            var rectTransform = (RectTransform)transform;
            m_CurrentTooltipable = tooltipable;
            gameObject.Activate();
            rectTransform.SetAsLastSibling();
            // A width of zero or less defaults to a quarter of the screen width in local units,
            // for example 1920 / (4 * 1) = 480 at scale 1.
            rectTransform.sizeDelta = new Vector2(maximumTooltipWidth <= 0 ? Screen.width / (4 * transform.lossyScale.x) : maximumTooltipWidth, rectTransform.sizeDelta.y);
            Update();
        }
        public void Hide(Tooltipable tooltipable)
        {
            // A pointer exit from a source that is no longer current leaves the tooltip open.
            if (m_CurrentTooltipable == tooltipable)
            {
                gameObject.Deactivate();
                OnTooltipUpdated = null;
                m_CurrentTooltipable = null;
                TooltipText.text = string.Empty;
            }
        }
        public bool Opened()
        {
            return m_CurrentTooltipable != null;
        }
        public bool Opened(Tooltipable tooltipable)
        {
            return m_CurrentTooltipable != null && m_CurrentTooltipable == tooltipable;
        }
        public void ResetBackgroundColor()
        {
            Background.color = m_DefaultBackgroundColor;
        }
    }
}
