/*
 * Two checklist categories: environmental and cognitive.
 */
namespace CYTATOR.Syverio.Checklist
{
    public enum ChecklistType
    {
        Environmental,
        Cognitive
    }
}
