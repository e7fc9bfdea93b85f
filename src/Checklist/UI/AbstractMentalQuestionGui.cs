/*
 * Base GUI for an answerable question. It writes the question's prefix and text, builds its
 * children and refreshes its control through UpdateAnswerGui whenever the model raises
 * OnAnswerChanged. Conditional questions group their sub-questions by answer and show only the
 * group whose index matches the current answer. Other questions pass their children to the base
 * generator with a deeper offset and numbering.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Checklist.UI
{
    /// <summary>
    /// Represents the ui of a checklist question, with its sub questions if any.
    /// </summary>
    public abstract class AbstractMentalQuestionGui<T> : AbstractChecklistComponentGui<T>
        where T : AbstractMentalQuestion
    {
        private const string CHECKLIST_OFFSET = "   ";

        [SerializeField]
        private Text m_QuestionText = default;

        internal override void Generate(T checklistComponent, string offset, string questionNumber, int index, ChecklistTheme theme)
        {
            // Builds the prefix: a numbered question at index 2 under number "1." gives "1.3. ",
            // and a marked one appends "* ".
            string questionOffset = string.Concat(checklistComponent.Is(QuestionFlags.Numbered) ? string.Format("{0}{1}. ", questionNumber, index + 1) : string.Empty,
                    checklistComponent.Is(QuestionFlags.Marked) ? "* " : string.Empty);

            m_QuestionText.color = theme.TextColor;
            m_QuestionText.text = offset + Common.RichText.ApplyColorTag(questionOffset, theme.HighlightColor) + checklistComponent.Question;
            if (checklistComponent.Is(QuestionFlags.Conditional))
            {
                var subQuestions = checklistComponent.Components;
                // The container is chosen from the first grandchild. With no sub-questions null is
                // passed, which selects the default container.
                Transform childContainer = GenerateContainer(subQuestions.Length > 0 && subQuestions[0].Components.Length > 0 ?
                    subQuestions[0].Components[0] : null, theme);
                bool subQuestionsAreNumbered = checklistComponent.Is(QuestionFlags.Numbered);

                int totalChildren = 0;
                m_ChecklistComponent = checklistComponent;
                // Allocates one slot per grandchild. Each direct child of a conditional question
                // is an answer group whose own children are the sub-questions flattened here.
                m_Components = new BaseChecklistComponentGui[subQuestions.Sum(component => component.Components.Length)];
                for (int i = 0; i < subQuestions.Length; i++)
                {
                    for (int j = 0; j < subQuestions[i].Components.Length; j++)
                    {
                        // Numbered parents give sub-questions a deeper offset and number them
                        // under the parent, restarting per group. Otherwise they stay at the
                        // parent's level and take the parent's numbering from index+1+j.
                        BaseChecklistComponentGui generated = subQuestionsAreNumbered ?
                            Generate(subQuestions[i].Components[j], childContainer, CHECKLIST_OFFSET + offset,
                                string.Format("{0}{1}.", questionNumber, index + 1), j, theme) :
                            Generate(subQuestions[i].Components[j], childContainer, offset, questionNumber, index + 1 + j, theme);
                        // The group index i is what UpdateConditionalSubQuestions compares with
                        // the model's Index.
                        generated.AnswerGroup = i;
                        m_Components[totalChildren] = generated;
                        totalChildren++;
                    }
                }
                checklistComponent.OnAnswerChanged += UpdateConditionalSubQuestions;
                // Runs once so that only the group for the current answer starts visible.
                UpdateConditionalSubQuestions();
            }
            else
            {
                base.Generate(checklistComponent, CHECKLIST_OFFSET + offset, string.Format("{0}{1}.", questionNumber, index + 1), index, theme);
            }
            checklistComponent.OnAnswerChanged += UpdateAnswerGui;
            UpdateAnswerGui();
        }

        protected virtual void OnDestroy()
        {
            m_ChecklistComponent.OnAnswerChanged -= UpdateAnswerGui;
            m_ChecklistComponent.OnAnswerChanged -= UpdateConditionalSubQuestions;
        }

        protected override Transform GetDefaultContainer()
        {
            // Section containers are placed beside this question, under its parent, rather than
            // inside it.
            return transform.parent;
        }

        private void UpdateConditionalSubQuestions()
        {
            int answerIndex = m_ChecklistComponent.Index;
            foreach (BaseChecklistComponentGui component in m_Components)
            {
                component.gameObject.SetActive(component.AnswerGroup == answerIndex);
            }
        }

        protected abstract void UpdateAnswerGui();
    }
}
