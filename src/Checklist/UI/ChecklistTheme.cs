/*
 * Inspector-set colors and prefabs that the checklist GUI reads through internal read-only
 * properties while building each node.
 */
using System;
using UnityEngine;

namespace CYTATOR.Syverio.Checklist.UI
{
    [Serializable]
    public class ChecklistTheme
    {
        /// <summary>
        /// HighlightColor tints question prefixes and section names, and TextColor tints question
        /// text.
        /// </summary>
        [Header("Colors")]
        [SerializeField]
        private Color m_HighlightColor = default;
        [SerializeField]
        private Color m_TextColor = default;

        [Header("Prefabs")]
        [SerializeField]
        private Transform m_SectionsPrefab = default;
        [SerializeField]
        private QuestionSectionGui m_SectionPrefab = default;
        /// <summary>
        /// One prefab per question type. BaseChecklistComponentGui.Generate picks which one to
        /// instantiate from the model's type.
        /// </summary>
        [SerializeField]
        private LabelQuestionGui m_LabelQuestionPrefab = default;
        [SerializeField]
        private EnumerationQuestionGui m_EnumerationQuestionPrefab = default;
        [SerializeField]
        private ValueQuestionGui m_ValueQuestionPrefab = default;
        [SerializeField]
        private BooleanQuestionGui m_BooleanQuestionPrefab = default;

        internal Color HighlightColor => m_HighlightColor;

        internal Color TextColor => m_TextColor;

        internal Transform SectionsPrefab => m_SectionsPrefab;

        internal QuestionSectionGui SectionPrefab => m_SectionPrefab;

        internal LabelQuestionGui LabelQuestionPrefab => m_LabelQuestionPrefab;

        internal EnumerationQuestionGui EnumerationQuestionPrefab => m_EnumerationQuestionPrefab;

        internal ValueQuestionGui ValueQuestionPrefab => m_ValueQuestionPrefab;

        internal BooleanQuestionGui BooleanQuestionPrefab => m_BooleanQuestionPrefab;
    }
}
