/*
 * Section header GUI. It shows the section name in the highlight color after the inherited offset,
 * then lets the base build the section's children with the same offset and numbering.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Checklist.UI
{
    /// <summary>
    /// Represents a question section during checklist generation.
    /// </summary>
    public class QuestionSectionGui : AbstractChecklistComponentGui<QuestionSection>
    {
        [SerializeField]
        private Text m_SectionName = default;

        internal override void Generate(QuestionSection checklistComponent, string offset, string questionNumber, int index, ChecklistTheme theme)
        {
            m_SectionName.color = theme.HighlightColor;
            m_SectionName.text = offset + checklistComponent.Name;

            base.Generate(checklistComponent, offset, questionNumber, index, theme);
        }
    }
}
