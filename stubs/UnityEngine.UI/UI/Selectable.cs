// Stand-in for the engine's Selectable (UnityEngine.UI): interactable state, selection and pointer state with colour-tint transitions applied at once.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the interactive UI components: tracks pointer and selection state and tints the
    /// target graphic for it. Interactable only when enabled and no CanvasGroup above forbids it.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        /// <summary>How the Selectable shows its state.</summary>
        public enum Transition
        {
            None = 0,
            ColorTint = 1,
            SpriteSwap = 2,
            Animation = 3
        }

        /// <summary>Visual states.</summary>
        protected enum SelectionState
        {
            Normal = 0,
            Highlighted = 1,
            Pressed = 2,
            Selected = 3,
            Disabled = 4
        }

        [SerializeField]
        private Navigation m_Navigation = Navigation.defaultNavigation;
        [SerializeField]
        private Transition m_Transition = Transition.ColorTint;
        [SerializeField]
        private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField]
        private bool m_Interactable = true;
        [SerializeField]
        private Graphic m_TargetGraphic;

        private bool m_IsPointerInside;
        private bool m_IsPointerDown;
        private bool m_HasSelection;

        /// <summary>Navigation settings.</summary>
        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        /// <summary>How state changes are shown.</summary>
        public Transition transition
        {
            get { return m_Transition; }
            set
            {
                if (m_Transition == value)
                {
                    return;
                }
                m_Transition = value;
                OnSetProperty();
            }
        }

        /// <summary>Tint colours of the states.</summary>
        public ColorBlock colors
        {
            get { return m_Colors; }
            set
            {
                // Unity re-applies the state only when the new ColorBlock differs from the old
                // one; this stub re-applies it on every assignment, equal or not.
                m_Colors = value;
                OnSetProperty();
            }
        }

        /// <summary>Graphic tinted by the colour transition.</summary>
        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set
            {
                if (m_TargetGraphic == value)
                {
                    return;
                }
                m_TargetGraphic = value;
                OnSetProperty();
            }
        }

        /// <summary>The target graphic as an Image.</summary>
        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { targetGraphic = value; }
        }

        /// <summary>
        /// Whether the Selectable accepts input. Turning it off deselects it when it is the
        /// current selection.
        /// </summary>
        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value)
                {
                    return;
                }
                m_Interactable = value;
                if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                }
                OnSetProperty();
            }
        }

        /// <summary>Interactable flag and every CanvasGroup above allowing interaction.</summary>
        public virtual bool IsInteractable()
        {
            // Unity caches the CanvasGroup result and re-applies the tint when a group changes.
            // This stub walks the parents again on each call and does not itself repaint the tint
            // when a group's interactable flag changes.
            return m_Interactable && GroupsAllowInteraction();
        }

        private bool GroupsAllowInteraction()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool ignoreParentGroups = false;
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                    {
                        return false;
                    }
                    ignoreParentGroups |= group.ignoreParentGroups;
                }
                if (ignoreParentGroups)
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>The state to show now.</summary>
        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable())
                {
                    return SelectionState.Disabled;
                }
                if (m_IsPointerDown)
                {
                    return SelectionState.Pressed;
                }
                if (m_HasSelection)
                {
                    return SelectionState.Selected;
                }
                if (m_IsPointerInside)
                {
                    return SelectionState.Highlighted;
                }
                return SelectionState.Normal;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (m_TargetGraphic == null)
            {
                m_TargetGraphic = GetComponent<Graphic>();
            }
        }

        protected override void OnEnable()
        {
            // Unlike Unity, which also adds the Selectable here to its static list of all
            // Selectables, this stub keeps no such list.
            base.OnEnable();
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
            {
                m_HasSelection = true;
            }
            m_IsPointerDown = false;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            InstantClearState();
            base.OnDisable();
        }

        /// <summary>Forgets pointer and selection state and shows the normal state at once.</summary>
        protected virtual void InstantClearState()
        {
            m_IsPointerInside = false;
            m_IsPointerDown = false;
            m_HasSelection = false;
            // This stub resets only the colour tint and does nothing for SpriteSwap or Animation;
            // Unity clears the swapped sprite or fires the normal trigger in those cases.
            if (m_Transition == Transition.ColorTint)
            {
                StartColorTween(Color.white, true);
            }
        }

        private void OnSetProperty()
        {
            DoStateTransition(currentSelectionState, false);
        }

        /// <summary>Shows a state: with a colour tint, the target graphic's renderer colour is set.</summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            Color tintColor;
            switch (state)
            {
                case SelectionState.Highlighted:
                    tintColor = m_Colors.highlightedColor;
                    break;
                case SelectionState.Pressed:
                    tintColor = m_Colors.pressedColor;
                    break;
                case SelectionState.Selected:
                    tintColor = m_Colors.selectedColor;
                    break;
                case SelectionState.Disabled:
                    tintColor = m_Colors.disabledColor;
                    break;
                default:
                    tintColor = m_Colors.normalColor;
                    break;
            }
            // SpriteSwap and Animation show nothing in this stub, whereas Unity swaps in the
            // sprite from the sprite state or fires the matching animation trigger.
            if (m_Transition == Transition.ColorTint)
            {
                StartColorTween(tintColor * m_Colors.colorMultiplier, instant);
            }
        }

        private void StartColorTween(Color targetColor, bool instant)
        {
            if (m_TargetGraphic == null)
            {
                return;
            }
            m_TargetGraphic.CrossFadeColor(targetColor, instant ? 0f : m_Colors.fadeDuration, true, true);
        }

        private void EvaluateAndTransitionToSelectionState()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            DoStateTransition(currentSelectionState, false);
        }

        /// <summary>Selects this object in the current EventSystem.</summary>
        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting)
            {
                return;
            }
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>Left button: selects the object (unless navigation is off) and shows the pressed state.</summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (IsInteractable() && navigation.mode != Navigation.Mode.None && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            }
            m_IsPointerDown = true;
            EvaluateAndTransitionToSelectionState();
        }

        /// <summary>Left button: leaves the pressed state.</summary>
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            m_IsPointerDown = false;
            EvaluateAndTransitionToSelectionState();
        }

        /// <summary>Shows the highlighted state.</summary>
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            m_IsPointerInside = true;
            EvaluateAndTransitionToSelectionState();
        }

        /// <summary>Leaves the highlighted state.</summary>
        public virtual void OnPointerExit(PointerEventData eventData)
        {
            m_IsPointerInside = false;
            EvaluateAndTransitionToSelectionState();
        }

        /// <summary>Shows the selected state.</summary>
        public virtual void OnSelect(BaseEventData eventData)
        {
            m_HasSelection = true;
            EvaluateAndTransitionToSelectionState();
        }

        /// <summary>Leaves the selected state.</summary>
        public virtual void OnDeselect(BaseEventData eventData)
        {
            m_HasSelection = false;
            EvaluateAndTransitionToSelectionState();
        }
    }
}
