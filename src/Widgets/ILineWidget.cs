namespace CYTATOR.Syverio.Widgets
{
    /// <summary>
    /// Marks a line widget, which holds one segment in axis coordinates.
    /// </summary>
    public interface ILineWidget : IWidget
    {
    }
}
