/*
 * Line drawing styles: continuous, discrete segments or points.
 */
namespace CYTATOR.Syverio.Tools
{
    public enum LineType
    {
        Continuous,
        Discrete,
        Points
    }
}
