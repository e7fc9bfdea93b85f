namespace CYTATOR.Syverio.Widgets
{
    /// <summary>
    /// Component that draws a widget; it goes through the same set-up, update, draw, show and hide
    /// steps as the widget that owns it.
    /// </summary>
    public interface IWidgetDrawer : IWidget
    {
    }
}
