using UnityEngine;

namespace CYTATOR.Syverio.Checklist.UI
{
    /// <summary>
    /// Should be the root component of a checklist.
    /// </summary>
    public class RootChecklistComponentGui : AbstractChecklistComponentGui<ChecklistComponent>
    {
        internal static void Generate(ChecklistComponent checklistComponent, Transform checklistRoot, ChecklistTheme theme)
        {
            Generate(checklistComponent, checklistRoot, string.Empty, string.Empty, 0, theme);
        }
    }
}
