using UnityEngine;

namespace CYTATOR.Syverio
{
	/// <summary>
	/// The application's controller in the scene: tells the scripts when the application quits, so
	/// that they stop reacting to objects torn down during shutdown.
	/// </summary>
	public class SyverioController : MonoBehaviour
	{
		/// <summary>
		/// True once the application quits.
		/// </summary>
		public static bool ApplicationQuitting { get; private set; }

		private void OnApplicationQuit()
		{
			ApplicationQuitting = true;
		}
	}
}
