/*
 * Singleton that draws whichever ContextMenu is open, held in one static property. Opening a menu
 * closes the previous one and instantiates a button per item under this object. It then sizes this
 * object to fit the buttons, places it beside the mouse while keeping it inside the screen, and
 * shows the parent. A click on the parent, and disabling this component, both close the menu.
 * Closing destroys the buttons and hides the parent.
 */
namespace CYTATOR.Syverio.UI
{
    using System;
    using CYTATOR.Syverio.Common;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(VerticalLayoutGroup))]
    public class ContextMenuGUI : MonoBehaviourSingleton<ContextMenuGUI>
    {
        public static ContextMenu CurrentContextMenu { get; private set; }
        /// <summary>
        /// Does nothing when no menu is open. Otherwise it deactivates the parent and destroys
        /// every item button.
        /// </summary>
        public static void CloseCurrentContextMenu()
        {
            if (CurrentContextMenu != null)
            {
                CurrentContextMenu = null;
                Instance.transform.parent.gameObject.SetActive(false);
                Instance.transform.DestroyChildren();
            }
        }

        public Button ContextMenuItemPrefab;
        public Vector3 ContextMenuOffset;

        protected override void Awake()
        {
            base.Awake();

            // Only the object that is Instance wires up and hides the parent.
            if (this != Instance)
                return;

            if (ContextMenuItemPrefab == null)
                Debug.LogError("ContextMenuGUI: missing ContextMenuItemPrefab reference.");

            // Add EventTrigger PointerClick to close context menu on click
            var triggerEvent = new EventTrigger.TriggerEvent();
            triggerEvent.AddListener((eventData) => CloseCurrentContextMenu());
            transform.parent.GetAddComponent<EventTrigger>().triggers.Add(new EventTrigger.Entry() { eventID = EventTriggerType.PointerClick, callback = triggerEvent });

            // The parent stays inactive until a menu is opened.
            transform.parent.gameObject.SetActive(false);
        }

        void OnDisable()
        {
            CloseCurrentContextMenu();
        }

        public static void OpenContextMenu(ContextMenu contextMenu)
        {
            // Closing first removes the previous menu's buttons, so items never pile up across
            // openings.
            CloseCurrentContextMenu();
            CurrentContextMenu = contextMenu;
            Instance.OpenContextMenu();
        }

        void OpenContextMenu()
        {
            foreach (var item in CurrentContextMenu.Items)
            {
                var button = Instantiate(ContextMenuItemPrefab, transform);
                button.onClick.AddListener(() =>
                {
                    // Target is read at click time, after Open has set it. The menu closes only
                    // after the action has run.
                    item.Action.Invoke(CurrentContextMenu.Target);
                    CloseCurrentContextMenu();
                });
                button.GetComponentInChildren<Text>(true).text = I18n.Tr(item.Label);
            }

            var rectTransform = (RectTransform)transform;

            var layoutGroup = GetComponent<VerticalLayoutGroup>();
            // Height is vertical padding, plus spacing between items, plus item height times
            // count. For example, padding 5 and 5, spacing 2 and 3 items of 30 give 10 + 4 + 90 =
            // 104.
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x,
                                layoutGroup.padding.top + layoutGroup.padding.bottom
                              + (CurrentContextMenu.Items.Count > 0 ? (CurrentContextMenu.Items.Count - 1) * layoutGroup.spacing : 0f)
                              + CurrentContextMenu.Items.Count * ((RectTransform)ContextMenuItemPrefab.transform).sizeDelta.y);

            Vector2 position = Vector2.zero;
            Vector2 mousePosition = Input.mousePosition;
            // Size and offset are multiplied by lossyScale so they are in the same pixel units as
            // the mouse position and the screen size.
            Vector2 sizeDeltaScaled = Vector2.Scale(rectTransform.sizeDelta, transform.lossyScale);
            Vector2 offsetScaled = Vector3.Scale(ContextMenuOffset, transform.lossyScale);

            // If the menu would pass the right edge, x is moved back by the offset and the width
            // instead. For example, screen 1920, mouse 1800, offset 10 and width 200 give 2010 >
            // 1920, so x = 1800 - 10 - 200 = 1590.
            if (mousePosition.x + offsetScaled.x + sizeDeltaScaled.x > Screen.width)
                position.x = mousePosition.x - offsetScaled.x - sizeDeltaScaled.x;
            else if (mousePosition.x + offsetScaled.x < 0)
                position.x = mousePosition.x - offsetScaled.x;
            else
                position.x = mousePosition.x + offsetScaled.x;

            // The vertical axis follows the same rule against Screen.height.
            if (mousePosition.y + offsetScaled.y + sizeDeltaScaled.y > Screen.height)
                position.y = mousePosition.y - offsetScaled.y - sizeDeltaScaled.y;
            else if (mousePosition.y + offsetScaled.y < 0)
                position.y = mousePosition.y - offsetScaled.y;
            else
                position.y = mousePosition.y + offsetScaled.y;

            transform.position = position;
            // Made the last sibling so the parent draws above its siblings.
            transform.parent.SetAsLastSibling();
            transform.parent.gameObject.SetActive(true);
        }
    }
}
