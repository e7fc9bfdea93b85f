/*
 * Abstract Unity component contract: subclasses supply a Measure value, an initialization step, an
 * assessment measure type and a dirty check.
 */
using CYTATOR.Syverio.Labeling;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    public abstract class AbstractMeasureGui : MonoBehaviour
    {
        public abstract Measure Value { get; set; }

        public abstract void Initialize();

        public abstract AssessmentMeasure GetAssessmentMeasureType();

        public abstract bool IsDirty();
    }
}
