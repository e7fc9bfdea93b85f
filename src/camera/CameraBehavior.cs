/*
 * Camera control modes: orbit with zoom, fly-through, headset view, or none.
 */
namespace CYTATOR.Syverio.camera {
    public enum CameraBehavior
    {
        MouseOrbitalZoom,
        FlyThrough,
        HeadsetView,
        None
    }
}
