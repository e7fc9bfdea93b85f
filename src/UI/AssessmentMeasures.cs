/*
 * Serializable wrapper around an inspector-assigned array of MeasureContainerGui components,
 * offering indexed access, an emptiness test and non-generic enumeration over that array.
 */
using System;
using System.Collections;

namespace CYTATOR.Syverio.UI
{
    [Serializable]
    public class AssessmentMeasures : IEnumerable
    {
        [UnityEngine.SerializeField]
        private MeasureContainerGui[] m_Measures;

        public MeasureContainerGui this[int index] => m_Measures[index];

        public bool Empty
        {
            get
            {
                // Length is read directly, so an unassigned array throws instead of counting as
                // empty.
                return m_Measures.Length == 0;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Measures.GetEnumerator();
        }
    }
}
