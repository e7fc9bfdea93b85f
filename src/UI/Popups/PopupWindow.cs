using System;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI.Popups
{
    /// <summary>
    /// Base MonoBehaviour for any type of popup, all popups must extend that class to allow
    /// management from <see cref="PopupManager"/>.
    /// </summary>
    public abstract class PopupWindow : MonoBehaviour
    {
        /// <summary>
        /// Callback invoked when the popup is closed.
        /// </summary>
        public event Action<PopupArgs> OnClose;

        /// <summary>
        /// Setup the background of the popup.
        /// </summary>
        /// <param name="background">Background user interface button.</param>
        public abstract void Initialize(Button background);

        /// <summary>
        /// Close this popup.
        /// </summary>
        protected virtual void Close(PopupArgs closingArgs)
        {
            // Listeners run before the popup is destroyed, so they can still read its fields. If a
            // listener throws, the popup is not destroyed.
            OnClose?.Invoke(closingArgs);
            // Destruction goes through the manager so the background and style wrappers are
            // removed with the popup.
            PopupManager.ClosePopup(this);
        }

        /// <summary>
        /// Get the root of the popup (The one holding the popup manager as a parent).
        /// </summary>
        /// <returns>Popup root object.</returns>
        internal Transform Root()
        {
            // This walks up to the ancestor directly under the PopupManager, which is the
            // background object created when the popup was opened.
            var tf = transform;
            // A popup that is not under a PopupManager reaches a transform with no parent, and
            // reading tf.parent then throws.
            while (tf != null && !tf.parent.GetComponent<PopupManager>())
            {
                tf = tf.parent;
            }
            return tf;
        }

        /// <summary>
        /// Bring the popup to the front (to make sure it is visible).
        /// </summary>
        public void Front()
        {
            // Moving the root reorders the popup among its sibling popups; the popup itself stays
            // inside its style.
            Root().SetAsLastSibling();
        }

        /// <summary>
        /// Put the popup to the back (render only if it is alone).
        /// </summary>
        public void Back()
        {
            // The first sibling is drawn first, so the other popups cover this one.
            Root().SetAsFirstSibling();
        }

        /// <summary>
        /// Base class to implement for all popup arguments.
        /// </summary>
        public abstract class PopupArgs
        {
        }
    }
}
