using CYTATOR.Syverio.Common;
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI.Popups
{
    /// <summary>
    /// Popups manager, allows to open popups and set the global style of popups.
    /// </summary>
    public class PopupManager : MonoBehaviourSingleton<PopupManager>
    {
        #region Interactable popups prefabs
        /// <summary>
        /// The Header attribute attaches to the next serialized field and labels its group in the
        /// inspector.
        /// </summary>
        [Header("Popup prefabs")]

        /// <summary>Message box popup prefab.</summary>
        [SerializeField] private MessageBox m_MessageBoxPrefab = default;

        /// <summary>Complex Message box popup prefab.</summary>
        [SerializeField] private ComplexMessageBox m_ComplexMessageBoxPrefab = default;

        /// <summary>Input dialog popup prefab.</summary>
        [SerializeField] private InputDialog m_InputDialogPrefab = default;

        /// <summary>Color picker popup prefab.</summary>
        [SerializeField] private ColorPicker m_ColorPickerPrefab = default;

        /// <summary>Loading dialog prefab.</summary>
        [SerializeField] private LoadingDialog m_LoadingDialogPrefab = default;

        /// <summary>Progress dialog prefab.</summary>
        [SerializeField] private ProgressDialog m_ProgressDialogPrefab = default;

        /// <summary>Popup background prefab.</summary>
        [SerializeField] private Button m_BackgroundPrefab = default;

        /// <summary>Popup style with shadow prefab.</summary>
        [SerializeField] private GameObject m_PopupStyle = default;
        #endregion

        #region Popups icons colors
        [Header("Icons colors")]

        /// <summary>Color for the info icon.</summary>
        [SerializeField] private Color m_InformationIconColor = ColorExtension.ParseHexaColor(0xFFFFFFC8);

        /// <summary>Color for the question icon.</summary>
        [SerializeField] private Color m_QuestionIconColor = ColorExtension.ParseHexaColor(0x0BA0A8FF);

        /// <summary>Color for the warning icon.</summary>
        [SerializeField] private Color m_WarningIconColor = ColorExtension.ParseHexaColor(0xFFA346FF);

        /// <summary>Color for the error icon.</summary>
        [SerializeField] private Color m_ErrorIconColor = ColorExtension.ParseHexaColor(0xCF0023FF);
        #endregion

        #region Popups icons
        [Header("Popup icons")]

        /// <summary>Information icon.</summary>
        [SerializeField] private Sprite m_InformationIcon = default;

        /// <summary>Question icon.</summary>
        [SerializeField] private Sprite m_QuestionIcon = default;

        /// <summary>Warning icon.</summary>
        [SerializeField] private Sprite m_WarningIcon = default;

        /// <summary>Error icon.</summary>
        [SerializeField] private Sprite m_ErrorIcon = default;
        #endregion

        /// <summary>
        /// How many popups are opened.
        /// </summary>
        public static int OpenedPopupCount => Instance.transform.childCount;

        /// <summary>
        /// Is any popup currently opened.
        /// </summary>
        public static bool IsPopupOpened => OpenedPopupCount > 0;

        /// <summary>
        /// Missing references are only logged, not fatal; the matching Open method fails later when
        /// it instantiates a null prefab.
        /// </summary>
        protected override void Awake()
        {
            // Make sure all dependencies are set
            if (!m_MessageBoxPrefab) Debug.LogError($"{nameof(PopupManager)}: missing " +
                $"{nameof(m_MessageBoxPrefab)} reference.");
            if (!m_ComplexMessageBoxPrefab) Debug.LogError($"{nameof(PopupManager)}: missing " +
                $"{nameof(m_ComplexMessageBoxPrefab)} reference.");
            if (!m_InputDialogPrefab) Debug.LogError($"{nameof(PopupManager)}: missing " +
                $"{nameof(m_InputDialogPrefab)} reference.");
            if (!m_ColorPickerPrefab) Debug.LogError($"{nameof(PopupManager)}: missing " +
                $"{nameof(m_ColorPickerPrefab)} reference.");
            if (!m_LoadingDialogPrefab) Debug.LogError($"{nameof(PopupManager)}: missing " +
                $"{nameof(m_LoadingDialogPrefab)} reference.");
            if (!m_ProgressDialogPrefab) Debug.LogError($"{nameof(PopupManager)}: missing " +
                $"{nameof(m_ProgressDialogPrefab)} reference.");
            if (!m_BackgroundPrefab) Debug.LogError($"{nameof(PopupManager)}: missing " +
                $"{nameof(m_BackgroundPrefab)} reference.");
            if (!m_PopupStyle) Debug.LogError($"{nameof(PopupManager)}: missing " +
                $"{nameof(m_PopupStyle)} reference.");
            if (!m_InformationIcon) Debug.LogError($"{nameof(PopupManager)}: missing " +
                $"{nameof(m_InformationIcon)} reference.");
            if (!m_QuestionIcon) Debug.LogError($"{nameof(PopupManager)}: missing " +
                $"{nameof(m_QuestionIcon)} reference.");
            if (!m_WarningIcon) Debug.LogError($"{nameof(PopupManager)}: missing " +
                $"{nameof(m_WarningIcon)} reference.");
            if (!m_ErrorIcon) Debug.LogError($"{nameof(PopupManager)}: missing " +
                $"{nameof(m_ErrorIcon)} reference.");

            // The base Awake runs after the checks, so every missing reference is reported even if
            // the singleton setup stops.
            base.Awake();
        }

        /// <summary>
        /// Each popup becomes a three-level chain under the manager: background, then style, then
        /// popup. Each popup child of the manager is therefore one background, which is what
        /// OpenedPopupCount counts and what Root walks up to.
        /// </summary>
        private void OpenPopup(PopupWindow popup)
        {
            // Each popup gets its own background as a new last child, so later popups draw above
            // earlier ones.
            var background = Instantiate(m_BackgroundPrefab, transform, false);
            var style = Instantiate(m_PopupStyle, background.transform, false);
            // The background is wired before the popup is reparented, so the background behaviour
            // exists even before the popup sits in the style.
            popup.Initialize(background);
            
            // worldPositionStays is false, so the popup keeps its prefab layout relative to the
            // style and not its world position.
            popup.transform.SetParent(style.transform, false);
            // This moves the manager itself, not the popup, to the end of its own parent, so all
            // popups draw over its sibling UI.
            transform.SetAsLastSibling();
        }

        /// <summary>
        /// Close a popup.
        /// </summary>
        /// <param name="popup">Popup to close.</param>
        public static void ClosePopup(PopupWindow popup)
        {
            // Destroying the root also removes the background and style created in OpenPopup.
            // Destroy is deferred to the end of the frame.
            Destroy(popup.Root().gameObject);
        }

        /// <summary>
        /// Create and display a new message box.
        /// </summary>
        /// <param name="text">Text to display.</param>
        /// <param name="onClose">Callback invoked when the popup is closed.</param>
        /// <param name="type">Type of the message box, used to find a specific icon
        /// (information, question, warning or error).</param>
        /// <param name="validationButtonText">Text to use on the validation button, null to hide the button,
        /// by default will use <see cref="InteractablePopupWindow.DEFAULT_VALIDATION_TEXT"/>.</param>
        /// <param name="cancelButtonText">Text to use on the cancel button, null to hide the button, by
        /// default will use <see cref="InteractablePopupWindow.DEFAULT_CANCEL_TEXT"/>.</param>
        /// <returns>Created message box.</returns>
        public static MessageBox OpenMessageBox(string text,
            Action<MessageBox.MessageBoxArgs> onClose = null, PopupType type = PopupType.Information,
            string validationButtonText = null, string cancelButtonText = null)
        {
            // Initialize runs before OpenPopup, so the popup is configured while it still has no
            // parent.
            var popup = Instantiate(Instance.m_MessageBoxPrefab);
            // For an unknown type, Icon returns null and the message box hides its icon.
            popup.Initialize(text, onClose, Instance.Icon(type), Instance.Color(type),
                validationButtonText, cancelButtonText);
            Instance.OpenPopup(popup);

            return popup;
        }

        /// <summary>
        /// All three button labels are required here, unlike the other open methods.
        /// </summary>
        public static ComplexMessageBox OpenComplexMessageBox(string text, 
            string validationButtonText, string cancelButtonText, string thirdButtonText,
            Action<ComplexMessageBox.ComplexMessageBoxArgs> onClose = null, PopupType type = PopupType.Information)
        {
            var popup = Instantiate(Instance.m_ComplexMessageBoxPrefab);
            popup.Initialize(text, validationButtonText, cancelButtonText,
                thirdButtonText, onClose, Instance.Icon(type), Instance.Color(type));
            Instance.OpenPopup(popup);

            return popup;
        }

        /// <summary>
        /// Create and display a new input dialog.
        /// </summary>
        /// <param name="text">Text to display.</param>
        /// <param name="defaultInput">Default input text, null to hide the text input.</param>
        /// <param name="onClose">Callback invoked when the popup is closed.</param>
        /// <param name="validationButtonText">Text to use on the validation button, null to hide the button,
        /// by default will use <see cref="InteractablePopupWindow.DEFAULT_VALIDATION_TEXT"/>.</param>
        /// <param name="cancelButtonText">Text to use on the cancel button, null to hide the button, by
        /// default will use <see cref="InteractablePopupWindow.DEFAULT_CANCEL_TEXT"/>.</param>
        /// <param name="inputWidth">Width of the input field.</param>
        /// <param name="inputFieldCustomizationCallback">Further customization of the input field.</param>
        /// <returns>Created input dialog.</returns>
        public static InputDialog OpenInputDialog(string text, string defaultInput = null,
            Action<InputDialog.InputDialogArgs> onClose = null, string validationButtonText = null,
            string cancelButtonText = null, int inputWidth = InputDialog.DEFAULT_INPUT_WIDTH, 
            Action<InputField> inputFieldCustomizationCallback = null)
        {
            // Creating the popup needs the singleton Instance to exist; every static Open method
            // depends on it.
            var popup = Instantiate(Instance.m_InputDialogPrefab);
            popup.Initialize(text, defaultInput, onClose, validationButtonText, cancelButtonText,
                inputWidth, inputFieldCustomizationCallback);
            Instance.OpenPopup(popup);

            return popup;
        }

        /// <summary>
        /// Create and display a new color picker.
        /// </summary>
        /// <param name="onClose">Callback invoked when the popup is closed, true if the popup got validated, false if
        /// it was cancelled.</param>
        /// <param name="validationButtonText">Text to use on the validation button, null to hide the button,
        /// by default will use <see cref="InteractablePopupWindow.DEFAULT_VALIDATION_TEXT"/>.</param>
        /// <param name="cancelButtonText">Text to use on the cancel button, null to hide the button, by
        /// default will use <see cref="InteractablePopupWindow.DEFAULT_CANCEL_TEXT"/>.</param>
        /// <returns>Created color picker.</returns>
        public static ColorPicker OpenColorPicker(Action<ColorPicker.ColorPickerArgs> onClose = null,
            string validationButtonText = null, string cancelButtonText = null)
        {
            var popup = Instantiate(Instance.m_ColorPickerPrefab);
            popup.Initialize(onClose, validationButtonText, cancelButtonText);
            Instance.OpenPopup(popup);

            return popup;
        }

        /// <summary>
        /// Create and display a new custom popup user interface, extending <see cref="InteractablePopupWindow"/>.
        /// </summary>
        /// <param name="popupPrefab">Prefab of the popup to instantiate and initialize.</param>
        /// <param name="onClose">Callback invoked when the popup is closed.</param>
        /// <param name="validationButtonText">Text to use on the validation button, null to hide the button,
        /// by default will use <see cref="InteractablePopupWindow.DEFAULT_VALIDATION_TEXT"/>.</param>
        /// <param name="cancelButtonText">Text to use on the cancel button, null to hide the button,
        /// by default will use <see cref="InteractablePopupWindow.DEFAULT_CANCEL_TEXT"/>.</param>
        /// <typeparam name="T">Type of the popup object to instantiate.</typeparam>
        /// <returns>Instantiated popup.</returns>
        public static T OpenCustomInteractablePopup<T>(T popupPrefab, 
            Action<InteractablePopupWindow.InteractablePopupArgs> onClose = null,
            string validationButtonText = null, string cancelButtonText = null)
            where T : InteractablePopupWindow
        {
            // A null argument falls back to the label already on the prefab button, so a prefab
            // keeps its own text. A button without a Text then gets null, which hides the cancel
            // button.
            var popup = Instantiate(popupPrefab);
            // The null-conditional operators skip Unity's destroyed-object check, so a missing
            // button must be a real null for this to work.
            popup.Initialize(onClose,
                validationButtonText ?? popup.ValidationButton?.GetComponentInChildren<Text>()?.text,
                cancelButtonText ?? popup.CancelButton?.GetComponentInChildren<Text>()?.text);

            Instance.OpenPopup(popup);

            return popup;
        }

        /// <summary>
        /// Create and display a new loading dialog.
        /// </summary>
        /// <param name="loadingOperations">Loading operations to process while displaying the loading dialog, 
        /// null to skip processing operations (manual dialog closing only).</param>
        /// <param name="loadingMessage">Message to display while loading, defaults to <see cref="LoadingPopup.DEFAULT_LOADING_MESSAGE"/>, 
        /// null to hide.</param>
        /// <param name="onClose">Callback invoked when the popup is closed.</param>
        /// <returns>Created loading popup.</returns>
        public static LoadingDialog OpenLoadingDialog(ThreadStart loadingOperations = null,
            string loadingMessage = null, Action onClose = null)
        {
            // Both this method and LoadingDialog.Initialize replace a null message with the
            // default, so only an empty or whitespace message hides the text.
            var popup = Instantiate(Instance.m_LoadingDialogPrefab);
            popup.Initialize(loadingOperations, loadingMessage ?? LoadingPopup.DEFAULT_LOADING_MESSAGE, onClose);
            Instance.OpenPopup(popup);

            return popup;
        }

        /// <summary>
        /// Create and display a new progress dialog.
        /// </summary>
        /// <param name="progressHandler">Handler to follow progress from.</param>
        /// <param name="loadingMessage">Message to display while loading, defaults to <see cref="LoadingPopup.DEFAULT_LOADING_MESSAGE"/>,
        /// null to hide.</param>
        /// <param name="onClose">Callback invoked when the popup is closed.</param>
        /// <returns>Created progress dialog.</returns>
        public static ProgressDialog OpenProgressDialog(ProgressDialog.IProgressHandler progressHandler,
            string loadingMessage = null, Action onClose = null)
        {
            // The handler is polled every frame from Update and must not be null.
            var popup = Instantiate(Instance.m_ProgressDialogPrefab);
            popup.Initialize(progressHandler, loadingMessage ?? LoadingPopup.DEFAULT_LOADING_MESSAGE, onClose);
            Instance.OpenPopup(popup);

            return popup;
        }

        /// <summary>
        /// Create and display a new custom popup user interface, extending <see cref="NotInteractablePopupWindow"/>.
        /// </summary>
        /// <param name="popupPrefab">Prefab of the popup to instantiate and initialize.</param>
        /// <param name="onClose">Callback invoked when the popup is closed.</param>
        /// <typeparam name="T">Type of the popup object to instantiate.</typeparam>
        /// <returns>Instantiated popup.</returns>
        public static T OpenCustomNotInteractablePopup<T>(T popupPrefab, Action onClose = null)
            where T : NotInteractablePopupWindow
        {
            // Only the onClose overload of Initialize is called here; a custom popup needing more
            // setup must be configured by the caller after it returns.
            var popup = Instantiate(popupPrefab);
            popup.Initialize(onClose);
            Instance.OpenPopup(popup);

            return popup;
        }

        /// <summary>
        /// Get the icon sprite of a type of popup.
        /// </summary>
        /// <param name="type">Type of icon to get.</param>
        /// <returns>Icon sprite, null can be returned for unknown icons.</returns>
        private Sprite Icon(PopupType type)
        {
            // Question, Information, Warning and Error each map to their inspector sprite; any
            // other value gives no icon.
            switch (type)
            {
                case PopupType.Question: return m_QuestionIcon;
                case PopupType.Information: return m_InformationIcon;
                case PopupType.Warning: return m_WarningIcon;
                case PopupType.Error: return m_ErrorIcon;
                default: return null;
            }
        }

        /// <summary>
        /// Get the color of a type of popup.
        /// </summary>
        /// <param name="type">Type of icon to get.</param>
        /// <returns>Color, white is returned for unknown icons.</returns>
        private Color Color(PopupType type)
        {
            // This must stay aligned with Icon: an unmatched type gets white, a colour that is
            // unused when there is no icon.
            switch (type)
            {
                case PopupType.Question: return m_QuestionIconColor;
                case PopupType.Information: return m_InformationIconColor;
                case PopupType.Warning: return m_WarningIconColor;
                case PopupType.Error: return m_ErrorIconColor;
                default: return UnityEngine.Color.white;
            }
        }
    }
}
