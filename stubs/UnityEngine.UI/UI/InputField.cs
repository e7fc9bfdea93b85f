// Stand-in for the engine's legacy InputField (UnityEngine.UI): text with the engine's content-type validation, change-only events, focus and end-edit; no keyboard typing.
using System;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// An editable text. Setting text validates it for the content type, truncates it to the
    /// character limit and invokes onValueChanged when it changed; SetTextWithoutNotify does not
    /// notify. Deactivating a focused field invokes onEndEdit. Keyboard typing is not simulated.
    /// </summary>
    public class InputField : Selectable
    {
        /// <summary>Kinds of content (engine names, used in stored data).</summary>
        public enum ContentType
        {
            Standard = 0,
            Autocorrected = 1,
            IntegerNumber = 2,
            DecimalNumber = 3,
            Alphanumeric = 4,
            Name = 5,
            EmailAddress = 6,
            Password = 7,
            Pin = 8,
            Custom = 9
        }

        /// <summary>Single or multiple lines.</summary>
        public enum LineType
        {
            SingleLine = 0,
            MultiLineSubmit = 1,
            MultiLineNewline = 2
        }

        // Character rules implied by the content type.
        private enum CharacterValidation
        {
            None = 0,
            Integer = 1,
            Decimal = 2,
            Alphanumeric = 3,
            Name = 4,
            EmailAddress = 5
        }

        /// <summary>Event of a text change.</summary>
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        /// <summary>Event of the end of an edit.</summary>
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private const string kEmailSpecialCharacters = "!#$%&'*+-/=?^_`{|}~";

        [SerializeField]
        protected Text m_TextComponent;
        [SerializeField]
        protected Graphic m_Placeholder;
        [SerializeField]
        private ContentType m_ContentType = ContentType.Standard;
        [SerializeField]
        private LineType m_LineType = LineType.SingleLine;
        [SerializeField]
        private CharacterValidation m_CharacterValidation = CharacterValidation.None;
        [SerializeField]
        private int m_CharacterLimit;
        [SerializeField]
        private bool m_ReadOnly;
        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField]
        protected string m_Text = string.Empty;

        private bool m_AllowInput;

        /// <summary>The Text that shows the content.</summary>
        public Text textComponent
        {
            get { return m_TextComponent; }
            set
            {
                m_TextComponent = value;
                UpdateLabel();
            }
        }

        /// <summary>Graphic shown while the text is empty.</summary>
        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set
            {
                m_Placeholder = value;
                UpdateLabel();
            }
        }

        /// <summary>Kind of content; sets the line type and character validation as the engine does.</summary>
        public ContentType contentType
        {
            get { return m_ContentType; }
            set
            {
                if (m_ContentType == value)
                {
                    return;
                }
                m_ContentType = value;
                EnforceContentType();
            }
        }

        /// <summary>Single or multiple lines.</summary>
        public LineType lineType
        {
            get { return m_LineType; }
            set
            {
                if (m_LineType == value)
                {
                    return;
                }
                m_LineType = value;
                // A multi-line type is not one of the single-line content types.
                if (m_LineType != LineType.SingleLine && m_ContentType != ContentType.Standard && m_ContentType != ContentType.Autocorrected)
                {
                    m_ContentType = ContentType.Custom;
                }
            }
        }

        /// <summary>Maximum number of characters; 0 means no limit.</summary>
        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                int limit = Math.Max(0, value);
                if (m_CharacterLimit == limit)
                {
                    return;
                }
                m_CharacterLimit = limit;
                UpdateLabel();
            }
        }

        /// <summary>Whether the user may not edit the text.</summary>
        public bool readOnly
        {
            get { return m_ReadOnly; }
            set { m_ReadOnly = value; }
        }

        /// <summary>Invoked with the text when an edit ends.</summary>
        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        /// <summary>Invoked with the new text.</summary>
        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>Whether the field has keyboard focus.</summary>
        public bool isFocused
        {
            get { return m_AllowInput; }
        }

        /// <summary>The text; a new value is validated, truncated and notified.</summary>
        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        /// <summary>Sets the text (validated and truncated) without invoking onValueChanged.</summary>
        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        private void SetText(string value, bool sendCallback)
        {
            if (this.text == value)
            {
                return;
            }
            if (value == null)
            {
                value = string.Empty;
            }
            value = value.Replace("\0", string.Empty);
            if (m_LineType == LineType.SingleLine)
            {
                value = value.Replace("\n", string.Empty).Replace("\t", string.Empty);
            }

            if (m_CharacterValidation != CharacterValidation.None)
            {
                var builder = new StringBuilder();
                int charactersToCheck = m_CharacterLimit > 0 ? Math.Min(m_CharacterLimit, value.Length) : value.Length;
                for (int i = 0; i < charactersToCheck; ++i)
                {
                    char c = Validate(builder.ToString(), builder.Length, value[i]);
                    if (c != 0)
                    {
                        builder.Append(c);
                    }
                }
                m_Text = builder.ToString();
            }
            else
            {
                m_Text = m_CharacterLimit > 0 && value.Length > m_CharacterLimit ? value.Substring(0, m_CharacterLimit) : value;
            }

            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_Text);
            }
            UpdateLabel();
        }

        private void EnforceContentType()
        {
            switch (m_ContentType)
            {
                case ContentType.Standard:
                case ContentType.Autocorrected:
                case ContentType.Password:
                    m_CharacterValidation = CharacterValidation.None;
                    break;
                case ContentType.IntegerNumber:
                case ContentType.Pin:
                    m_LineType = LineType.SingleLine;
                    m_CharacterValidation = CharacterValidation.Integer;
                    break;
                case ContentType.DecimalNumber:
                    m_LineType = LineType.SingleLine;
                    m_CharacterValidation = CharacterValidation.Decimal;
                    break;
                case ContentType.Alphanumeric:
                    m_LineType = LineType.SingleLine;
                    m_CharacterValidation = CharacterValidation.Alphanumeric;
                    break;
                case ContentType.Name:
                    m_LineType = LineType.SingleLine;
                    m_CharacterValidation = CharacterValidation.Name;
                    break;
                case ContentType.EmailAddress:
                    m_LineType = LineType.SingleLine;
                    m_CharacterValidation = CharacterValidation.EmailAddress;
                    break;
            }
            if (m_ContentType == ContentType.Password)
            {
                m_LineType = LineType.SingleLine;
            }
        }

        // The character to insert at pos in text, or 0 to reject it (engine rules).
        private char Validate(string text, int pos, char ch)
        {
            switch (m_CharacterValidation)
            {
                case CharacterValidation.Integer:
                case CharacterValidation.Decimal:
                {
                    bool cursorBeforeDash = pos == 0 && text.Length > 0 && text[0] == '-';
                    if (!cursorBeforeDash)
                    {
                        if (ch >= '0' && ch <= '9')
                        {
                            return ch;
                        }
                        if (ch == '-' && pos == 0)
                        {
                            return ch;
                        }
                        if ((ch == '.' || ch == ',') && m_CharacterValidation == CharacterValidation.Decimal && text.IndexOfAny(new[] { '.', ',' }) == -1)
                        {
                            return ch;
                        }
                    }
                    return (char)0;
                }
                case CharacterValidation.Alphanumeric:
                    if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9'))
                    {
                        return ch;
                    }
                    return (char)0;
                case CharacterValidation.Name:
                    return ValidateName(text, pos, ch);
                case CharacterValidation.EmailAddress:
                    return ValidateEmail(text, pos, ch);
                default:
                    return ch;
            }
        }

        // Letters only, each word capitalised, single spaces and apostrophes between letters.
        private static char ValidateName(string text, int pos, char ch)
        {
            char prevChar = pos > 0 ? text[pos - 1] : ' ';
            char nextChar = pos < text.Length ? text[pos] : '\n';
            if (char.IsLetter(ch))
            {
                if (char.IsLower(ch) && prevChar == ' ')
                {
                    return char.ToUpper(ch);
                }
                if (char.IsUpper(ch) && prevChar != ' ' && prevChar != '\'')
                {
                    return char.ToLower(ch);
                }
                return ch;
            }
            if (ch == '\'')
            {
                if (prevChar != ' ' && prevChar != '\'' && nextChar != '\'' && !text.Contains("'"))
                {
                    return ch;
                }
            }
            else if (ch == ' ')
            {
                if (prevChar != ' ' && prevChar != '\'' && nextChar != ' ' && nextChar != '\'')
                {
                    return ch;
                }
            }
            return (char)0;
        }

        // Letters, digits, the special characters of addresses, one '@' and no double dots.
        private static char ValidateEmail(string text, int pos, char ch)
        {
            if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9'))
            {
                return ch;
            }
            if (ch == '@' && text.IndexOf('@') == -1)
            {
                return ch;
            }
            if (kEmailSpecialCharacters.IndexOf(ch) != -1)
            {
                return ch;
            }
            if (ch == '.')
            {
                char lastChar = text.Length > 0 ? text[Mathf.Clamp(pos, 0, text.Length - 1)] : ' ';
                char nextChar = text.Length > 0 ? text[Mathf.Clamp(pos + 1, 0, text.Length - 1)] : '\n';
                if (lastChar != '.' && nextChar != '.')
                {
                    return ch;
                }
            }
            return (char)0;
        }

        // Shows the text (masked for passwords) and the placeholder when it is empty.
        private void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                bool masked = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin;
                m_TextComponent.text = masked ? new string('*', m_Text.Length) : m_Text;
            }
            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Text == null)
            {
                m_Text = string.Empty;
            }
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        /// <summary>Gives the field keyboard focus when it is active and interactable.</summary>
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            m_AllowInput = true;
        }

        /// <summary>Removes the focus; a focused, interactable field invokes onEndEdit with its text.</summary>
        public void DeactivateInputField()
        {
            if (!m_AllowInput)
            {
                return;
            }
            m_AllowInput = false;
            UpdateLabel();
            if (IsInteractable())
            {
                m_OnEndEdit.Invoke(m_Text);
            }
        }

        /// <summary>Selecting the field focuses it.</summary>
        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        /// <summary>Deselecting the field ends the edit.</summary>
        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }
    }
}
