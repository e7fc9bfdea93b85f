/*
 * Lifecycle contract: Initialize sets up and Destroy tears down.
 */
namespace CYTATOR.Syverio.Devices
{
    public interface ISpawnable
    {
        void Initialize();
        void Destroy();
    }
}
