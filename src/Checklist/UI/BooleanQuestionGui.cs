/*
 * Checkbox question GUI. Toggle changes write into the model's Answer, and model changes are shown
 * through SetIsOnWithoutNotify so that refreshing the toggle does not call UpdateAnswer again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Checklist.UI
{
    /// <summary>
    /// Represents a boolean question ui during checklist generation.
    /// </summary>
    public class BooleanQuestionGui : AbstractMentalQuestionGui<BooleanQuestion>
    {
        [SerializeField]
        private Toggle m_AnswerToggle = default;

        internal override void Generate(BooleanQuestion checklistComponent, string offset, string questionNumber, int index, ChecklistTheme theme)
        {
            // The listener is added before base.Generate, which calls UpdateAnswerGui. That first
            // refresh does not fire onValueChanged.
            m_AnswerToggle.onValueChanged.AddListener(UpdateAnswer);
            base.Generate(checklistComponent, offset, questionNumber, index, theme);
        }

        protected override void UpdateAnswerGui()
        {
            m_AnswerToggle.SetIsOnWithoutNotify(m_ChecklistComponent.Answer);
        }

        private void UpdateAnswer(bool newAnswer)
        {
            m_ChecklistComponent.Answer = newAnswer;
        }
    }
}
