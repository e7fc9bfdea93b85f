/*
 * Colors the renderers of a rigged avatar model by risk level. Awake builds a table from
 * NeuronColoredBone values to child renderers found by name. Initialize takes the color levels
 * from an assessment and enables the component. After that, Update asks those levels each frame
 * for one color per ColoredBone and writes it to the mapped renderers. Uninitialize paints every
 * mapped renderer with the fallback color, disables the component and drops the levels, so
 * enabling is tied to having levels set.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
    /// <summary>
    /// Visualization of each assessment bone different colors corresponding to the ergonomic risk level.
    /// </summary>
    public class ParametricColors : MonoBehaviour
    {
        /// <summary>
        /// Color that Uninitialize writes to every mapped renderer; it can be changed in the
        /// inspector.
        /// </summary>
        [SerializeField] private Color m_UninitializedBoneColor = Color.white;

        /// <summary>
        /// Indexed by the integer value of NeuronColoredBone and filled once in
        /// NeuronBonesInitialization; slots that are not assigned there stay null.
        /// </summary>
        private Renderer[] m_ColoredBones;

        /// <summary>
        /// Set by Initialize and cleared by Uninitialize; Update reads it without a null check, so
        /// the component must stay disabled while this is null.
        /// </summary>
        private AvatarColorLevels m_ColorLevels;

        private void Awake()
        {
            // The field is not serialized, so it is still null here unless Initialize ran before
            // Awake, for example while the object was inactive. Disabling then keeps Update from
            // reading it. The renderer table is built in either case.
            if (m_ColorLevels == null)
                enabled = false;

            NeuronBonesInitialization();
        }
        
        /// <summary>
        /// Initializes the colors of this instance based on the received assessment.
        /// </summary>
        public void Initialize(AbstractRapidAssessment assessment)
        {
            // The levels are assigned before enabling, so the next Update already has valid
            // levels.
            m_ColorLevels = assessment.ColorLevels;
            enabled = true;
        }

        /// <summary>
        /// Gets called after using an assessment.
        /// </summary>
        public void Uninitialize()
        {
            // Every NeuronColoredBone value is painted here, so each one needs a renderer in the
            // table.
            foreach (NeuronColoredBone neuronBone in Enum.GetValues(typeof(NeuronColoredBone)))
                SetBoneColor(neuronBone, m_UninitializedBoneColor);

            // The reset above uses the Color overload, which needs no levels, so the levels can be
            // cleared after it.
            enabled = false;
            m_ColorLevels = null;
        }

        private void Update()
        {
            // Several mesh parts share one risk color. Fetching it once and reusing it avoids
            // repeated lookups for the head, neck, hand and finger groups.
            Color headColor = m_ColorLevels.GetBoneColor(ColoredBone.HeadColor);
            SetBoneColor(NeuronColoredBone.Head, headColor);
            SetBoneColor(NeuronColoredBone.Neck, headColor);
            SetBoneColor(NeuronColoredBone.Neck1, headColor);
            SetBoneColor(NeuronColoredBone.Neck2, headColor);

            Color lumbarColor = m_ColorLevels.GetBoneColor(ColoredBone.LumbarColor);
            SetBoneColor(NeuronColoredBone.Lumbar, lumbarColor);
            SetBoneColor(NeuronColoredBone.Lumbar1, lumbarColor);
            // Single-part bones use the overload that looks up the color itself.
            SetBoneColor(NeuronColoredBone.Thoracic, ColoredBone.ThoracicColor);
            SetBoneColor(NeuronColoredBone.Waist, ColoredBone.WaistColor);

            SetBoneColor(NeuronColoredBone.LeftClavicular, ColoredBone.LeftClavicularColor);
            SetBoneColor(NeuronColoredBone.LeftArm, ColoredBone.LeftArmColor);
            SetBoneColor(NeuronColoredBone.LeftForearm, ColoredBone.LeftForearmColor);
            Color leftHandColor = m_ColorLevels.GetBoneColor(ColoredBone.LeftHandColor);
            SetBoneColor(NeuronColoredBone.LeftHand, leftHandColor);
            SetBoneColor(NeuronColoredBone.LeftFinger, leftHandColor);
            SetBoneColor(NeuronColoredBone.LeftFinger1, leftHandColor);
            SetBoneColor(NeuronColoredBone.LeftFinger2, leftHandColor);
            SetBoneColor(NeuronColoredBone.LeftFinger3, leftHandColor);
            SetBoneColor(NeuronColoredBone.LeftFinger4, leftHandColor);

            SetBoneColor(NeuronColoredBone.RightClavicular, ColoredBone.RightClavicularColor);
            SetBoneColor(NeuronColoredBone.RightArm, ColoredBone.RightArmColor);
            SetBoneColor(NeuronColoredBone.RightForearm, ColoredBone.RightForearmColor);
            Color rightHandColor = m_ColorLevels.GetBoneColor(ColoredBone.RightHandColor);
            SetBoneColor(NeuronColoredBone.RightHand, rightHandColor);
            SetBoneColor(NeuronColoredBone.RightFinger, rightHandColor);
            SetBoneColor(NeuronColoredBone.RightFinger1, rightHandColor);
            SetBoneColor(NeuronColoredBone.RightFinger2, rightHandColor);
            SetBoneColor(NeuronColoredBone.RightFinger3, rightHandColor);
            SetBoneColor(NeuronColoredBone.RightFinger4, rightHandColor);

            SetBoneColor(NeuronColoredBone.LeftThigh, ColoredBone.LeftThighColor);
            SetBoneColor(NeuronColoredBone.LeftLeg, ColoredBone.LeftLegColor);
            SetBoneColor(NeuronColoredBone.LeftAnkle, ColoredBone.LeftAnkleColor);
            SetBoneColor(NeuronColoredBone.LeftToes, ColoredBone.LeftToesColor);

            SetBoneColor(NeuronColoredBone.RightThigh, ColoredBone.RightThighColor);
            SetBoneColor(NeuronColoredBone.RightLeg, ColoredBone.RightLegColor);
            SetBoneColor(NeuronColoredBone.RightAnkle, ColoredBone.RightAnkleColor);
            SetBoneColor(NeuronColoredBone.RightToes, ColoredBone.RightToesColor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void SetBoneColor(NeuronColoredBone neuronBone, ColoredBone coloredBone)
        {
            // Resolves the risk color from the current levels, so this overload requires
            // m_ColorLevels to be set.
            SetBoneColor(neuronBone, m_ColorLevels.GetBoneColor(coloredBone));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void SetBoneColor(NeuronColoredBone neuronBone, Color color)
        {
            // Renderer.material yields a material instance for this renderer, so the change
            // affects only this part and not other objects that share the original material.
            m_ColoredBones[(int)neuronBone].material.color = color;
        }

        private void NeuronBonesInitialization()
        {
            // Inactive children are included. Keys are renderer names, and the dictionary indexer
            // below throws KeyNotFoundException if a listed name is absent from the hierarchy.
            var allChildrenByName = GetComponentsInChildren<Renderer>(true).ToDictionaryIgnoreDuplicates(renderer => renderer.name);

            // The array is sized by the number of enum names. This matches the cast indices only
            // while the enum values run from zero without gaps.
            m_ColoredBones = new Renderer[Enum.GetNames(typeof(NeuronColoredBone)).Length];

            m_ColoredBones[(int)NeuronColoredBone.Head] = allChildrenByName["shou_4:head"];
            m_ColoredBones[(int)NeuronColoredBone.Head1] = allChildrenByName["shou_4:joint_head"];
            m_ColoredBones[(int)NeuronColoredBone.Neck] = allChildrenByName["shou_4:joint_neck"];
            m_ColoredBones[(int)NeuronColoredBone.Neck1] = allChildrenByName["shou_4:joint_backbone_4"];
            m_ColoredBones[(int)NeuronColoredBone.Neck2] = allChildrenByName["shou_4:chest"];
            m_ColoredBones[(int)NeuronColoredBone.Thoracic] = allChildrenByName["shou_4:joint_backbone_3"];

            m_ColoredBones[(int)NeuronColoredBone.Lumbar] = allChildrenByName["shou_4:back_upper"];
            m_ColoredBones[(int)NeuronColoredBone.Lumbar1] = allChildrenByName["shou_4:back_down"];
            m_ColoredBones[(int)NeuronColoredBone.Waist] = allChildrenByName["shou_4:hip"];

            m_ColoredBones[(int)NeuronColoredBone.LeftClavicular] = allChildrenByName["shou_4:collar_left"];
            m_ColoredBones[(int)NeuronColoredBone.LeftArm] = allChildrenByName["shou_4:upper_arm_left"];
            m_ColoredBones[(int)NeuronColoredBone.LeftForearm] = allChildrenByName["shou_4:down_arm_left"];
            m_ColoredBones[(int)NeuronColoredBone.LeftHand] = allChildrenByName["shou_4:polySurface6"];
            m_ColoredBones[(int)NeuronColoredBone.LeftFinger] = allChildrenByName["shou_4:polySurface4"];
            m_ColoredBones[(int)NeuronColoredBone.LeftFinger1] = allChildrenByName["shou_4:polySurface8"];
            m_ColoredBones[(int)NeuronColoredBone.LeftFinger2] = allChildrenByName["shou_4:polySurface10"];
            m_ColoredBones[(int)NeuronColoredBone.LeftFinger3] = allChildrenByName["shou_4:polySurface9"];
            m_ColoredBones[(int)NeuronColoredBone.LeftFinger4] = allChildrenByName["shou_4:polySurface7"];

            // These lookups use names without the prefix used above, so they resolve to different
            // renderers than the prefixed entries.
            m_ColoredBones[(int)NeuronColoredBone.RightClavicular] = allChildrenByName["collar_left"];
            m_ColoredBones[(int)NeuronColoredBone.RightArm] = allChildrenByName["upper_arm_left"];
            m_ColoredBones[(int)NeuronColoredBone.RightForearm] = allChildrenByName["down_arm_left"];
            m_ColoredBones[(int)NeuronColoredBone.RightHand] = allChildrenByName["polySurface6"];
            m_ColoredBones[(int)NeuronColoredBone.RightFinger] = allChildrenByName["polySurface4"];
            m_ColoredBones[(int)NeuronColoredBone.RightFinger1] = allChildrenByName["polySurface8"];
            m_ColoredBones[(int)NeuronColoredBone.RightFinger2] = allChildrenByName["polySurface10"];
            m_ColoredBones[(int)NeuronColoredBone.RightFinger3] = allChildrenByName["polySurface9"];
            m_ColoredBones[(int)NeuronColoredBone.RightFinger4] = allChildrenByName["polySurface7"];

            m_ColoredBones[(int)NeuronColoredBone.LeftThigh] = allChildrenByName["shou_4:upper_leg_left"];
            m_ColoredBones[(int)NeuronColoredBone.LeftLeg] = allChildrenByName["shou_4:down_leg_left"];
            m_ColoredBones[(int)NeuronColoredBone.LeftAnkle] = allChildrenByName["shou_4:shoe_left"];
            m_ColoredBones[(int)NeuronColoredBone.LeftToes] = allChildrenByName["shou_4:toe_left"];

            m_ColoredBones[(int)NeuronColoredBone.RightThigh] = allChildrenByName["shou_4:upper_leg_right"];
            m_ColoredBones[(int)NeuronColoredBone.RightLeg] = allChildrenByName["shou_4:down_leg_right"];
            m_ColoredBones[(int)NeuronColoredBone.RightAnkle] = allChildrenByName["shou_4:shoe_right"];
            m_ColoredBones[(int)NeuronColoredBone.RightToes] = allChildrenByName["shou_4:toe_right"];
        }
    }
}
