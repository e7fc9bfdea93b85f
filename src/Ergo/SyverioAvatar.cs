using CYTATOR.Syverio.Common;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
    /// <summary>
    /// Controller for avatar modification thanks to ParametricBones script etc
    /// </summary>
    [DisallowMultipleComponent, RequireComponent(typeof(Animator))]
    public class SyverioAvatar : MonoBehaviour
    {
        [SerializeField]
        private Animator m_Animator;

        private bool m_Initialized;

        private ParametricColors m_ParametricColors;

        /// <summary>
        /// Bone avatar class.
        /// </summary>
        public LiveAssessmentAvatar AssessmentAvatar { get; private set; }

        /// <summary>
        /// Currently applied rapid syverioAssessment.
        /// </summary>
        public AbstractRapidAssessment Assessment { get; private set; }

        public Animator Animator => m_Animator;

        /// <summary>
        /// Bone controlling class for advanced user modification.
        /// </summary>
        public ParametricBones ParametricBones => AssessmentAvatar.Bones;

        /// <summary>
        /// Whether the syverioAssessment is currently computing.
        /// </summary>
        public bool Assessing => m_Initialized && AssessmentType != RapidAssessment.None;

        /// <summary>
        /// Current syverioAssessment type
        /// </summary>
        public RapidAssessment AssessmentType => Assessment?.AssessmentType ?? RapidAssessment.None;

        private ParametricColors ParametricColors
        {
            get
            {
                // The Unity null check also covers a component that was destroyed. The lookup
                // repeats until one is found, so a ParametricColors added later is still picked
                // up.
                if (!m_ParametricColors)
                    TryGetComponent(out m_ParametricColors);
                return m_ParametricColors;
            }
        }

        private void Awake()
        {
            if (!m_Animator)
                m_Animator = this.GetAddComponent<Animator>();

            // The avatar wraps ParametricBones created here, so ParametricBones is only usable
            // after Awake.
            AssessmentAvatar = new LiveAssessmentAvatar(this.GetAddComponent<ParametricBones>());
        }

        public void StartAssessment(AbstractRapidAssessment assessment)
        {
            // Stopping first uninitializes the colours of the previous assessment before the new
            // one binds to them.
            StopAssessment();
            Assessment = assessment;

            var colors = ParametricColors;
            if (colors)
                colors.Initialize(assessment);

            // This flag is set last so that Update only starts computing once the assessment and
            // colours are in place.
            m_Initialized = true;
        }

        public void StopAssessment()
        {
            // The guard makes repeated stops harmless; while m_Initialized is false, Assessment is
            // only cleared by a real stop.
            if (!m_Initialized)
                return;

            m_Initialized = false;
            Assessment = null;

            var colors = ParametricColors;
            if (colors)
                colors.Uninitialize();
        }

        private void Update()
        {
            if (!m_Initialized)
                return;

            // The parameters must be refreshed before Compute, and colour levels are derived from
            // the computed score afterwards.
            AssessmentAvatar.UpdateParameters();
            Assessment.Compute(AssessmentAvatar.PostureParameters, AssessmentAvatar.LabelParameters, AssessmentAvatar);
            Assessment.UpdateColorLevels();
        }

        private void OnDestroy()
        {
            // The singleton may already be gone during scene teardown, so it is checked before
            // use.
            if (MonoBehaviourSingleton<ErgoController>.Instance)
                MonoBehaviourSingleton<ErgoController>.Instance.RemoveAvatar(this);
        }

        /// <summary>
        /// Check if the provided syverioAssessment is the same as the one applied.
        /// </summary>
        /// <param name="toLoad">The syverioAssessment to tesdt</param>
        /// <returns>if the provided syverioAssessment is the same as the one applied</returns>
        public bool IsAlreadyLoaded(RapidAssessment toLoad)
        {
            return Assessment != null && toLoad.Equals(Assessment.AssessmentType);
        }
    }
}
