// Stand-in for the engine's legacy Text graphic (UnityEngine.UI): text settings are stored; preferred sizes are plain estimates.
namespace UnityEngine.UI
{
    /// <summary>
    /// Displays a string. Settings are stored; nothing is drawn. Preferred sizes are estimates:
    /// half the font size per character of the longest line, and font size times line spacing per
    /// line.
    /// </summary>
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField]
        protected string m_Text = string.Empty;
        [SerializeField]
        private Font m_Font;
        [SerializeField]
        private int m_FontSize = 14;
        [SerializeField]
        private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField]
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField]
        private float m_LineSpacing = 1f;

        /// <summary>The displayed string; null is stored as an empty string.</summary>
        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text))
                    {
                        return;
                    }
                    m_Text = string.Empty;
                    SetVerticesDirty();
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        /// <summary>The font used.</summary>
        public Font font
        {
            get { return m_Font; }
            set
            {
                if (m_Font == value)
                {
                    return;
                }
                m_Font = value;
                SetAllDirty();
            }
        }

        /// <summary>Font size in points (14 by default).</summary>
        public int fontSize
        {
            get { return m_FontSize; }
            set
            {
                if (m_FontSize == value)
                {
                    return;
                }
                m_FontSize = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        /// <summary>Normal, bold, italic or both.</summary>
        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set
            {
                if (m_FontStyle == value)
                {
                    return;
                }
                m_FontStyle = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        /// <summary>Anchor of the text in its rectangle.</summary>
        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set
            {
                if (m_Alignment == value)
                {
                    return;
                }
                m_Alignment = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        /// <summary>Line spacing multiplier (1 by default).</summary>
        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set
            {
                if (m_LineSpacing == value)
                {
                    return;
                }
                m_LineSpacing = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }

        public virtual float minWidth
        {
            get { return 0f; }
        }

        /// <summary>Estimate: characters of the longest line times half the font size.</summary>
        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in m_Text.Split('\n'))
                {
                    longest = Mathf.Max(longest, line.Length);
                }
                return longest * m_FontSize * 0.5f;
            }
        }

        public virtual float flexibleWidth
        {
            get { return -1f; }
        }

        public virtual float minHeight
        {
            get { return 0f; }
        }

        /// <summary>Estimate: number of lines times the font size and line spacing.</summary>
        public virtual float preferredHeight
        {
            get
            {
                if (m_Text.Length == 0)
                {
                    return 0f;
                }
                return m_Text.Split('\n').Length * m_FontSize * m_LineSpacing;
            }
        }

        public virtual float flexibleHeight
        {
            get { return -1f; }
        }

        public virtual int layoutPriority
        {
            get { return 0; }
        }
    }
}
