/*
 * Singleton on the main camera that owns exactly one AbstractCameraBehavior at a time: orbital
 * target, fly-through or headset view. Setting BehaviorType destroys the previous behavior script,
 * adds the new one and raises OnCameraBehaviorChanged. OnEnable hooks DeviceSpawner events and
 * falls back to orbital mode; Start pulls input references and shortcut keys; Update gates the
 * behavior by game focus and maps shortcut keys to behavior changes. Static helpers add or remove
 * a named layer from a camera's culling mask and set a layer on a whole hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Devices;
using UnityEngine;

namespace CYTATOR.Syverio.camera
{
    /// <summary>
    ///  Listens to camera related user input events.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class MainCameraController : MonoBehaviourSingleton<MainCameraController>
    {
        /// <summary>
        /// Layer names used with the culling helpers below.
        /// </summary>
        public const string SKELETON_HEAD_CULLING = "SkeletonHead";
        public const string SKELETON_HAND_CULLING = "SkeletonHand";
        public const string HIDE_IN_VR_CULLING = "HideInVR";

        /// <summary>
        /// Raised only after a behavior has been applied; a failed headset switch does not raise it
        /// for HeadsetView.
        /// </summary>
        public event Action<CameraBehavior> OnCameraBehaviorChanged;

        #region KEYBOARD SHORTCUTS
        /// <summary>
        /// Defaults that Start overwrites when an InputManager exists.
        /// </summary>
        private KeyCode orbitalCameraTargetKey = KeyCode.Alpha1;
        private KeyCode flyThroughCameraTargetKey = KeyCode.Alpha2;
        private KeyCode headsetViewCameraTargetKey = KeyCode.Alpha3;
        private KeyCode switchCameraTargetKey = KeyCode.KeypadDivide;
        private KeyCode switchCameraMode = KeyCode.KeypadMultiply;
        #endregion

        /// <summary>
        /// Fetched again on every access rather than cached.
        /// </summary>
        public Camera AttachedCamera => GetComponent<Camera>();

        public AbstractCameraBehavior AbstractBehavior { get; private set; }

        public CameraBehavior BehaviorType
        {
            get
            {
                // None means no behavior component is attached yet.
                return AbstractBehavior ? AbstractBehavior.Type : CameraBehavior.None;
            }
            set
            {
                // Avoids spawning the same behavior twice
                if (AbstractBehavior && AbstractBehavior.Type.Equals(value))
                {
                    return;
                }
                // Destroy previous abstract camera behavior script; for the headset view, only once
                // a headset is found, so that the camera keeps it otherwise.
                if (value != CameraBehavior.HeadsetView)
                    Destroy(AbstractBehavior);
                switch (value)
                {
                    case CameraBehavior.MouseOrbitalZoom:
                        MouseOrbitZoom orbital = gameObject.GetComponent<MouseOrbitZoom>();
                        // A plain MouseOrbitZoom is removed immediately, not at frame end, so that
                        // only the MouseOrbitTarget subclass is left on the object.
                        if (orbital && orbital is not MouseOrbitTarget)
                        {
                            DestroyImmediate(orbital);
                        }
                        AbstractBehavior = gameObject.GetAddComponent<MouseOrbitTarget>();
                        break;
                    case CameraBehavior.FlyThrough:
                        AbstractBehavior = gameObject.GetAddComponent<FlyThroughCamera>();
                        break;
                    case CameraBehavior.HeadsetView:
                        DeviceSpawner spawner = MonoBehaviourSingleton<DeviceSpawner>.Instance;
                        if (spawner && spawner.IsSpawned(Device.VREntity))
                        {
                            // Picks the first camera under the VR entity that is active in the
                            // hierarchy; inactive cameras are skipped.
                            Camera headset = new List<Camera>(spawner.GetExistingDevice(Device.VREntity).GetComponentsInChildren<Camera>())
                                .Where(t => t.gameObject.activeInHierarchy).FirstOrDefault();
                            if (headset)
                            {
                                // The previous behavior is destroyed only here, once a usable
                                // headset camera has been found.
                                Destroy(AbstractBehavior);
                                AbstractBehavior = gameObject.GetAddComponent<HeadsetViewCamera>();
                                (AbstractBehavior as HeadsetViewCamera).Target = headset.transform;
                                break;
                            }
                        }
                        // On failure the current behavior is still attached; NextCameraBehavior
                        // advances once more from the value it is given, then sets that behavior,
                        // and the early return skips the event for HeadsetView.
                        Debug.LogWarning("HeadsetViewCamera: Headset camera unavailable.");
                        NextCameraBehavior(CameraBehavior.HeadsetView.Next());
                        return;
                    default:
                        break;
                }

                OnCameraBehaviorChanged?.Invoke(value);
            }
        }

        private bool IsBehaviorFree
        {
            get
            {
                // True when no behavior is attached, which makes Update skip the focus gating.
                return BehaviorType.Equals(CameraBehavior.None);
            }
        }

        /// <summary>
        /// Set in Start; when it stays null, Update treats the scene as device-only.
        /// </summary>
        private StandaloneInputModuleCustom inputModule;

        private void OnEnable()
        {
            if (MonoBehaviourSingleton<DeviceSpawner>.Exists)
            {
                DeviceSpawner spawner = MonoBehaviourSingleton<DeviceSpawner>.Instance;
                // Paired with the unsubscriptions in OnDisable, so handlers are not added twice
                // across enable cycles.
                spawner.OnDeviceCleared += NextCameraBehavior;
                spawner.OnHumanoidInstantiated += EnableOrbitalCamera;
            }
            // An AbstractCameraBehavior already on the object is adopted as is; only when there is
            // none does the setter add the orbital behavior.
            AbstractBehavior = GetComponent<AbstractCameraBehavior>();
            if (!AbstractBehavior)
            {
                BehaviorType = CameraBehavior.MouseOrbitalZoom;
            }
        }

        private void Start()
        {
            // Loads shortcut keys from the InputManager
            if (StandaloneInputModuleCustom.Instance)
            {
                inputModule = StandaloneInputModuleCustom.Instance;
            } else {
                Debug.LogError("MainCameraController: No StandaloneInputModuleCustom component found.");
            }
            if (MonoBehaviourSingleton<InputManager>.Exists)
            {
                InputManager mgr = MonoBehaviourSingleton<InputManager>.Instance;
                orbitalCameraTargetKey = mgr.orbitalCameraTargetKey;
                flyThroughCameraTargetKey = mgr.flyThroughCameraTargetKey;
                headsetViewCameraTargetKey = mgr.headsetViewCameraTargetKey;
                switchCameraTargetKey = mgr.switchCameraTargetKey;
                switchCameraMode = mgr.switchCameraMode;
            }
            else
            {
                Debug.LogError("MainCameraController: No InputManager component found.");
            }
        }

        private void Update()
        {
            // Without an input module the behavior always receives input and no shortcuts are
            // read.
            if (!inputModule)
            {
                // When working in a device only scene
                AbstractBehavior.ApplyCameraBehavior = true;
                return;
            }
            if (!IsBehaviorFree)
            {
                // When working in a "Syverio" scene
                AbstractBehavior.ApplyCameraBehavior = inputModule.IsGameFocused;
            }

            // Each key is checked on its own, so when several are pressed in the same frame every
            // one is applied in this order and the last wins.
            if (inputModule.AreShortcutsAvailable)
            {
                if (Input.GetKeyDown(orbitalCameraTargetKey))
                {
                    BehaviorType = CameraBehavior.MouseOrbitalZoom;
                }
                if (Input.GetKeyDown(flyThroughCameraTargetKey))
                {
                    BehaviorType = CameraBehavior.FlyThrough;
                }
                if (Input.GetKeyDown(headsetViewCameraTargetKey))
                {
                    BehaviorType = CameraBehavior.HeadsetView;
                }
                if (Input.GetKeyDown(switchCameraMode))
                {
                    NextCameraBehavior();
                }
                // Target cycling only applies while the orbital target behavior is active.
                if (Input.GetKeyDown(switchCameraTargetKey) && AbstractBehavior is MouseOrbitTarget)
                {
                    (AbstractBehavior as MouseOrbitTarget).NextTarget();
                }
            }
        }

        private void OnDisable()
        {
            if (MonoBehaviourSingleton<DeviceSpawner>.Exists)
            {
                DeviceSpawner spawner = MonoBehaviourSingleton<DeviceSpawner>.Instance;
                spawner.OnDeviceCleared -= NextCameraBehavior;
                spawner.OnHumanoidInstantiated -= EnableOrbitalCamera;
            }
        }

        public void NextCameraBehavior()
        {
            NextCameraBehavior(BehaviorType);
        }

        private void NextCameraBehavior(CameraBehavior behavior)
        {
            // None is skipped, so cycling never lands on a mode without a behavior.
            behavior = behavior.Next();
            if (behavior == CameraBehavior.None)
            {
                behavior = behavior.Next();
            }
            BehaviorType = behavior;
        }

        private void EnableOrbitalCamera(GameObject humanoid)
        {
            // The spawned humanoid is not used; the camera simply returns to orbital view.
            BehaviorType = CameraBehavior.MouseOrbitalZoom;
        }

        /// <summary>
        /// Deactivates, by excluding from the get-go, the specified layer at rendering time.
        /// </summary>
        /// <param name="layer"> Layer name to filter out from the culling mask. </param>
        /// <param name="camera"> This objects camera. </param>
        public static void HideLayer(string layer, Camera camera)
        {
            // For layer 8 the mask is ANDed with ~256, clearing bit 8. An unknown name gives -1,
            // and since C# masks int shift counts to five bits, 1 << -1 is bit 31.
            camera.cullingMask = camera.cullingMask & ~(1 << LayerMask.NameToLayer(layer));
        }

        /// <summary>
        /// Allows the specified layer to be rendered by including it in the culling mask.
        /// </summary>
        /// <param name="layer"> Layer name to add in the culling mask. </param>
        /// <param name="camera"> This objects camera. </param>
        public static void ShowLayer(string layer, Camera camera)
        {
            // OR sets the layer's bit and leaves the other bits as they are; adding an already
            // shown layer changes nothing.
            camera.cullingMask = camera.cullingMask | (1 << LayerMask.NameToLayer(layer));
        }

        /// <summary>
        /// Sets this object and its child objects to new layer to avoid
        /// unnecessary renderings as defined in the culling mask of the camera.
        /// </summary>
        /// <param name="obj"> The object to change the layer of. </param>
        /// <param name="newLayer"> The new layer to set the objects. </param>
        public static void SetLayerRecursively(GameObject obj, int newLayer)
        {
            // The overloaded == is also true for a destroyed Unity object.
            if (null == obj)
            {
                return;
            }

            obj.layer = newLayer;

            // The array includes obj's own transform and, through the true argument, inactive
            // children too, so the whole hierarchy is covered.
            foreach (Transform child in obj.GetComponentsInChildren<Transform>(true))
            {
                if (null == child)
                {
                    continue;
                }
                child.gameObject.layer = newLayer;
            }
        }
    }
}
