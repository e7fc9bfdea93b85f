// Stand-in for the engine's Toggle (UnityEngine.UI): on/off state with group rules; onValueChanged follows the engine's rules; the checkmark graphic is faded at once.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// An on/off switch. Setting isOn to a new value invokes onValueChanged; SetIsOnWithoutNotify
    /// never does. In a ToggleGroup, turning a toggle on turns the others off, and a group that
    /// does not allow switching off keeps its last toggle on.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        /// <summary>How the checkmark appears.</summary>
        public enum ToggleTransition
        {
            None = 0,
            Fade = 1
        }

        /// <summary>Event of a state change.</summary>
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        /// <summary>How the checkmark appears.</summary>
        public ToggleTransition toggleTransition = ToggleTransition.Fade;

        /// <summary>Checkmark shown when on (its renderer alpha is 1 when on, 0 when off).</summary>
        public Graphic graphic;

        [SerializeField]
        private ToggleGroup m_Group;

        /// <summary>Invoked with the new state.</summary>
        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private bool m_IsOn;

        /// <summary>The group the toggle belongs to, or null.</summary>
        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                SetToggleGroup(value, true);
                PlayEffect(true);
            }
        }

        /// <summary>The state; setting a new value invokes onValueChanged.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        /// <summary>Sets the state without invoking onValueChanged (group rules still apply).</summary>
        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
            if (setMemberValue)
            {
                m_Group = newGroup;
            }
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
            }
            // A toggle that joins a group while on turns the group's other toggles off.
            if (newGroup != null && isOn && IsActive())
            {
                newGroup.NotifyToggleOn(this);
            }
        }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                // Turning on switches the others off; turning off the last toggle of a group that
                // does not allow it is refused.
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            PlayEffect(toggleTransition == ToggleTransition.None);
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }

        private void PlayEffect(bool instant)
        {
            if (graphic == null)
            {
                return;
            }
            graphic.CrossFadeAlpha(m_IsOn ? 1f : 0f, instant ? 0f : 0.1f, true);
        }

        protected override void Start()
        {
            PlayEffect(true);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(m_Group, false);
            PlayEffect(true);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        private void InternalToggle()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }

        /// <summary>A left click flips the state when the toggle is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            InternalToggle();
        }

        /// <summary>Flips the state when the toggle is active and interactable.</summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }
    }
}
