namespace CYTATOR.Syverio.Tools
{
    /// <summary>
    /// None is zero and is the default value.
    /// </summary>
    enum CanvasState
    {
        None,
        OnCanvas, // on the canvas
        OffCanvas // off the canvas
    }
}
