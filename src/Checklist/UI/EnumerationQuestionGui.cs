/*
 * Dropdown question GUI. The model's Cases become the options in order, so the chosen option index
 * is stored as the integer Answer and read back through SetValueWithoutNotify.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Checklist.UI
{
    /// <summary>
    /// Represents an enumeration par component during checklist generation.
    /// </summary>
    public class EnumerationQuestionGui : AbstractMentalQuestionGui<EnumerationQuestion>
    {
        [SerializeField]
        private Dropdown m_AnswerDropdown = default;

        internal override void Generate(EnumerationQuestion checklistComponent, string offset, string questionNumber, int index, ChecklistTheme theme)
        {
            // Options are rebuilt from scratch. The listener is attached before base.Generate sets
            // the initial selection without notifying it.
            m_AnswerDropdown.ClearOptions();
            foreach (string enumeratedCase in checklistComponent.Cases)
            {
                m_AnswerDropdown.options.Add(new Dropdown.OptionData(enumeratedCase));
            }
            m_AnswerDropdown.onValueChanged.AddListener(UpdateAnswer);
            base.Generate(checklistComponent, offset, questionNumber, index, theme);
        }

        protected override void UpdateAnswerGui()
        {
            m_AnswerDropdown.SetValueWithoutNotify(m_ChecklistComponent.Answer);
        }

        private void UpdateAnswer(int newAnswer)
        {
            m_ChecklistComponent.Answer = newAnswer;
        }
    }
}
