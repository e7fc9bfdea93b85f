/*
 * Groups a serialized set of measure GUIs so they can be initialized together and filtered down to
 * those whose IsDirty reports a change. DirtyMeasures checks again each time it is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CYTATOR.Syverio.UI {
    public class MeasureContainerGui : MonoBehaviour {
        [SerializeField] private AbstractMeasureGui[] m_Measures = new AbstractMeasureGui[0];

        public AbstractMeasureGui[] Measures => m_Measures;
        public IEnumerable<AbstractMeasureGui> DirtyMeasures => m_Measures.Where(measure => measure.IsDirty());

        public void Initialize() {
            foreach (var measure in m_Measures) {
                measure.Initialize();
            }
        }
    }
}
