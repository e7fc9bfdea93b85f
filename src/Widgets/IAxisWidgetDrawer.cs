namespace CYTATOR.Syverio.Widgets
{
    /// <summary>
    /// Drawer of an axis widget: the axis line and its ticks.
    /// </summary>
    public interface IAxisWidgetDrawer : IWidgetDrawer
    {
    }
}
