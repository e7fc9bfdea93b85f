// Stand-in for the engine's ScrollRect (UnityEngine.UI): holds the content and viewport; scrolling is inert, so onValueChanged only fires when invoked.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A scrollable view over a content RectTransform. Scrolling is inert: the content only moves
    /// when scripts move it, and onValueChanged is not raised by the stand-in.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        /// <summary>Event of a scroll position change (normalized position).</summary>
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;
        [SerializeField]
        private RectTransform m_Viewport;
        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        /// <summary>The scrolled content, parent of the listed items.</summary>
        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        /// <summary>The visible area of the content.</summary>
        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        /// <summary>Invoked with the normalized position when the content scrolls.</summary>
        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }
    }
}
