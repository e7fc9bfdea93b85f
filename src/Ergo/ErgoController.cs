/*
 * Keeps the list of tracked avatars, which of them has focus, and the rapid assessment that every
 * avatar runs. The chosen assessment is stored as text in UserSession and checked against
 * LicenseManager. The last valid choice is reused, or else a configured default, or else the first
 * licensed one. Adding an avatar starts that assessment on it, and the first avatar added takes
 * focus. Events tell listeners about focus changes, additions, assessment loads and the list
 * becoming empty. A licence check that withdraws the current assessment switches every avatar to
 * an available one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYTATOR.Syverio.UI;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
    public class ErgoController : Common.MonoBehaviourSingleton<ErgoController>
    {
        #region Variables
        public List<SyverioAvatar> Avatars { get; } = new List<SyverioAvatar>();
        public bool IsAvatarsEmpty => Avatars.IsEmpty();
        private SyverioAvatar m_FocusedAvatar;
        /// <summary>
        /// The setter ignores the call while the application quits, when the list is empty, when
        /// the value is null or destroyed (Unity's bool test), and when the value is already
        /// focused, so OnAvatarFocused fires only on a real change. Clearing focus must therefore
        /// write m_FocusedAvatar directly.
        /// </summary>
        public SyverioAvatar FocusedAvatar
        {
            get => m_FocusedAvatar;
            set
            {
                if (SyverioController.ApplicationQuitting || IsAvatarsEmpty || !value || value == m_FocusedAvatar)
                    return;
                
                m_FocusedAvatar = value;
                OnAvatarFocused?.Invoke(m_FocusedAvatar);
            }
        }
        public bool Assessing => FocusedAvatar?.Assessing ?? false;
        public RapidAssessment AssessmentType
        {
            // A session value that does not parse as a RapidAssessment name reads as None. The
            // private setter writes the enum name back, so the value survives in the session as
            // text.
            get => Enum.TryParse<RapidAssessment>(UserSession.Instance.RapidAssessment, out var assessment)
                ? assessment
                : RapidAssessment.None;

            private set => UserSession.Instance.RapidAssessment = value.ToString();
        }

        public event Action<RapidAssessment> OnAssessmentLoaded;
        public event Action<SyverioAvatar> OnAvatarFocused;
        public event Action<SyverioAvatar> OnAvatarAdded;
        public event Action OnAvatarsEmpty;

        [SerializeField]
        private RapidAssessment m_DefaultRegisterAssessment;

        /// <summary>
        /// The getter also writes AssessmentType when it falls back, so the next read returns the
        /// fallback. The order is: the session value if it is None or licensed, then
        /// m_DefaultRegisterAssessment if it is set and licensed, then the first licensed value.
        /// </summary>
        private RapidAssessment LastAssessmentUsed
        {
            get
            {
                if (Enum.TryParse<RapidAssessment>(UserSession.Instance.RapidAssessment, out var assessment)
                    && (assessment == RapidAssessment.None || IsAssessmentAvailable(assessment)))
                    return assessment;

                if (m_DefaultRegisterAssessment != RapidAssessment.None && IsAssessmentAvailable(m_DefaultRegisterAssessment))
                {
                    AssessmentType = m_DefaultRegisterAssessment;
                    return m_DefaultRegisterAssessment;
                }

                var firstAvailableAssessment = AnyAvailableRapidAssessment;
                AssessmentType = firstAvailableAssessment;
                return firstAvailableAssessment;
            }
        }
        
        public static IEnumerable<RapidAssessment> AvailableRapidAssessments => EnumExtension.Values<RapidAssessment>()
            .Where(IsAssessmentAvailable);

        /// <summary>
        /// When nothing is licensed, FirstOrDefault returns the enum's zero value.
        /// </summary>
        private static RapidAssessment AnyAvailableRapidAssessment => AvailableRapidAssessments.FirstOrDefault();
        #endregion

        #region UnityMethods
        private void OnEnable()
        {
            // LicenseManager's event is static and would keep this controller reachable, so the
            // handler is removed again in OnDisable.
            LicenseManager.OnLicenceChecked += CheckLoadedAssessment;
        }

        private void OnDisable()
        {
            LicenseManager.OnLicenceChecked -= CheckLoadedAssessment;
        }
        #endregion

        #region Public Methods
        public void AddAvatar(SyverioAvatar avatar)
        {
            LicenseManager.CheckLicense();

            // This is read before the add so that only the first avatar into an empty list takes
            // focus and raises OnAssessmentLoaded.
            var wasEmpty = IsAvatarsEmpty;
            if (Avatars.Contains(avatar) || !avatar)
            {
                Debug.LogWarning("ErgoController: could not add the specified avatar, it is null or already added.");
                return;
            }

            Avatars.Add(avatar);
            var assessment = AssessmentFactory.Create(LastAssessmentUsed);
            avatar.StartAssessment(assessment);

            OnAvatarAdded?.Invoke(avatar);

            if (!wasEmpty)
                return;

            // The list already holds the avatar here, so the FocusedAvatar setter's empty-list
            // check lets the assignment through.
            FocusedAvatar = avatar;
            OnAssessmentLoaded?.Invoke(assessment.AssessmentType);
        }

        public void RemoveAvatar(SyverioAvatar avatar)
        {
            // Focus moves away before removal so that GetNext still finds the avatar's position in
            // the list.
            if (FocusedAvatar != null && FocusedAvatar == avatar)
                NextAvatar();

            if (avatar == null)
                return;

            avatar.StopAssessment();
            Avatars.Remove(avatar);

            if (!IsAvatarsEmpty)
                return;

            // The setter rejects null, so the field is cleared directly.
            m_FocusedAvatar = null;
            OnAvatarsEmpty?.Invoke();
        }

        public void ClearAvatars()
        {
            if (IsAvatarsEmpty)
                return;

            m_FocusedAvatar = null;
            // Destroy is deferred to the end of the frame, so the indexed entries remain valid
            // until Clear.
            for (int i = 0; i < Avatars.Count; i++)
            {
                Avatars[i].StopAssessment();
                Destroy(Avatars[i].gameObject);
            }
            Avatars.Clear();
            OnAvatarsEmpty?.Invoke();
        }

        public void NextAvatar()
        {
            FocusedAvatar = Avatars.GetNext(m_FocusedAvatar);
        }

        public void PreviousAvatar()
        {
            FocusedAvatar = Avatars.GetPrevious(m_FocusedAvatar);
        }

        public void LoadAssessment(RapidAssessment assessment)
        {
            foreach (var avatar in Avatars)
            {
                if (avatar.IsAlreadyLoaded(assessment))
                    break;

                avatar.StartAssessment(AssessmentFactory.Create(assessment));
            }

            AssessmentType = assessment;
            OnAssessmentLoaded?.Invoke(AssessmentType);
        }

        /// <summary>
        /// The new callback is invoked at once with the current type, so a late subscriber gets the
        /// same state as earlier ones.
        /// </summary>
        public void AddAssessmentLoadedCallback(Action<RapidAssessment> callback)
        {
            OnAssessmentLoaded += callback;
            callback.Invoke(AssessmentType);
        }

        private void CheckLoadedAssessment()
        {
            if (!IsAssessmentAvailable(AssessmentType))
                LoadAssessment(AnyAvailableRapidAssessment);
        }

        /// <summary>
        /// The cast keeps the numeric value, so each RapidAssessment is checked as the Feature with
        /// the same underlying number.
        /// </summary>
        public static bool IsAssessmentAvailable(RapidAssessment assessment) => LicenseManager.IsFeatureAvailable((LicenseManager.Feature)assessment);

        public static Color GetColorFromCriticity(ErgonomicsCriticality criticity)
        {
            // The criticality's integer value is used as the index into ScoresColors.
            return SyverioColor.ScoresColors[(int)criticity];
        }
        #endregion
    }
}
