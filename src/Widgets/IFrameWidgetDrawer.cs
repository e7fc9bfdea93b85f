namespace CYTATOR.Syverio.Widgets
{
    /// <summary>
    /// Drawer of a frame widget: the outline of its rectangle.
    /// </summary>
    public interface IFrameWidgetDrawer : IWidgetDrawer
    {
    }
}
