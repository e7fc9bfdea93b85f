/*
 * Holds the keyboard bindings for navigation, camera control, replay and skeleton recentering in
 * one scene-wide singleton. Its public fields can be edited in the Inspector, and the class only
 * stores key codes without reading any input itself.
 */
using UnityEngine;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Storage;
using CYTATOR.Syverio.UI;

namespace CYTATOR.Syverio
{

    public class InputManager : Common.MonoBehaviourSingleton<InputManager>
    {
        /// <summary>
        /// The order value ranks this heading among the decorators drawn on the same field.
        /// </summary>
        [Header("NavMesh control", order=1)]
        public KeyCode move_forward_key = KeyCode.UpArrow;
        public KeyCode move_backward_key = KeyCode.DownArrow;
        public KeyCode turn_left_key = KeyCode.LeftArrow;
        public KeyCode turn_right_key = KeyCode.RightArrow;
        public KeyCode boost_key = KeyCode.RightControl;

        [Header("Camera control", order = 2)]
        public KeyCode orbitalCameraTargetKey = KeyCode.Alpha1;
        public KeyCode flyThroughCameraTargetKey = KeyCode.Alpha2;
        public KeyCode headsetViewCameraTargetKey = KeyCode.Alpha3;
        /// <summary>
        /// These two defaults sit on the keypad, apart from the number-row keys that select camera
        /// targets directly.
        /// </summary>
        public KeyCode switchCameraTargetKey = KeyCode.KeypadDivide;
        public KeyCode switchCameraMode = KeyCode.KeypadMultiply;

        [Header("Replay control", order=3)]
        public KeyCode play_pause_replay = KeyCode.Space;

        [Header("Inverse kinematic control", order = 4)]
        public KeyCode recenterSkeletonKey = KeyCode.Alpha5;
        public KeyCode autoRecenterKey = KeyCode.Alpha6;
    }
}
