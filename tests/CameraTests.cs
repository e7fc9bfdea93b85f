/*
 * Drives the host scene with key presses and device spawning, and checks which camera behaviour
 * the main camera controller holds. Press keeps the key down for one step and releases it for
 * another. The first test goes from the default orbital zoom to fly-through, then spawns a
 * humanoid and checks that the orbit returns, targets the focused avatar's hips and turns to
 * follow them.
 */
using CYTATOR.Syverio;
using CYTATOR.Syverio.camera;
using CYTATOR.Syverio.Devices;
using CYTATOR.Syverio.Ergo;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CameraTests : EngineScene
    {
        private static void Press(KeyCode key)
        {
            EngineHost.PressKey(key);
            // Stepping once while held and once after release lets the frame logic see both states
            // before anything is asserted.
            EngineHost.Step();
            EngineHost.ReleaseKey(key);
            EngineHost.Step();
        }

        [Fact]
        public void KeysSwitchModesAndOrbitFollowsFocusedHumanoidsHips()
        {
            LoadScene();
            TakeJobsTests.CloseMessages();
            var controller = MainCameraController.Instance;
            var keys = InputManager.Instance;
            Assert.Equal(CameraBehavior.MouseOrbitalZoom, controller.BehaviorType);

            Press(keys.flyThroughCameraTargetKey);
            Assert.IsType<FlyThroughCamera>(controller.AbstractBehavior);
            // Checks that the orbit component is removed from the controller, not merely replaced
            // as the active behaviour.
            Assert.Null(controller.GetComponent<MouseOrbitZoom>());

            // A new humanoid brings the orbit back, around the hips of the focused one, the scene's.
            DeviceSpawner.Instance.InstantiateDevice(Device.Humanoid);
            EngineHost.Step();
            var orbit = Assert.IsType<MouseOrbitTarget>(controller.AbstractBehavior);
            Assert.Null(controller.GetComponent<FlyThroughCamera>());
            var hips = TakeJobsTests.SceneHumanoid().GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips);
            Assert.Same(ErgoController.Instance.FocusedAvatar.gameObject, TakeJobsTests.SceneHumanoid().gameObject);
            Assert.Same(hips, orbit.Target);

            hips.position += new Vector3(3f, 0f, 0f);
            EngineHost.Run(120);
            // After 120 frames, at most half a degree may separate the camera's forward from the
            // direction to the moved hips.
            Assert.InRange(Vector3.Angle(controller.transform.forward, hips.position - controller.transform.position), 0f, 0.5f);
        }

        [Fact]
        public void HeadsetViewWithoutHeadsetKeepsTheCamera()
        {
            LoadScene();
            TakeJobsTests.CloseMessages();
            var controller = MainCameraController.Instance;
            // Kept from before the key press, so Assert.Same can show that the same component
            // instance survives it.
            var orbit = controller.GetComponent<MouseOrbitTarget>();

            Press(InputManager.Instance.headsetViewCameraTargetKey);

            Assert.Equal(CameraBehavior.MouseOrbitalZoom, controller.BehaviorType);
            Assert.Same(orbit, controller.GetComponent<MouseOrbitTarget>());
        }
    }
}
