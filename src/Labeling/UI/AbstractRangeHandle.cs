/*
 * Acts as a grab handle on the edge of a range component: it forwards clicks and drag ends to that
 * range, shows a horizontal-arrows cursor while hovered or pressed, and keeps its width in step
 * with the range's width. The hover and press flags are static, so they are shared by every
 * handle. The cursor is reset only once the pointer is both outside a handle and released.
 */
using CYTATOR.Syverio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    [RequireComponent(typeof(Image))]
    public abstract class AbstractRangeHandle : AbstractRangeSelectable, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Shared by all handles. Exit and up each check the other flag so the cursor survives
        /// dragging outside the handle.
        /// </summary>
        private static bool m_IsInsideHandle = false;
        private static bool m_IsPointerDown = false;
        
        [SerializeField] protected AbstractRangeComponent m_RangeGui;

        private const float DEFAULT_HANDLE_SIZE = 20;
        private const float LIMIT_SIZE = 60;

        public override AbstractRangeComponent RangeComponent => m_RangeGui;

        protected override void Start()
        {
            base.Start();
            if (m_RangeGui != null)
            {
                // Resizes the handle whenever the range rect changes, and also once now so the
                // handle starts at the right width.
                m_RangeGui.OnRectTransformChanged += UpdateHandleSize;
                UpdateHandleSize();
            }
            else
            {
                Debug.LogError("AbstractRangeHandle: missing m_RangeGui reference.");   
            }
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            m_IsInsideHandle = true;
            CursorHandler.SetCursor(this, CursorHandler.HorizontalArrowsCursor);
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            m_IsInsideHandle = false;
            // While the button is held, the arrows cursor stays on; OnPointerUp resets it if the
            // pointer has left by then.
            if (!m_IsPointerDown)
            {
                CursorHandler.ResetCursor(this);
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            // Clicks on the handle act as clicks on the owning range.
            m_RangeGui.OnPointerClick(eventData);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            m_RangeGui.OnEndDrag(eventData);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            m_IsPointerDown = true;
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            m_IsPointerDown = false;
            if (!m_IsInsideHandle)
            {
                CursorHandler.ResetCursor(this);
            }
        }

        private void UpdateHandleSize()
        {
            // Below 60 the handle takes a third of the range width, otherwise a fixed 20. For
            // example, a range 45 wide gets 15 and one 90 wide gets 20. At 60 both rules give 20,
            // so the width changes without a jump.
            var handleWidth = m_RangeGui.RectTransform.sizeDelta.x < LIMIT_SIZE ? m_RangeGui.RectTransform.sizeDelta.x / 3 : DEFAULT_HANDLE_SIZE;
            transform.As<RectTransform>().sizeDelta = new Vector2(handleWidth, transform.As<RectTransform>().sizeDelta.y);
        }
    }
}
