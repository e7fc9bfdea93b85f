using CYTATOR.Syverio.Ergo;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace CYTATOR.Syverio.Posture
{
    /// <summary>
    /// Class that detects the current ergonomic basic posture of a <seealso cref="SyverioAvatar"/>.
    /// </summary>
    public class PostureDetector : MonoBehaviour
    {
        /// <summary>
        /// Default minimum time (in seconds) that a posture must hold to be consider a definitive change.
        /// </summary>
        private const float DEFAULT_MINIMUM_POSTURE_DURATION = 0.2f;

        /// <summary>
        /// Number of angle features fed to the classifier; it matches the eight values built in
        /// GetAvatarData, so both must change together.
        /// </summary>
        public const int AVATAR_DATA_NUMBER = 8;
        public const string ClassifierConfigurationFileName = "PosturesClassifierConfiguration.config";
        public static string ClassifierConfigurationPath
        {
            // Resolved on every read from the streaming assets folder, so the configuration file
            // ships alongside the build rather than inside it.
            get => Path.Combine(Application.streamingAssetsPath, ClassifierConfigurationFileName);
        }

        private PostureClassifier postureClassifier;

        /// <summary>
        /// Time at which the pending posture was first seen; it uses the same normalized scale as
        /// the time passed to Predict.
        /// </summary>
        private float timeMarker = 0;
        private BasicPosture lastPosture = BasicPosture.Undetermined;
        /// <summary>
        /// Candidate posture waiting to last longer than minimumPostureDuration before it replaces
        /// lastPosture.
        /// </summary>
        private BasicPosture newPosture = BasicPosture.Undetermined;
        private float minimumPostureDuration = DEFAULT_MINIMUM_POSTURE_DURATION;

        /// <summary>
        /// Checks if this <seealso cref="PostureDetector"/> is free to start a posture detection (no detection in progress).
        /// </summary>
        public bool Available => postureClassifier == null;

        /// <summary>
        /// Minimum posture duration (in seconds).
        /// </summary>
        public float MinimumPostureDuration
        {
            get => minimumPostureDuration;
            // Only the upper bound is enforced: values above 1 become 1, while zero or negative
            // values pass through and make any candidate accepted on its next repeat.
            set => minimumPostureDuration = Mathf.Clamp(value, float.MinValue, 1f);
        }

        private void OnDisable()
        {
            // Disabling the component releases the classifier, so detection must be started again
            // after the component is re-enabled.
            DestroyPostureClassifier();
        }

        /// <summary>
        /// Starts the posture detection.
        /// </summary>
        public void StartPrediction()
        {
            // Calling this while a detection is running does nothing, so the previous classifier
            // and timing state are kept.
            if (Available)
            {
                postureClassifier = new PostureClassifier(AVATAR_DATA_NUMBER);
                postureClassifier.LoadClassifierConfiguration(ClassifierConfigurationPath);
                // Resetting the timing state here keeps a new detection from inheriting a pending
                // change from the previous run.
                timeMarker = 0;
                lastPosture = BasicPosture.Undetermined;
                newPosture = BasicPosture.Undetermined;
            }
        }

        /// <summary>
        /// Predicts the current <seealso cref="BasicPosture"/> corresponding to the bones given as parameters.
        /// </summary>
        /// <param name="bones"></param>
        /// <returns>The <seealso cref="BasicPosture"/> prediction.</returns>
        public BasicPosture Predict(ParametricBones bones)
        {
            // Without a running classifier every frame reads as Undetermined rather than throwing.
            if (Available) return BasicPosture.Undetermined;

            // The order of the bones here fixes the feature order the classifier configuration was
            // built for.
            int labelIndex = postureClassifier.PredictClassLabel(GetAvatarData(
                bones.GetShiftedBone(HumanBodyBones.Hips).Up,
                bones.GetShiftedBone(HumanBodyBones.Chest).Up,
                bones.GetShiftedBone(HumanBodyBones.LeftUpperLeg).Up,
                bones.GetShiftedBone(HumanBodyBones.RightUpperLeg).Up,
                bones.GetShiftedBone(HumanBodyBones.LeftLowerLeg).Up,
                bones.GetShiftedBone(HumanBodyBones.RightLowerLeg).Up,
                bones.GetShiftedBone(HumanBodyBones.LeftFoot).Up,
                bones.GetShiftedBone(HumanBodyBones.RightFoot).Up
            ));

            // A negative index means no class matched; any non-negative index is cast straight to
            // BasicPosture, so the classifier labels must follow the enum order.
            if (labelIndex >= 0) return (BasicPosture)labelIndex;
            else return BasicPosture.Undetermined;
        }

        /// <summary>
        /// Prediction that also takes care of the posture's minimum duration.
        /// </summary>
        /// <param name="bones"></param>
        /// <param name="time">Current time in the mocap animation scaled on its length(normalized).</param>
        /// <returns>The current <seealso cref="BasicPosture"/>.</returns>
        public BasicPosture Predict(ParametricBones bones, float time)
        {
            BasicPosture prediction = Predict(bones);

            // A posture change is reported only after the new prediction has been seen
            // continuously for longer than the minimum duration; a flicker back to the held
            // posture cancels it.
            if (prediction == lastPosture) // The posture remains the same
            {
                // reset the new posture to the initial one if it changed but not enough time passed to be considered a new posture
                if (newPosture != lastPosture) newPosture = lastPosture;
            }
            else if (prediction == newPosture) // The posture is new
            {
                // Example: with a minimum of 0.2 and a candidate first seen at 0.5, the change is
                // accepted on the first repeat after time 0.7; exactly 0.7 is not enough.
                if (time - timeMarker > minimumPostureDuration) // Enough time has passed
                    lastPosture = newPosture; // validates the posture change
            }
            else // It's a brand new posture whose changes previously remained unchanged
            {
                // A third posture replaces the pending candidate and restarts its timer.
                newPosture = prediction; // Record new posture
                timeMarker = time; // marking time
            }

            return lastPosture;
        }

        /// <summary>
        /// Stop the posture detection.
        /// </summary>
        public void StopPrediction()
        {
            DestroyPostureClassifier();
        }

        /// <summary>
        /// Stop and restart the posture detection.
        /// </summary>
        public void RestartPrediction()
        {
            // Stopping first empties the classifier field, so StartPrediction is not skipped by
            // its availability check.
            StopPrediction();
            StartPrediction();
        }

        /// <summary>
        /// Computes the data (angles between Vector3.up) needed to determine the <seealso cref="BasicPosture"/> of an avatar posture with its bones.
        /// </summary>
        /// <param name="hipsRotation"></param>
        /// <param name="chestRotation"></param>
        /// <param name="leftLegRotation"></param>
        /// <param name="rightLegRotation"></param>
        /// <param name="leftLowerLegRotation"></param>
        /// <param name="rightLowerLegRotation"></param>
        /// <param name="leftFootRotation"></param>
        /// <param name="rightFootRotation"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double[] GetAvatarData(Vector3 hipsRotation, Vector3 chestRotation, Vector3 leftLegRotation, Vector3 rightLegRotation, Vector3 leftLowerLegRotation, Vector3 rightLowerLegRotation, Vector3 leftFootRotation, Vector3 rightFootRotation)
        {
            // Each value is the angle, in degrees from 0 to 180, between a bone's up axis and
            // world up; for example, an upright segment gives 0 and a horizontal one gives 90.
            return new double[AVATAR_DATA_NUMBER] {
                Vector3.Angle(hipsRotation, Vector3.up),
                Vector3.Angle(chestRotation, Vector3.up),
                Vector3.Angle(leftLegRotation, Vector3.up),
                Vector3.Angle(rightLegRotation, Vector3.up),
                Vector3.Angle(leftLowerLegRotation, Vector3.up),
                Vector3.Angle(rightLowerLegRotation, Vector3.up),
                Vector3.Angle(leftFootRotation, Vector3.up),
                Vector3.Angle(rightFootRotation, Vector3.up)
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void DestroyPostureClassifier()
        {
            // Guarding on Available makes repeated stops, and the later OnDisable, harmless.
            if (!Available)
            {
                postureClassifier.Dispose();
                postureClassifier = null;
            }
        }
    }
}
