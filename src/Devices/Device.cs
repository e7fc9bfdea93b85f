/*
 * Kind of tracked device: a humanoid or a VR entity.
 */
namespace CYTATOR.Syverio.Devices
{
    public enum Device
    {
        Humanoid,
        VREntity
    }
}
