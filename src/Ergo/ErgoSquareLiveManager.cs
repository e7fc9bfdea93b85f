/*
 * Attaches an ErgoSquareHumanoidManager to every avatar the ErgoController already holds, and to
 * each humanoid the DeviceSpawner creates while this component is enabled. Disabling unsubscribes
 * from the spawner and destroys the manager on each of the controller's avatars. If either
 * singleton is missing, its part is skipped.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Devices;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
	public class ErgoSquareLiveManager : MonoBehaviour
	{
		private void OnEnable()
		{
			var deviceSpawner = MonoBehaviourSingleton<DeviceSpawner>.Instance;
			var ergoController = MonoBehaviourSingleton<ErgoController>.Instance;

			if (deviceSpawner)
				deviceSpawner.OnHumanoidInstantiated += SetUpHumanoid;

			if (ergoController)
			{
				foreach (var avatar in ergoController.Avatars)
				{
					// Assigning ErgoSquare here lets the manager's Start skip its own lookup.
					avatar.GetAddComponent<ErgoSquareHumanoidManager>().ErgoSquare = avatar.Assessment as ErgoSquare;
				}	
			}
		}

		private void OnDisable()
		{
			var deviceSpawner = MonoBehaviourSingleton<DeviceSpawner>.Instance;
			var ergoController = MonoBehaviourSingleton<ErgoController>.Instance;

			if (deviceSpawner)
				deviceSpawner.OnHumanoidInstantiated -= SetUpHumanoid;

			if (ergoController)
			{
				foreach (var avatar in ergoController.Avatars)
				{
					Destroy(avatar.GetComponent<ErgoSquareHumanoidManager>());
				}	
			}
		}

		private void SetUpHumanoid(GameObject humanoid)
		{
			// Only the component is added here; the manager finds its ErgoSquare in Start.
			humanoid.GetAddComponent<ErgoSquareHumanoidManager>();
		}
	}
}
