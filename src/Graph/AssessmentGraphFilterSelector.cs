/*
 * Builds the filter panel of show and lock toggles for every bone and global statistic, and routes
 * toggle changes into the shared filter subject. Awake creates one header per bone into
 * m_GraphHeaders, sets up the prefilled global headers and attaches the listeners. UpdateView
 * pulls the state back into the toggles and hides headers that are neither shown nor locked. Show
 * and Lock handle the currently shown bone by editing State directly and notifying once, so
 * dependent rotation flags can be cleared in the same pass.
 */
using UnityEngine;
using UnityEngine.Events;
using CYTATOR.Syverio.Statistics;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.UI.Popups;

namespace CYTATOR.Syverio.Graph
{
	public class AssessmentGraphFilterSelector : AbstractGraphFilterSelector
	{
		/// <summary>
		/// Indexed by (int)StatsGlobal, so Awake reports an error unless the array has exactly one
		/// entry per enum value.
		/// </summary>
		[SerializeField]
		[EnumArray(typeof(StatsGlobal))]
		GlobalAssessmentGraphHeader[] m_GlobalHeaderStack = null;

		// Inspector fields
		[SerializeField] AssessmentGraphHeader m_AssessmentGraphHeaderPrefab = null;

		protected override void Awake()
		{
			base.Awake();

			if (!m_AssessmentGraphHeaderPrefab)
			{
				Debug.LogError("AssessmentGraphFilterSelector: Missing reference m_AssessmentGraphHeaderPrefab");
			}

			if (m_GlobalHeaderStack.Length != EnumExtension.Count<StatsGlobal>())
			{
				Debug.LogError("AssessmentGraphFilterSelector: missing references in m_GlobalHeaderStack.");
			}

			// This loop writes into m_GraphHeaders at (int)bone, so the array allocated by
			// CreateGraphStack with StatsBoneCount slots must exist first.
			foreach (StatsBone bone in EnumExtension.Values<StatsBone>())
			{
				AssessmentGraphHeader graphHeader = (AssessmentGraphHeader)CreateGraphHeader(bone);
				m_GraphHeaders[(int)bone] = graphHeader;

				graphHeader.Initialize(bone);

				// Each foreach iteration has its own bone variable, so every header's listeners
				// act on their own bone.
				graphHeader.ShowToggle.onValueChanged.AddListener(delegate (bool on)
				{
					Show(bone, on);
				});

				graphHeader.LockToggle.onValueChanged.AddListener(delegate (bool on)
				{
					Lock(bone, on);
				});
			}

			foreach (StatsGlobal globalStat in EnumExtension.Values<StatsGlobal>())
			{
				m_GlobalHeaderStack[(int)globalStat].Initialize(globalStat);

				m_GlobalHeaderStack[(int)globalStat].ShowToggle.onValueChanged.AddListener(delegate (bool on)
				{
					// Global toggles skip the local Show logic: subject.Show writes the flag and
					// notifies all observers, this panel included.
					subject.Show(globalStat, on);
				});
			}
		}

		protected override void CreateGraphStack()
		{
			m_GraphHeaders = new AssessmentGraphHeader[StatsBoneCount];
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			subject.NotifyObservers();
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			if (ErgoController.Exists)
			{
				subject.NotifyObservers();
			}
		}

		protected override AbstractGraphHeader CreateGraphHeader(StatsBone bone)
		{
			AssessmentGraphHeader graphHeader = Instantiate<AssessmentGraphHeader>(m_AssessmentGraphHeaderPrefab, m_GraphContainer);
			graphHeader.name = $"GraphBone [{bone}]";

			graphHeader.Name.text = bone.GetTranslation();
			return graphHeader;
		}


		public override void UpdateView()
		{
			foreach (StatsGlobal globalStat in EnumExtension.Values<StatsGlobal>())
			{
				// SetIsOnWithoutNotify keeps the refresh from firing onValueChanged, which would
				// call Show or Lock and notify again, re-entering UpdateView.
				m_GlobalHeaderStack[(int)globalStat].ShowToggle.SetIsOnWithoutNotify(subject.Shown(globalStat));
			}

			foreach (StatsBone bone in EnumExtension.Values<StatsBone>())
			{
				AssessmentGraphHeader header = (AssessmentGraphHeader)BoneToHeader(bone);

				bool locked = subject.Locked(bone);

				bool shown = subject.Shown(bone);

				header.ShowToggle.SetIsOnWithoutNotify(shown);
				header.LockToggle.SetIsOnWithoutNotify(locked);

				// A header stays visible if either flag is set, for example locked=true and
				// shown=false.
				header.gameObject.SetActive(locked || shown);

				// Moves the current bone's header to the end of its parent's children, so it is
				// laid out last.
				BoneToHeader(subject.CurrentShown).transform.SetAsLastSibling();
			}
		}

		/// <summary>
		/// For the current bone, hiding an unlocked bone also clears its lock and show flags for
		/// every rotation, and observers are notified only once at the end. For any other bone,
		/// subject.Show sets the flag and notifies.
		/// </summary>
		void Show(StatsBone bone, bool toShow)
		{
			// Want to unlock the limb if he wants to hide it
			if (bone == subject.CurrentShown)
			{
				subject.State.Show(bone, toShow);

				if (!subject.Locked(bone) && !toShow)
				{
					foreach (StatsRotation rot in EnumExtension.Values<StatsRotation>())
					{
						subject.State.LockRotation(bone, rot, false);
						subject.State.ShowRotation(bone, rot, false);
					}
				}

				subject.NotifyObservers();
			}
			else
			{
				subject.Show(bone, toShow);
			}
		}

		/// <summary>
		/// Locking always goes through subject.Lock. Unlocking the current bone clears its
		/// rotations only if it is also hidden. Unlocking another bone asks for confirmation, then
		/// clears its lock, show and rotation flags. On cancel, setting isOn with notification
		/// fires the listener again, and Lock(bone, true) relocks the bone through the subject.
		/// </summary>
		void Lock(StatsBone bone, bool toLock)
		{
			if (toLock)
			{
				subject.Lock(bone);
			}
			else
			{
				// Want to unlock currently selected limb
				if (bone == subject.CurrentShown)
				{
					subject.State.Lock(bone, false);

					// Unlocking a limb means no longer displaying the graph
					if (!subject.Shown(bone))
					{
						foreach (StatsRotation rot in EnumExtension.Values<StatsRotation>())
						{
							subject.State.LockRotation(bone, rot, false);
							subject.State.ShowRotation(bone, rot, false);
						}
					}

					subject.NotifyObservers();
				}
				else
				{
					PopupManager.OpenMessageBox(I18n.Tr("Unlock the limb will remove it from selection"),
						delegate (MessageBox.MessageBoxArgs popup)
					{
						if (popup.Validated)
						{
							subject.State.Lock(bone, false);
							subject.State.Show(bone, false);

							foreach (StatsRotation rot in EnumExtension.Values<StatsRotation>())
							{
								subject.State.LockRotation(bone, rot, false);
								subject.State.ShowRotation(bone, rot, false);
							}

							subject.NotifyObservers();
						}
						else
							((AssessmentGraphHeader)BoneToHeader(bone)).LockToggle.isOn = true;
					}, PopupType.Warning, I18n.Tr("OK"), I18n.Tr("Cancel"));
				}
			}
		}
	}
}
