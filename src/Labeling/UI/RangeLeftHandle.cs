/*
 * A drag handle on the start of a range: dragging sets BeginTime to the time under the mouse. Its
 * bounds run from the range's left edge for the handle's own width.
 */
using System;
using UnityEngine;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class RangeLeftHandle : AbstractRangeHandle
    {
        public override void DragUpdate()
        {
            m_RangeGui.Range.BeginTime = m_RangeGui.AbscissaConfiguration.MouseAbscissaValue;
        }

        public override float GetLeftBoundPosition()
        {
            return m_RangeGui.GetLeftBoundPosition();
        }

        public override float GetRightBoundPosition()
        {
            return m_RangeGui.GetLeftBoundPosition() + ((RectTransform) transform).sizeDelta.x;
        }
    }
}
