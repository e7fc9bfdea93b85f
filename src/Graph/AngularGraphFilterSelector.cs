/*
 * Builds one angular header per StatsBone and binds each header's per-rotation show and lock
 * toggles to the shared filter subject. UpdateView copies the subject's state back into those
 * toggles. Awake calls base.Awake first, so the header array exists before headers are
 * instantiated into it. Enabling or disabling the selector notifies every observer so that the
 * views resync.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Statistics;
using UnityEngine;

namespace CYTATOR.Syverio.Graph
{
    public class AngularGraphFilterSelector : AbstractGraphFilterSelector
    {
        [SerializeField]
        private AngularGraphHeader m_AngularHeaderPrefab = null;

        protected override void Awake()
        {
            base.Awake();

            if (!m_AngularHeaderPrefab)
            {
                Debug.LogError("AssessmentGraphFilterSelector: Missing reference m_AngularHeaderPrefab");
            }

            // Add bones name and have graphs assigned on start
            foreach (StatsBone bone in EnumExtension.Values<StatsBone>())
            {
                // Headers are stored at the bone's integer index, which is where BoneToHeader
                // looks for them.
                AbstractGraphHeader header = m_GraphHeaders[(int)bone] = CreateGraphHeader(bone);
                header.Initialize(bone);
            }

            foreach (StatsBone bone in EnumExtension.Values<StatsBone>())
            {
                foreach (StatsRotation rot in EnumExtension.Values<StatsRotation>())
                {
                    AngularGraphHeader header = (AngularGraphHeader)BoneToHeader(bone);

                    // Since C# 5 a foreach variable is a fresh copy on each iteration, so each
                    // lambda captures its own bone and rotation.
                    header.ShowAngle[(int)rot].onValueChanged.AddListener(on =>
                    {
                        subject.ShowRotation(bone, rot, on);
                    });

                    header.LockAngle[(int)rot].onValueChanged.AddListener(on =>
                    {
                        subject.LockRotation(bone, rot, on);
                    });
                }
            }
        }

        protected override void CreateGraphStack()
        {
            // The element type is AngularGraphHeader, so the casts in Awake and UpdateView hold.
            m_GraphHeaders = new AngularGraphHeader[StatsBoneCount];
        }

        protected override AbstractGraphHeader CreateGraphHeader(StatsBone bone)
        {
            AngularGraphHeader instance = Instantiate(m_AngularHeaderPrefab, m_GraphContainer);
            instance.name = $"GraphBone [{bone}]";

            // The visible label is the translated bone name, while the GameObject name keeps the
            // enum name.
            instance.Name.text = bone.GetTranslation();

            return instance;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            subject.NotifyObservers();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            subject.NotifyObservers();
        }

        public override void UpdateView()
        {
            foreach (StatsBone bone in EnumExtension.Values<StatsBone>())
            {
                AngularGraphHeader header = (AngularGraphHeader)BoneToHeader(bone);
                // Show only the selected
                bool locked = subject.Locked(bone);
                bool shown = subject.Shown(bone);

                foreach (StatsRotation rot in EnumExtension.Values<StatsRotation>())
                {
                    // SetIsOnWithoutNotify skips onValueChanged, so syncing the toggles does not
                    // call back into the subject and set off another notification.
                    header.ShowAngle[(int)rot].SetIsOnWithoutNotify(subject.RotationShown(bone, rot));
                    header.LockAngle[(int)rot].SetIsOnWithoutNotify(subject.RotationLocked(bone, rot));
                }

                // A bone's header is visible when the bone is locked or shown, whichever of its
                // rotations are on.
                header.gameObject.SetActive(locked || shown);
                // The last sibling under the container is drawn after its siblings.
                BoneToHeader(subject.CurrentShown).transform.SetAsLastSibling(); // avoid being behind header
            }
        }
    }
}
