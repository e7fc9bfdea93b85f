namespace CYTATOR.Syverio.Widgets
{
    /// <summary>
    /// Marks a frame widget, which outlines its own rectangle.
    /// </summary>
    public interface IFrameWidget : IWidget
    {
    }
}
