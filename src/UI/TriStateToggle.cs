/*
 * A Selectable control that sums up a set of subscribed Toggles as fully checked, fully unchecked
 * or partially checked, and shows a matching check graphic. Each sub-toggle change calls
 * RefreshGraphic, which recomputes Status and raises OnValueChanged only when the status changes.
 * Batch operations set m_Refreshing so the per-toggle refreshes are skipped, then refresh once at
 * the end. A left click turns all sub-toggles on when none are on and off otherwise, then raises
 * OnClicked with the new status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    public class TriStateToggle : Selectable, IPointerClickHandler
    {
        public class TriStateToggleEvent : UnityEvent<ToggleStatus> {}

        public enum ToggleStatus
        {
            FullyChecked,
            FullyUnchecked,
            PartiallyChecked
        }

        public TriStateToggleEvent OnValueChanged = new TriStateToggleEvent();
        public TriStateToggleEvent OnClicked = new TriStateToggleEvent();
        public bool NotifySubToggles = true;

        [SerializeField] private Graphic m_PartialCheckGraphic;
        [SerializeField] private Graphic m_FullCheckGraphic;

        /// <summary>
        /// This is a set, so subscribing the same toggle twice adds no second listener.
        /// </summary>
        private readonly HashSet<Toggle> m_SubToggles = new HashSet<Toggle>();
        /// <summary>
        /// While this is true, RefreshGraphic returns at once. OnEnable clears it, so a batch that
        /// was interrupted cannot leave refreshing blocked.
        /// </summary>
        private bool m_Refreshing;

        public ToggleStatus Status { get; private set; } = ToggleStatus.FullyUnchecked;
        public bool IsEmpty { get { return m_SubToggles.Count == 0; } }
        public int SubTogglesCount { get { return m_SubToggles.Count; } }
        public int CheckedCount { get { return m_SubToggles.Count(subToggle => subToggle.isOn); } }
        public bool FullyChecked { get { return Status == ToggleStatus.FullyChecked; } }
        public bool FullyUnchecked { get { return Status == ToggleStatus.FullyUnchecked; } }
        public bool PartiallyChecked { get { return Status == ToggleStatus.PartiallyChecked; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_Refreshing = false;
            foreach (var toggle in m_SubToggles)
            {
                toggle.onValueChanged.AddListener(RefreshGraphic);
            }
            RefreshGraphic();
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            foreach (var toggle in m_SubToggles)
            {
                toggle.onValueChanged.RemoveListener(RefreshGraphic);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsInteractable())
            {
                return;
            }
            // Only the fully unchecked state turns everything on; a partial state turns everything
            // off, so 1 of 3 checked becomes 0 of 3.
            SetAllSubTogglesOn(Status == ToggleStatus.FullyUnchecked, NotifySubToggles);
            OnClicked.Invoke(Status);
        }

        public void SetAllSubTogglesOn(bool isOn, bool notifySubToggles = true)
        {
            m_Refreshing = true;
            // With notification, each toggle raises its own onValueChanged, and the call back into
            // this class is blocked by m_Refreshing. Without it, SetIsOnWithoutNotify raises
            // nothing. Either way the status is recomputed once afterwards.
            if (notifySubToggles)
            {
                foreach (var toggle in m_SubToggles)
                {
                    toggle.isOn = isOn;
                }
            }
            else
            {
                foreach (var toggle in m_SubToggles)
                {
                    toggle.SetIsOnWithoutNotify(isOn);
                }
            }
            m_Refreshing = false;
            RefreshGraphic();
        }

        public void UpdateStatus()
        {
            ToggleStatus status;
            // No toggle on, which includes an empty set, means fully unchecked, and no toggle off
            // means fully checked. For example, 2 of 3 on is partially checked.
            if (!m_SubToggles.Any(subToggle => subToggle.isOn))
            {
                status = ToggleStatus.FullyUnchecked;
            }
            else if (!m_SubToggles.Any(subToggle => !subToggle.isOn))
            {
                status = ToggleStatus.FullyChecked;
            }
            else
            {
                status = ToggleStatus.PartiallyChecked;
            }
            if (status != Status)
            {
                Status = status;
                OnValueChanged.Invoke(status);
            }
        }
        public void RefreshGraphic()
        {
            if (m_Refreshing)
            {
                return;
            }
            UpdateStatus();
            // Both graphics must be assigned. At most one of them is shown, and neither is shown
            // when fully unchecked.
            m_PartialCheckGraphic.gameObject.SetActive(Status == ToggleStatus.PartiallyChecked);
            m_FullCheckGraphic.gameObject.SetActive(Status == ToggleStatus.FullyChecked);
        }
        /// <summary>
        /// Matches the bool signature of Toggle.onValueChanged, so the same method can be added and
        /// removed as a listener.
        /// </summary>
        private void RefreshGraphic(bool isOn)
        {
            RefreshGraphic();
        }

        public void SubscribeToggle(Toggle toggle)
        {
            if (!m_SubToggles.Add(toggle))
            {
                return;
            }
            toggle.onValueChanged.AddListener(RefreshGraphic);
            RefreshGraphic();
        }
        /// <summary>
        /// Each single subscribe would refresh on its own; the flag defers this to one refresh
        /// after all toggles are added.
        /// </summary>
        public void SubscribeToggles(IEnumerable<Toggle> toggles)
        {
            m_Refreshing = true;
            foreach (var toggle in toggles)
            {
                SubscribeToggle(toggle);
            }
            m_Refreshing = false;
            RefreshGraphic();
        }

        public void UnsubscribeToggle(Toggle toggle)
        {
            if (!m_SubToggles.Remove(toggle))
            {
                return;
            }
            toggle.onValueChanged.RemoveListener(RefreshGraphic);
            RefreshGraphic();
        }
        public void UnsubscribeToggles(IEnumerable<Toggle> toggles)
        {
            m_Refreshing = true;
            foreach (var toggle in toggles)
            {
                UnsubscribeToggle(toggle);
            }
            m_Refreshing = false;
            RefreshGraphic();
        }
    }
}
