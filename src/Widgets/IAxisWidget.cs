namespace CYTATOR.Syverio.Widgets
{
    /// <summary>
    /// Marks an axis widget, which maps values between its bounds onto positions along its length.
    /// </summary>
    public interface IAxisWidget : IWidget
    {
    }
}
