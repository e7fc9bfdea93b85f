using UnityEngine;

namespace CYTATOR.Syverio.Labeling.UI
{
    /// <summary>
    /// A drag handle on the end of a range, mirroring the left handle: dragging sets EndTime to the
    /// time under the mouse. Its bounds run leftward from the range's right edge by the handle's
    /// width.
    /// </summary>
    public class RangeRightHandle : AbstractRangeHandle
    {
        public override void DragUpdate()
        {
            m_RangeGui.Range.EndTime = m_RangeGui.AbscissaConfiguration.MouseAbscissaValue;
        }

        public override float GetLeftBoundPosition()
        {
           return m_RangeGui.GetRightBoundPosition() - ((RectTransform) transform).sizeDelta.x;
        }

        public override float GetRightBoundPosition()
        {
            return m_RangeGui.GetRightBoundPosition();
        }
    }
}
