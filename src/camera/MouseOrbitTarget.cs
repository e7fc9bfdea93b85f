/*
 * Orbital camera whose Target follows spawned devices. While enabled it listens to ErgoController:
 * a focused avatar becomes the target, and an empty avatar list falls back to the first spawned
 * device. On enable with no target, the focused avatar or else any device is chosen. SetTarget
 * records the spawnable for NextTarget, resolves a humanoid to its hips bone and resets the pan
 * offset. NextTarget asks DeviceSpawner's Spawned collection for the entry after the current one.
 */
using System.Linq;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Devices;
using CYTATOR.Syverio.Ergo;
using UnityEngine;

namespace CYTATOR.Syverio.camera
{
    [DisallowMultipleComponent]
    public class MouseOrbitTarget : MouseOrbitZoom
    {
        /// <summary>
        /// Last spawnable targeted; NextTarget steps onward from it.
        /// </summary>
        AbstractSpawnable m_SpawnableTarget;

        /// <summary>
        /// Each time this script becomes active, one subscribes to the
        /// avatar's focus and avatar emptiness events.
        /// </summary>
        private void OnEnable()
        {
            // 1 - Register to ergonomic avatar management if it exists
            ErgoController controller = MonoBehaviourSingleton<ErgoController>.Instance;
            // Without an ErgoController there are no subscriptions and no automatic first target.
            if (controller)
            {
                controller.OnAvatarFocused += SetTarget;
                controller.OnAvatarsEmpty += SetAnyDeviceAsTarget;

                // 2 - Set the first target automatically if no target is set.
                if (Target == null)
                {
                    SyverioAvatar focused = controller.FocusedAvatar;
                    if (focused != null)
                    {
                        SetTarget(focused);
                    }
                    else
                    {
                        SetAnyDeviceAsTarget();
                    }
                }
            }
        }

        /// <summary>
        /// Each time this script gets disabled, one unsubscribes to the
        /// avatar's focus and avatar emptiness events.
        /// </summary>
        private void OnDisable()
        {
            ErgoController controller = MonoBehaviourSingleton<ErgoController>.Instance;
            if (controller)
            {
                controller.OnAvatarFocused -= SetTarget;
                controller.OnAvatarsEmpty -= SetAnyDeviceAsTarget;
            }
        }

        public void SetTarget(AbstractSpawnable spawnable)
        {
            // A null spawnable is ignored, so the previous target stays.
            if (spawnable)
            {
                m_SpawnableTarget = spawnable;
                Target = GetSpawnableTarget(spawnable);
                // Clears the pan from the previous target so the new one is framed centrally.
                offset = Vector2.zero;
            }
        }

        public void SetTarget(SyverioAvatar avatar)
        {
            // An avatar without an AbstractSpawnable resolves to null, which SetTarget ignores.
            AbstractSpawnable spawnable = avatar ? avatar.GetComponent<AbstractSpawnable>() : null;
            SetTarget(spawnable);
        }

        public void NextTarget()
        {
            if (m_SpawnableTarget == null)
            {
                SetAnyDeviceAsTarget();
                return;
            }
            SetTarget(MonoBehaviourSingleton<DeviceSpawner>.Instance.Spawned.GetNext(m_SpawnableTarget));
        }

        private void SetAnyDeviceAsTarget()
        {
            // Get first device assuming that it exists
            AbstractSpawnable spawnable = MonoBehaviourSingleton<DeviceSpawner>.Instance.Spawned.FirstOrDefault();
            // With no devices left, both fields are cleared, so MouseOrbitZoom stops following
            // anything.
            if (spawnable == null)
            {
                m_SpawnableTarget = null;
                Target = null;
                return;
            }
            SetTarget(spawnable);
        }

        private Transform GetSpawnableTarget(AbstractSpawnable device)
        {
            switch (device.Type)
            {
                case Device.Humanoid:
                    // Humanoids orbit their hips bone from the Animator rather than the root
                    // transform.
                    return device.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips);
                default:
                    return device.transform;
            }
        }
    }
}
