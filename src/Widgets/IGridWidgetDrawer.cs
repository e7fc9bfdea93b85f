namespace CYTATOR.Syverio.Widgets
{
    /// <summary>
    /// Drawer of a grid widget: one line per tick of each axis.
    /// </summary>
    public interface IGridWidgetDrawer : IWidgetDrawer
    {
    }
}
