/*
 * Visibility modes: dynamic, static, always shown, or none.
 */
namespace CYTATOR.Syverio.Tools
{
    public enum Visibility
    {
        Dynamic,
        Static,
        Always,
        None
    }
}
