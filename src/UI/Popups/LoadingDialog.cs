using System;
using System.Threading;
using UnityEngine;
using I18n = CYTATOR.Syverio.I18n;

namespace CYTATOR.Syverio.UI.Popups
{
    /// <summary>
    /// Loading dialog which can automatically handle a loading thread being processed while showed.
    /// </summary>
    public class LoadingDialog : LoadingPopup
    {
        /// <summary>
        /// The background worker that runs the loading operations; it stays null when the dialog is
        /// closed only by hand.
        /// </summary>
        private Thread loadingThread;

        /// <summary>
        /// True while the filled arc grows, false while it shrinks.
        /// </summary>
        private bool growing = true;
        /// <summary>
        /// The two speeds are fractions of a full turn per second.
        /// </summary>
        private const float SLOW_SPEED = 0.4f;
        private const float FAST_SPEED = 1f;

        /// <summary>
        /// Initialize this popup.
        /// </summary>
        /// <param name="loadingOperations">Loading operations to process while displaying this dialog,
        /// null to skip processing operations (manual dialog closing only).</param>
        /// <param name="loadingMessage">Message to display while loadin, defaults to <see cref="LoadingPopup.DEFAULT_LOADING_MESSAGE"/>,
        /// null to hide.</param>
        /// <param name="onClose">Callback invoked when the popup is closed.</param>
        public virtual void Initialize(ThreadStart loadingOperations = null, string loadingMessage = null, Action onClose = null)
        {
            // A null message is replaced by the default here, so this path never hides the text.
            base.Initialize(loadingMessage ?? DEFAULT_LOADING_MESSAGE, onClose);

            if (loadingOperations != null)
            {
                // As a background thread it will not keep the process alive if the application
                // quits before the work ends.
                loadingThread = new Thread(loadingOperations) { IsBackground = true };
                loadingThread.Start();
            }
        }

        protected virtual void Update()
        {
            // At 60 fps, slow is 0.4/60 ≈ 0.0067 and fast is 1/60 ≈ 0.0167, so the fill changes by
            // 0.6 per second, a little under two seconds from empty to full.
            var slow = SLOW_SPEED * Time.deltaTime;
            var fast = FAST_SPEED * Time.deltaTime;
            if (growing)
            {
                // While growing, the bar turns slowly and the fill grows. While shrinking, the bar
                // turns fast and the fill shrinks. Together this gives a spinner that chases its
                // own tail.
                LoadingBar.transform.Rotate(Vector3.back, slow * 360f);
                LoadingBar.fillAmount += fast - slow;
            }
            else
            {
                LoadingBar.transform.Rotate(Vector3.back, fast * 360f);
                LoadingBar.fillAmount += slow - fast;
            }

            // fillAmount is clamped to 0..1, so the exact comparisons hold once a step overshoots
            // either end.
            if (LoadingBar.fillAmount == 0f || LoadingBar.fillAmount == 1f)
            {
                growing = !growing;
            }

            // The dialog closes itself on the first frame after the worker ends, whether the
            // worker succeeded or not.
            if (loadingThread != null && !loadingThread.IsAlive)
            {
                try
                {
                    // An exception thrown by the close callbacks lands here. The popup is then
                    // removed directly and the error is shown in a message box.
                    Close();
                }
                catch (Exception ex)
                {
                    PopupManager.ClosePopup(this);
                    PopupManager.OpenMessageBox(I18n.Tr(
                        "A loading error occurred: {0}{1}", Environment.NewLine, ex.Message), null, PopupType.Error);

                    if (Application.isEditor)
                    {
                        // Rethrowing in the editor surfaces the error in the console with its
                        // original stack; builds only log it.
                        throw;
                    }
                    else Debug.LogError($"{nameof(LoadingDialog)}: loading dialog error, " +
                        $"{ex.Message}{Environment.NewLine}{ex.StackTrace}");
                }
            }
        }
    }
}
