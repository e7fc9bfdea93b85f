/*
 * Inspector-set prefabs and parents that the static Create methods of the composite, technical
 * action and period GUIs use to build the timeline.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    [Serializable]
    public class TechnicalActionFactoryData
    {
        /// <summary>
        /// Parent of the composite line GUI.
        /// </summary>
        public RectTransform TechnicalActionsContainer;
        public TechnicalActionCompositeGui TechnicalActionCompositePrefab;
        public TechnicalActionGui TechnicalActionPrefab;
        public PeriodGui PeriodPrefab;
        public TechnicalActionHeader TechnicalActionHeaderPrefab;
        public PeriodHeader PeriodHeaderPrefab;
        /// <summary>
        /// Its content receives each technical action header.
        /// </summary>
        public ScrollRect TechnicalActionsStack;
        public AbscissaConfiguration AbscissaConfiguration;
    }
}
