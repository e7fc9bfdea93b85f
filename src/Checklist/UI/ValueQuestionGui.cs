/*
 * Numeric input question GUI. The input field takes the model's content type, edits are parsed
 * with the invariant culture when editing ends, and the text is refreshed from the model without
 * notification.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Checklist.UI
{
    /// <summary>
    /// Represents an interval par component during generation.
    /// </summary>
    public class ValueQuestionGui : AbstractMentalQuestionGui<ValueQuestion>
    {
        [SerializeField]
        private InputField m_AnswerInputField = default;

        internal override void Generate(ValueQuestion checklistComponent, string offset, string questionNumber, int index, ChecklistTheme theme)
        {
            m_AnswerInputField.contentType = checklistComponent.ContentType;
            m_AnswerInputField.onEndEdit.AddListener(UpdateAnswer);
            base.Generate(checklistComponent, offset, questionNumber, index, theme);
        }

        protected override void UpdateAnswerGui()
        {
            // The invariant culture keeps the shown text in the same format UpdateAnswer parses,
            // for example "1.5".
            m_AnswerInputField.SetTextWithoutNotify(m_ChecklistComponent.Answer.ToString(CultureInfo.InvariantCulture));
        }

        private void UpdateAnswer(string newAnswer)
        {
            // Unparseable text restores the model's current Answer, so typing "abc" puts the
            // previous number back. Parsing ignores the system's decimal separator.
            if (float.TryParse(newAnswer, NumberStyles.Float, CultureInfo.InvariantCulture, out float parsedNewAnswer))
            {
                m_ChecklistComponent.Answer = parsedNewAnswer;
                //Check if the input value will be accepted or if it needs to be changed
                if (m_ChecklistComponent.Answer != parsedNewAnswer)
                {
                    UpdateAnswerGui();
                }
            }
            else
            {
                UpdateAnswerGui();
            }
        }
    }
}
