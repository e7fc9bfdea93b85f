// Stand-in for the engine's legacy Dropdown (UnityEngine.UI): options and selected index with change-only events; the caption shows the selected option; the list itself is inert.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A list of options with one selected. Setting a new value (clamped to the options) invokes
    /// onValueChanged; SetValueWithoutNotify does not. The caption shows the selected option.
    /// Opening the list is inert.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Dropdown : Selectable, IPointerClickHandler
    {
        /// <summary>One option: a text and an optional image.</summary>
        [Serializable]
        public class OptionData
        {
            [SerializeField]
            private string m_Text;
            [SerializeField]
            private Sprite m_Image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }

            public OptionData(Sprite image)
            {
                this.image = image;
            }

            public OptionData(string text, Sprite image)
            {
                this.text = text;
                this.image = image;
            }

            /// <summary>Text of the option.</summary>
            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }

            /// <summary>Image of the option.</summary>
            public Sprite image
            {
                get { return m_Image; }
                set { m_Image = value; }
            }
        }

        /// <summary>Event of a selection change.</summary>
        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField]
        private RectTransform m_Template;
        [SerializeField]
        private Text m_CaptionText;
        [SerializeField]
        private Text m_ItemText;
        [SerializeField]
        private int m_Value;
        [SerializeField]
        private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField]
        private DropdownEvent m_OnValueChanged = new DropdownEvent();

        /// <summary>Template of the option list (inert).</summary>
        public RectTransform template
        {
            get { return m_Template; }
            set { m_Template = value; }
        }

        /// <summary>Text showing the selected option.</summary>
        public Text captionText
        {
            get { return m_CaptionText; }
            set
            {
                m_CaptionText = value;
                RefreshShownValue();
            }
        }

        /// <summary>Text of an item of the list (inert).</summary>
        public Text itemText
        {
            get { return m_ItemText; }
            set { m_ItemText = value; }
        }

        /// <summary>The options.</summary>
        public List<OptionData> options
        {
            get { return m_Options; }
            set
            {
                m_Options = value;
                RefreshShownValue();
            }
        }

        /// <summary>Invoked with the new index.</summary>
        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>Index of the selected option, clamped to the options.</summary>
        public int value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        /// <summary>Selects an option without invoking onValueChanged.</summary>
        public void SetValueWithoutNotify(int input)
        {
            Set(input, false);
        }

        private void Set(int value, bool sendCallback = true)
        {
            if (value == m_Value || options.Count == 0)
            {
                return;
            }
            m_Value = Mathf.Clamp(value, 0, options.Count - 1);
            RefreshShownValue();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }

        /// <summary>Shows the selected option's text in the caption.</summary>
        public void RefreshShownValue()
        {
            OptionData data = null;
            if (options.Count > 0)
            {
                data = options[Mathf.Clamp(m_Value, 0, options.Count - 1)];
            }

            if (m_CaptionText)
            {
                m_CaptionText.text = data != null && data.text != null ? data.text : string.Empty;
            }
        }

        /// <summary>Adds options and refreshes the caption.</summary>
        public void AddOptions(List<OptionData> options)
        {
            this.options.AddRange(options);
            RefreshShownValue();
        }

        /// <summary>Adds text options and refreshes the caption.</summary>
        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
            {
                this.options.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        /// <summary>Adds image options and refreshes the caption.</summary>
        public void AddOptions(List<Sprite> options)
        {
            foreach (Sprite option in options)
            {
                this.options.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        /// <summary>Removes every option, selects index 0 and refreshes the caption.</summary>
        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        /// <summary>Opens the option list (inert).</summary>
        public void Show()
        {
        }

        /// <summary>Closes the option list (inert).</summary>
        public void Hide()
        {
        }

        /// <summary>A click opens the list (inert).</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Show();
        }
    }
}
