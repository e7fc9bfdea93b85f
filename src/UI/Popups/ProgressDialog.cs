using System;
using UnityEngine.UI;
using I18n = CYTATOR.Syverio.I18n;

namespace CYTATOR.Syverio.UI.Popups
{
    /// <summary>
    /// Loading dialog implementing <see cref="IProgressHandler"/> (used by <see cref="ProgressHandler"/>), which 
    /// allows automatic progress.
    /// </summary>
    public class ProgressDialog : LoadingPopup
    {
        /// <summary>Progress text.</summary>
        public Text ProgressText;

        /// <summary>
        /// The progress source polled each frame; the dialog does not own or dispose it.
        /// </summary>
        private IProgressHandler progressHandler;

        /// <summary>
        /// Initialize this popup.
        /// </summary>
        /// <param name="progressHandler">Progress handler to use.</param>
        /// <param name="loadingMessage">Message to display while loading, defaults to <see cref="LoadingPopup.DEFAULT_LOADING_MESSAGE"/>,
        /// null to hide.</param>
        /// <param name="onClose">Callback invoked when the popup is closed.</param>
        public virtual void Initialize(IProgressHandler progressHandler, string loadingMessage = null, Action onClose = null)
        {
            // Any null message is replaced here, so only an empty or whitespace one hides the
            // text.
            base.Initialize(loadingMessage ?? DEFAULT_LOADING_MESSAGE, onClose);
            this.progressHandler = progressHandler;
        }

        protected virtual void Update()
        {
            // The value is read once so the text, the bar and the close test all use the same
            // sample.
            var progress = progressHandler.Progress;
            // N0 rounds to a whole percent, so 0.995 shows as "100 %" while the dialog stays open.
            ProgressText.text = string.Format("{0:N0} %", progress * 100f);
            LoadingBar.fillAmount = progress;

            // The dialog closes itself at 100%, even if the handler never disposes it.
            if (progress >= 1f)
            {
                Close();
            }
        }

        /// <summary>
        /// Interface required to be implemented by progress handler being passed to <see cref="ProgressDialog"/>.
        /// </summary>
        public interface IProgressHandler
        {
            /// <summary>
            /// Actual progress from 0 to 1.
            /// </summary>
            float Progress { get; }
        }
    }
}
