using UnityEngine;

namespace CYTATOR.Syverio.Devices
{
    /// <summary>
    /// The AbstractSpawnable class is an abstract class that defines how to init the spawnable devices.
    /// </summary>
	public abstract class AbstractSpawnable : MonoBehaviour, ISpawnable
	{
        /// <summary>
        /// The type of the device.
        /// </summary>
		public abstract Device Type
		{
			// DeviceSpawner uses this value to find, deduplicate and count instances, so it must
			// stay constant for an instance.
			get;
		}

        /// <summary>
        /// Initializes the device.
        /// </summary>
		public virtual void Initialize() { }

        /// <summary>
        /// Destroys the game object of the device.
        /// </summary>
		public virtual void Destroy()
		{
            gameObject.Destroy();
		}
	}
}
