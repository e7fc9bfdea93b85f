using UnityEngine;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Tracker;

namespace CYTATOR.Syverio.Devices
{
    /// <summary>
    /// Class that implements the humanoid spawnable.
    /// </summary>
    public class HumanoidSpawnable : AbstractSpawnable
    {
        /// <summary>
        /// Type of the humanoid device.
        /// </summary>
        public override Device Type => Device.Humanoid;

        /// <summary>
        /// Currently focused humanoid spawnable.
        /// </summary>
        public static HumanoidSpawnable FocusedHumanoid
        {
            // Shared by all humanoids. It is only assigned when an avatar gains focus and is never
            // reset here, so it can still reference a disabled or destroyed humanoid.
            get; private set;
        }

        /// <summary>
        /// Syverio avatar of the spawnable.
        /// </summary>
        private SyverioAvatar Avatar => GetComponent<SyverioAvatar>();

        /// <summary>
        /// Called when the object is instantiated.
        /// </summary>
        private void Awake()
        {
            // Done in Awake so the avatar component exists before OnEnable registers it with the
            // ErgoController.
            this.GetAddComponent<SyverioAvatar>();
            this.GetAddComponent<HumanoidManipulator>();
            this.GetAddComponent<HumanoidRecordable>();
            this.GetAddComponent<HumanoidLabelingRecorder>();
        }

        /// <summary>
        /// Called when the object is enabled.
        /// </summary>
        private void OnEnable()
        {
            ErgoController ergoController = ErgoController.Instance;
            if (ergoController)
            {
                ergoController.OnAvatarFocused += FocusHumanoid;
                ergoController.AddAvatar(Avatar);
            }
        }

        /// <summary>
        /// Called when the object is disabled.
        /// </summary>
        private void OnDisable()
        {
            ErgoController ergoController = ErgoController.Instance;
            if (ergoController)
            {
                ergoController.OnAvatarFocused -= FocusHumanoid;
                ergoController.RemoveAvatar(Avatar);
            }
        }

        /// <summary>
        /// Called when the object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            DeviceSpawner deviceSpawner = DeviceSpawner.Instance;
            if (deviceSpawner)
            {
                // Destroying a humanoid by any route also drops it from the spawner's list and
                // raises OnHumanoidKilled.
                deviceSpawner.KillHumanoid(this);
            }
        }

        /// <summary>
        /// Focuses this humanoid
        /// </summary>
        private void FocusHumanoid(SyverioAvatar avatar)
        {
            if (avatar == Avatar)
            {
                FocusedHumanoid = this;
            }
        }
    }
}
