/*
 * Describes a context menu as a list of labelled items, each with an event that receives a target
 * object. Open hands the menu to the shared ContextMenuGUI, which builds one button per item. Open
 * then records the target that those buttons pass to their actions.
 */
namespace CYTATOR.Syverio.UI
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;

    public class ContextMenu : MonoBehaviour
    {
        [Serializable]
        public class ContextMenuEvent : UnityEvent<UnityEngine.Object> { }

        [Serializable]
        public struct ContextMenuItem
        {
            public string Label;
            public ContextMenuEvent Action;

            public ContextMenuItem(string label, ContextMenuEvent action)
            {
                Label = label;
                Action = action;
            }
        }

        public UnityEngine.Object Target { get; private set; }

        /// <summary>
        /// Starts with one placeholder entry that has no action. Call Clear before AddMenuItem to
        /// build a menu from scratch.
        /// </summary>
        public List<ContextMenuItem> Items = new List<ContextMenuItem> { new ContextMenuItem("ContextMenuItem", null) };

        public void AddMenuItem(string label, UnityAction<UnityEngine.Object> action)
        {
            var menuEvent = new ContextMenuEvent();
            menuEvent.AddListener(action);
            Items.Add(new ContextMenuItem(label, menuEvent));
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void Open(UnityEngine.Object target)
        {
            ContextMenuGUI.OpenContextMenu(this);
            // Set after the GUI is built, which is fine because buttons read Target only when
            // clicked.
            Target = target;
        }
    }
}
