namespace CYTATOR.Syverio.Widgets
{
    /// <summary>
    /// Drawer of a line widget: one segment between two points.
    /// </summary>
    public interface ILineWidgetDrawer : IWidgetDrawer
    {
    }
}
