/*
 * Generic base for checklist GUI nodes. Generate stores the model component and builds one child
 * GUI for each sub-component through the base class factory, all under a single container chosen
 * from the first child. Subclasses decide where that container lives by overriding
 * GetDefaultContainer.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Checklist.UI
{
    /// <summary>
    /// Represents a certain checklist component (ex. a question alone or a question section)
    /// </summary>
    public abstract class AbstractChecklistComponentGui<T> : BaseChecklistComponentGui
    where T : ChecklistComponent
    {
        protected T m_ChecklistComponent;

        /// <summary>
        /// Generates the visual representation.
        /// </summary>
        internal virtual void Generate(T checklistComponent, string offset, string questionNumber, int index, ChecklistTheme theme)
        {
            m_ChecklistComponent = checklistComponent;
            if (checklistComponent.Components.Length > 0)
            {
                // The container is chosen from the first child only. If that child is a
                // QuestionSection, a sections prefab is instantiated and holds every child,
                // including later ones that are not sections.
                Transform childContainer = GenerateContainer(checklistComponent.Components[0], theme); ;
                m_Components = new BaseChecklistComponentGui[checklistComponent.Components.Length];
                for (int i = 0; i < m_Components.Length; i++)
                {
                    m_Components[i] = Generate(checklistComponent.Components[i], childContainer, offset, questionNumber, i, theme);
                }
            }
        }

        protected Transform GenerateContainer(ChecklistComponent checklistComponent, ChecklistTheme theme)
        {
            // A null component is not a QuestionSection, so it falls through to the default
            // container.
            return checklistComponent is QuestionSection ?
                Instantiate(theme.SectionsPrefab, GetDefaultContainer(), false) :
                GetDefaultContainer();
        }

        protected virtual Transform GetDefaultContainer()
        {
            return transform;
        }
    }
}
