/*
 * How line segments are joined: fill, weld or no join.
 */
namespace CYTATOR.Syverio.Tools
{
    public enum Joins
    {
        Fill,
        Weld,
        None
    }
}
