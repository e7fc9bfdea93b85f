namespace CYTATOR.Syverio.Widgets
{
    /// <summary>
    /// Marks a graph widget and the drawers that render its points.
    /// </summary>
    public interface IGraphWidget : IWidget
    {
    }
}
