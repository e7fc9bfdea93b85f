/*
 * Extends Unity's standalone input module with checks for whether input belongs to the game. The
 * game counts as focused when the pointer is on screen and over nothing or over a Focusable
 * object. Shortcuts are available when no UI Selectable is selected and no popup is open. Instance
 * finds or creates the module, and an EventSystem if needed, on first use; Start registers the
 * running module.
 */
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CYTATOR.Syverio
{
    /// <summary>
    /// Marker component: objects carrying it under the pointer still count as game area.
    /// </summary>
    public class Focusable : MonoBehaviour
    {
    }
    
    public class StandaloneInputModuleCustom : StandaloneInputModule
    {
        private static StandaloneInputModuleCustom m_instance;
        /// <summary>
        /// -1 is the id Unity's pointer input module uses for the left mouse button.
        /// </summary>
        private const  int                         POINTER_ID = -1;

        public bool IsGameFocused
        {
            get
            {
                if (MouseOutOfScreen()) {
                    return false;
                }

                var obj = GetLastPointerEventData(POINTER_ID)?.pointerEnter;
                // Returns true when nothing is hovered or the hovered object has a Focusable.
                return !obj || obj.TryGetComponent(out Focusable _);
            }
        }

        public bool AreShortcutsAvailable => !IsSelectableFocused && !IsPopupFocused;

        public bool IsSelectableFocused
        {
            get {
                var currentSelectedGameObject = EventSystem.current.currentSelectedGameObject;

                if (!currentSelectedGameObject) {
                    return false;
                }
                // The Selectable is converted to bool, so any selected object with a Selectable
                // blocks shortcuts.
                return currentSelectedGameObject.GetComponent<Selectable>();
            }
        }

        public bool IsPopupFocused => PopupManager.IsPopupOpened;
        
        public static StandaloneInputModuleCustom Instance
        {
            get {
                // Unity's null check also treats a destroyed instance as null, so a new one is
                // looked up.
                if(m_instance == null)
                {
                    // Assigns the search result and tests it in one step.
                    if (!(m_instance = FindObjectOfType<StandaloneInputModuleCustom>()))
                    {
                        var eventSystem = EventSystem.current;
                        if (eventSystem)
                        {
                            m_instance = eventSystem.gameObject.AddComponent<StandaloneInputModuleCustom>();
                        }
                        else
                        {
                            var obj = new GameObject("EventSystem");
                            obj.AddComponent<EventSystem>();
                            m_instance = obj.AddComponent<StandaloneInputModuleCustom>();
                            obj.transform.SetAsLastSibling();
                        }
                    }
                }
                return m_instance;
            }
        }

        protected override void Start() {
            base.Start();
            // The last module to run Start becomes the instance.
            m_instance = this;
        }

        public PointerEventData GetLastPointerEventDataPublic() {
            return GetLastPointerEventData(POINTER_ID);
        }

        private bool MouseOutOfScreen() {
            var pos = Input.mousePosition;
            // Edges are inclusive, so a position exactly at Screen.width still counts as on
            // screen.
            return pos.x < 0 || pos.x > Screen.width || pos.y < 0 || pos.y > Screen.height;
        }
    }
}
