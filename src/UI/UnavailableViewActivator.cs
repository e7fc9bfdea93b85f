/*
 * Swaps this view's content for an "unavailable" panel in whichever of three modes is flagged:
 * live, recording or replay. The mode comes from RecordHandler.Recording and
 * TakeManager.TakeOpened; live means neither is true. On enable, it subscribes to record start and
 * stop, and to take load and unload, only where the two modes on either side of that transition
 * have different flags. It then applies the current state once.
 */
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Common;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
	public class UnavailableViewActivator : MonoBehaviour
	{
		[SerializeField] private bool m_UnavailableInLive;
		[SerializeField] private bool m_UnavailableInRecord;
		[SerializeField] private bool m_UnavailableInReplay;
		[SerializeField] private GameObject m_UnavailablePanel;

		protected void OnEnable ()
		{
			TakeManager takeManager = TakeManager.Instance;
			RecordHandler recordHandler = takeManager.Recorder;

			// When the live and record flags are equal, a record transition does not change
			// visibility, so nothing is subscribed. Example: live false and record true means
			// starting a recording shows the panel and stopping it hides it.
			if (m_UnavailableInLive != m_UnavailableInRecord)
			{
				recordHandler.OnRecordStarted += m_UnavailableInLive ? HideUnavailablePanel : ShowUnavailablePanel;
				recordHandler.OnRecordStopped += m_UnavailableInLive ? ShowUnavailablePanel : HideUnavailablePanel;
			}

			// The same rule applies to live against replay, with take load and unload as the
			// transitions.
			if (m_UnavailableInLive != m_UnavailableInReplay)
			{
				takeManager.OnTakeLoaded += m_UnavailableInLive ? HideUnavailablePanel : ShowUnavailablePanel;
				takeManager.OnTakeUnloaded += m_UnavailableInLive ? ShowUnavailablePanel : HideUnavailablePanel;
			}

			bool liveMode = !recordHandler.Recording && !takeManager.TakeOpened;

			// A recording and an open take can both be true at once; any active mode that is
			// flagged shows the panel.
			ShowUnavailablePanel(liveMode && m_UnavailableInLive || recordHandler.Recording && m_UnavailableInRecord || takeManager.TakeOpened && m_UnavailableInReplay);
		}

		protected void OnDisable ()
		{
			if (!TakeManager.Exists || !TakeManager.Instance.Recorder || !TakeManager.Instance.Replayer)
				return;

			// These conditions mirror OnEnable, so the same handlers are removed; the flags must
			// not change while the component is enabled.
			if (m_UnavailableInLive != m_UnavailableInRecord)
			{
				RecordHandler recordHandler = TakeManager.Instance.Recorder;
				recordHandler.OnRecordStarted -= m_UnavailableInLive ? HideUnavailablePanel : ShowUnavailablePanel;
				recordHandler.OnRecordStopped -= m_UnavailableInLive ? ShowUnavailablePanel : HideUnavailablePanel;
			}

			if (m_UnavailableInLive != m_UnavailableInReplay)
			{
				TakeManager takeManager = TakeManager.Instance;
				takeManager.OnTakeLoaded -= m_UnavailableInLive ? HideUnavailablePanel : ShowUnavailablePanel;
				takeManager.OnTakeUnloaded -= m_UnavailableInLive ? ShowUnavailablePanel : HideUnavailablePanel;
			}
		}

		/// <summary>
		/// These overloads adapt to each event's signature, with or without a Take argument.
		/// </summary>
		private void ShowUnavailablePanel () => ShowUnavailablePanel(true);
		private void ShowUnavailablePanel (Take _) => ShowUnavailablePanel(true);
		private void HideUnavailablePanel () => ShowUnavailablePanel(false);
		private void HideUnavailablePanel (Take _) => ShowUnavailablePanel(false);

		private void ShowUnavailablePanel (bool show)
		{
			if (m_UnavailablePanel)
			{
				// Toggles every sibling of the panel, including the panel itself, to the opposite
				// state, and then sets the panel explicitly so it ends in the requested state.
				foreach (Transform child in m_UnavailablePanel.transform.parent)
				{
					child.gameObject.SetActive(!show);
				}
				m_UnavailablePanel.SetActive(show);
			}
			else
			{
				// With no panel assigned, showing means hiding all of this object's children, and
				// hiding means reactivating them.
				foreach (Transform child in transform)
				{
					child.gameObject.SetActive(!show);
				}
			}
		}
	}
}
