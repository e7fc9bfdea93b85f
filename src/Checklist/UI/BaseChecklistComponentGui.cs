/*
 * Non-generic root of the checklist GUI tree. It holds the child GUIs and the answer group used
 * for conditional visibility, and its static Generate is the factory every level calls to build a
 * child. The factory matches the model's runtime type, instantiates the matching theme prefab
 * under the given parent and forwards the offset, numbering and index.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Checklist.UI
{
    /// <summary>
    /// Represents a certain checklist component (ex. a question alone or a question section)
    /// </summary>
    public abstract class BaseChecklistComponentGui : MonoBehaviour
    {
        /// <summary>
        /// Index of the answer group this node belongs to under a conditional parent. It stays 0
        /// unless that parent sets it.
        /// </summary>
        public int AnswerGroup { get; internal set; }

        protected BaseChecklistComponentGui[] m_Components;

        /// <summary>
        /// Generates the right type of component and creates the right checklist object.
        /// </summary>
        protected static BaseChecklistComponentGui Generate
            (ChecklistComponent checklistComponent, Transform parent, string offset, string questionNumber, int index, ChecklistTheme theme)
        {
            // Cases are tried in order and the first matching type wins, so a type that derives
            // from an earlier case is rendered by that earlier case.
            switch (checklistComponent)
            {
                case BooleanQuestion booleanQuestion:
                    BooleanQuestionGui booleanQuestionGui = Instantiate(theme.BooleanQuestionPrefab, parent, false);
                    booleanQuestionGui.Generate(booleanQuestion, offset, questionNumber, index, theme);
                    return booleanQuestionGui;
                case EnumerationQuestion enumerationQuestion:
                    EnumerationQuestionGui enumeratedQuestionUi = Instantiate(theme.EnumerationQuestionPrefab, parent, false);
                    enumeratedQuestionUi.Generate(enumerationQuestion, offset, questionNumber, index, theme);
                    return enumeratedQuestionUi;
                case ValueQuestion intervalQuestion:
                    ValueQuestionGui intervalQuestionUi = Instantiate(theme.ValueQuestionPrefab, parent, false);
                    intervalQuestionUi.Generate(intervalQuestion, offset, questionNumber, index, theme);
                    return intervalQuestionUi;
                case LabelQuestion labelQuestion:
                    LabelQuestionGui labelQuestionUi = Instantiate(theme.LabelQuestionPrefab, parent, false);
                    labelQuestionUi.Generate(labelQuestion, offset, questionNumber, index, theme);
                    return labelQuestionUi;
                case QuestionSection questionSection:
                    QuestionSectionGui questionSectionUi = Instantiate(theme.SectionPrefab, parent, false);
                    questionSectionUi.Generate(questionSection, offset, questionNumber, index, theme);
                    return questionSectionUi;
                default:
                    // Any other component type is treated as a checklist root. Instead of a
                    // prefab, a RootChecklistComponentGui is added directly to the parent object,
                    // which then holds the generated children.
                    RootChecklistComponentGui rootChecklistComponentUi = parent.gameObject.AddComponent<RootChecklistComponentGui>();
                    rootChecklistComponentUi.Generate(checklistComponent, offset, questionNumber, index, theme);
                    return rootChecklistComponentUi;
            }
        }
    }
}
