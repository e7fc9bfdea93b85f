using System;
using System.Collections.Generic;
using System.Linq;
using CYTATOR.Syverio.Common;
using UnityEngine;

namespace CYTATOR.Syverio.Devices
{
	/// <summary>
	/// 	<para>Class that implements methods to instantiate and display the specified devices.</para>
	/// 	<para>Each available device type has to be specified in the list <see cref="m_Spawnables"/>. YOU HAVE TO PLACE THE ELEMENT AT THE PROPER INDEX!</para>
	/// 	<para>The instances of the spawned devices are stored in <see cref="Spawned"/></para>
	/// </summary>
	public class DeviceSpawner : MonoBehaviourSingleton<DeviceSpawner>
	{
		/// <summary>
		/// InstantiateDevice indexes this array by (int)Device, so each prefab must sit at its enum
		/// value's index, and the array must cover every defined value.
		/// </summary>
		[SerializeField, EnumArray(typeof(Device))]
		private AbstractSpawnable[] m_Spawnables = new AbstractSpawnable[0];

		/// <summary>
		/// Contains the instances of the spawned devices.
		/// </summary>
		public List<AbstractSpawnable> Spawned
		{
			get;
			private set;
		} = new List<AbstractSpawnable>();

		/// <summary>
		/// Returns true if the humanoid is available <para>THREAD-SAFE</para>
		/// </summary>
		public static bool HumanoidAvailable => Instance.IsSpawned(Device.Humanoid);

		/// <summary>
		/// Event invoked when a device is instantiated.<para>THREAD-UNSAFE</para>
		/// </summary>
		public event Action<AbstractSpawnable> OnDeviceInstantiated;

		/// <summary>
		/// Event invoked when a device is killed.<para>THREAD-UNSAFE</para>
		/// </summary>
		public event Action<Device> OnDeviceKilled;

		/// <summary>
		/// Event invoked when a humanoid is instantiated.<para>THREAD-UNSAFE</para>
		/// </summary>
		public event Action<GameObject> OnHumanoidInstantiated;

		/// <summary>
		/// Event invoked when a humanoid is killed.<para>THREAD-UNSAFE</para>
		/// </summary>
		public event Action OnHumanoidKilled;

		/// <summary>
		/// Event invoked when all devices are cleared.<para>THREAD-UNSAFE</para>
		/// </summary>
		public event Action OnDeviceCleared;

		protected override void Awake()
		{
			base.Awake();

			if (Application.isPlaying)
			{
				// Devices already placed under the spawner in the scene are adopted here. Several
				// humanoids may coexist, but for any other type only the first child found is
				// kept.
				AbstractSpawnable[] abstractSpawnables = GetComponentsInChildren<AbstractSpawnable>();
				foreach (var abstractSpawnable in abstractSpawnables)
				{
					if (abstractSpawnable.Type.Equals(Device.Humanoid) || !IsSpawned(abstractSpawnable.Type))
					{
						Spawned.Add(abstractSpawnable);
					}
				}
			}
		}

		/// <summary>
		/// Calls the event <see cref="OnDeviceInstantiated"/> when the app starts.<para>THREAD-UNSAFE</para>
		/// </summary>
		private void Start()
		{
			if (Application.isPlaying)
			{
				// Events are raised in Start rather than Awake, so listeners that subscribe during
				// their own Awake or OnEnable still hear about scene-placed devices.
				foreach (var spawnable in Spawned)
				{
					OnDeviceInstantiated?.Invoke(spawnable);
				}
            }
		}

		/// <summary>
		/// Instantiates the specified device in the application.<para>THREAD-UNSAFE</para>
		/// </summary>
		/// <param name="device">The device to instantiate.</param>
		public AbstractSpawnable InstantiateDevice(Device device)
		{

			// Non-humanoid devices are single-instance: asking again returns the existing one and
			// raises no event.
			if (!device.Equals(Device.Humanoid) && IsSpawned(device))
			{
				return GetExistingDevice(device);
			}

			// Rejects values cast from numbers outside the enum before they are used as an index
			// into m_Spawnables.
			if (Enum.IsDefined(typeof (Device), device))
			{
				// Instantiate the device service
				AbstractSpawnable deviceService = Instantiate(m_Spawnables[(int) device], transform, false);
				// Initialize runs before AddDevice, so OnDeviceInstantiated listeners receive an
				// initialized device. Humanoid listeners are notified after the generic event.
				deviceService.Initialize();
				AddDevice(deviceService);

				if (deviceService.Type.Equals(Device.Humanoid))
				{
					OnHumanoidInstantiated?.Invoke(deviceService.gameObject);
				}

				return deviceService;
			}

			return null;
		}

		/// <summary>
		/// Adds the provided device.<para>THREAD-UNSAFE</para>
		/// </summary>
		/// <param name="spawned">The device to add.</param>
		private void AddDevice(AbstractSpawnable spawned)
		{
			Spawned.Add(spawned);
			OnDeviceInstantiated?.Invoke(spawned);
		}

		/// <summary>
		/// Stops the provided device.<para>THREAD-UNSAFE</para>
		/// </summary>
		/// <param name="device">The device to kill.</param>
		public void KillDeviceService(Device device)
		{
			// For humanoids this kills only the first one in Spawned; KillHumanoid targets a
			// specific instance.
			AbstractSpawnable deviceService = GetExistingDevice(device);

			if (deviceService)
			{
				// The device is removed first, so IsSpawned is already false inside the handlers.
				// The object is destroyed only after the handlers have run.
				Spawned.Remove(deviceService);

				if (deviceService.Type.Equals(Device.Humanoid))
				{
					OnHumanoidKilled?.Invoke();
				}

				OnDeviceKilled?.Invoke(device);
				deviceService.Destroy();
                // When the last tracked device goes, every child of the spawner is destroyed,
                // including ones never added to Spawned, and OnDeviceCleared fires.
                if (Spawned.IsEmpty()) ClearDevices();
			}
		}

		/// <summary>
		/// Stop the provided humanoid.<para>THREAD-UNSAFE</para>
		/// </summary>
		/// <param name="humanoid">The humanoid to kill.</param>
		public void KillHumanoid(AbstractSpawnable humanoid)
		{
			// This is also reached from HumanoidSpawnable.OnDestroy. A non-humanoid argument is
			// ignored. Unlike KillDeviceService, it raises neither OnDeviceKilled nor a clear.
			if (humanoid)
			{
				if (humanoid.Type.Equals(Device.Humanoid))
				{
					Spawned.Remove(humanoid);
					humanoid.Destroy();
					
					OnHumanoidKilled?.Invoke();
				}
			}
		}

		/// <summary>
		/// Removes all spawned devices.<para>THREAD-UNSAFE</para>
		/// </summary>
		private void ClearDevices()
		{
			transform.DestroyChildren();
			Spawned.Clear();
			OnDeviceCleared?.Invoke();
        }

		/// <summary>
		/// Check if the provided device is present in the application.<para>THREAD-SAFE</para>
		/// </summary>
		/// <param name="device">The device to check.</param>
		/// <returns>True if the specified device exists in the application, false otherwise.</returns>
		public bool IsSpawned(Device device)
		{
			return Spawned.Count(spawnable => spawnable.Type.Equals(device)) > 0;
		}

		/// <summary>
		/// Returns the spawned instance of the provided device.<para>THREAD-SAFE</para>
		/// </summary>
		/// <param name="device">The device to get the instance of.</param>
		/// <returns>The specified device existing in the application.</returns>
        public AbstractSpawnable GetExistingDevice(Device device)
        {
            // Returns null when none is spawned. For humanoids it returns the first in spawn
            // order.
            return Spawned.FirstOrDefault(spawnable => spawnable.Type == device);
        }
		
		/// <summary>
		/// Returns all the existing humans.<para>THREAD-SAFE</para>
		/// </summary>
		public IEnumerable<AbstractSpawnable> GetHumans()
		{
			return Spawned.Where(spawnable => spawnable.Type.Equals(Device.Humanoid));
		}
	}
}
