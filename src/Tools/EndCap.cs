/*
 * End cap placement options: front, both, mirror, back or none.
 */
namespace CYTATOR.Syverio.Tools
{
    public enum EndCap
    {
        Front,
        Both,
        Mirror,
        Back,
        None
    }
}
