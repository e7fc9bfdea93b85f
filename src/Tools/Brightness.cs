/*
 * Brightness modes: fog, or no effect.
 */
namespace CYTATOR.Syverio.Tools
{
    public enum Brightness
    {
        Fog,
        None
    }
}
