// Stand-in for the engine's Button (UnityEngine.UI): onClick is invoked by a left click or a submit while active and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>A clickable button.</summary>
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        /// <summary>Event of a click.</summary>
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        /// <summary>Invoked when the button is clicked.</summary>
        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        private void Press()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            m_OnClick.Invoke();
        }

        /// <summary>A left click invokes onClick when the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            Press();
        }

        /// <summary>Invokes onClick when the button is active and interactable.</summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }
}
