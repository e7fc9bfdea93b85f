/*
 * Drives the drag of one range along the horizontal axis and scrolls the zoom slider while the
 * dragged range sits beyond its allowed limits. BeginDrag records the range, its pixel limits and
 * the horizontal gap between the range and the pointer. ProcessDrag then moves the range on each
 * drag event; once a bound passes its limit by more than the tolerance, it hands control to a
 * coroutine that shifts the slider every frame until the range is back inside. EndDrag clears all
 * of this state, so the calls must come as BeginDrag, any number of ProcessDrag, then EndDrag.
 */
using CYTATOR.Syverio.UI;
using CYTATOR.Syverio.Widgets;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class AbscissaConfiguration : MonoBehaviour
    {
        public HorizontalAxisWidget Abscissa;
        public HorizontalDraggableRange ZoomSlider;

        float m_MouseDeltaPosition = 0;
        /// <summary>
        /// Adds the gap recorded at BeginDrag to the pointer x, so the range keeps the same
        /// distance from the pointer that it had when the drag started.
        /// </summary>
        public float MouseAbscissaValue { get { return Abscissa.PositionToAxisValue(Input.mousePosition.x + m_MouseDeltaPosition); } }

        float m_DragLeftLimit;
        float m_DragRightLimit;

        bool m_IsOffLimit;
        /// <summary>
        /// Signed pixel distance beyond the current limit, overwritten by each limit check. It is
        /// reset to -1, and because -1 is not greater than -OFF_LIMIT_TOLERANCE, a coroutine that
        /// ends after EndDrag skips its final adjustment.
        /// </summary>
        float m_OffLimitOffset = -1;

        AbstractRangeSelectable m_Range;
        const float SPEED_FACTOR = 10;

        const float OFF_LIMIT_TOLERANCE = 1;

        public void BeginDrag(AbstractRangeSelectable range, float dragLeftLimit, float dragRightLimit)
        {
            // While a range is already being dragged, a second BeginDrag is ignored.
            if (m_Range != null)
            {
                return;
            }

            m_Range = range;

            m_DragLeftLimit = dragLeftLimit;
            m_DragRightLimit = dragRightLimit;

            m_MouseDeltaPosition = (range.transform.position - Input.mousePosition).x;

            range.RangeComponent.PrepareMove();
        }

        public void ProcessDrag()
        {
            // While the off-limit coroutine runs, it calls DragUpdate itself, so ordinary drag
            // events do nothing.
            if (!m_IsOffLimit)
            {

                m_Range.DragUpdate();

                if (IsOffLeftLimit())
                {
                    // When both bounds are out, the combined check is used, and it measures the
                    // offset from the pointer instead of from the bounds.
                    if (IsOffRightLimit())
                    {
                        StartCoroutine(OffLimitHandler(IsOffRangeLimit));
                        return;
                    }
                    StartCoroutine(OffLimitHandler(IsOffLeftLimit));
                    return;
                }

                if (IsOffRightLimit())
                {
                    StartCoroutine(OffLimitHandler(IsOffRightLimit));
                    return;
                }
            }
        }

        public void EndDrag()
        {
            m_Range = null;

            m_IsOffLimit = false;
            m_OffLimitOffset = -1;

            m_MouseDeltaPosition = 0;

            m_DragLeftLimit = 0;
            m_DragRightLimit = 0;
        }

        private bool IsOffLeftLimit()
        {
            // The result is negative when the left bound lies left of the limit. With a tolerance
            // of 1, an offset of -0.5 does not trigger, while -2 does.
            m_OffLimitOffset = m_Range.GetLeftBoundPosition() - m_DragLeftLimit;
            return m_OffLimitOffset < -OFF_LIMIT_TOLERANCE;
        }

        private bool IsOffRightLimit()
        {
            m_OffLimitOffset = m_Range.GetRightBoundPosition() - m_DragRightLimit;
            return m_OffLimitOffset > OFF_LIMIT_TOLERANCE;
        }

        private bool IsOffRangeLimit()
        {
            var position = Input.mousePosition.x;
            // If the pointer is left of the axis position of time 0, the offset keeps that
            // negative distance. Otherwise it becomes the distance to the MaximumTime position,
            // which stays positive when the pointer is right of it and is set to 0 when the
            // pointer lies between the two.
            if ((m_OffLimitOffset = position - Abscissa.AxisValueToPosition(0)) >= 0
                && (m_OffLimitOffset = position - Abscissa.AxisValueToPosition(m_Range.RangeComponent.Range.RangeData.MaximumTime)) <= 0)
            {
                m_OffLimitOffset = 0;
            }
            return m_Range.GetLeftBoundPosition() - m_DragLeftLimit < -OFF_LIMIT_TOLERANCE
                && m_Range.GetRightBoundPosition() - m_DragRightLimit > OFF_LIMIT_TOLERANCE;
        }

        private IEnumerator OffLimitHandler(System.Func<bool> offLimitCheck)
        {
            m_IsOffLimit = true;
            // Runs once per frame until the check fails or EndDrag clears m_IsOffLimit.
            while (m_IsOffLimit && offLimitCheck())
            {
                // Scrolls by the offset times 10 per second. For example, an offset of 20 at 60
                // frames per second shifts about 3.3 local units per frame.
                OffsetZoomSlider(SPEED_FACTOR * Time.deltaTime);
                m_Range.DragUpdate();

                yield return null;
            }

            // If the last measured offset is within ±1, the remaining offset is applied in full
            // once, so the range lines up exactly with its limit.
            if (m_OffLimitOffset > -OFF_LIMIT_TOLERANCE && m_OffLimitOffset < OFF_LIMIT_TOLERANCE)
            {
                OffsetZoomSlider();
                m_Range.DragUpdate();
            }

            m_IsOffLimit = false;
        }

        void OffsetZoomSlider(float offsetFactor = 1)
        {
            ZoomSlider.OffsetRange(Abscissa.LocalSizeToRange(m_OffLimitOffset * offsetFactor));
        }
    }
}
