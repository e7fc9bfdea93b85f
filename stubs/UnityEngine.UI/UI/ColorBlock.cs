// Stand-in for the engine's ColorBlock and Navigation structs (UnityEngine.UI).
using System;

namespace UnityEngine.UI
{
    /// <summary>Tint colours of a Selectable for each of its states.</summary>
    [Serializable]
    public struct ColorBlock
    {
        /// <summary>
        /// Unlike Unity's ColorBlock, this stub defines no == or != operators, so two blocks can
        /// only be compared through Equals.
        /// </summary>
        [SerializeField]
        private Color m_NormalColor;
        [SerializeField]
        private Color m_HighlightedColor;
        [SerializeField]
        private Color m_PressedColor;
        [SerializeField]
        private Color m_SelectedColor;
        [SerializeField]
        private Color m_DisabledColor;
        [SerializeField]
        private float m_ColorMultiplier;
        [SerializeField]
        private float m_FadeDuration;

        public Color normalColor
        {
            get { return m_NormalColor; }
            set { m_NormalColor = value; }
        }

        public Color highlightedColor
        {
            get { return m_HighlightedColor; }
            set { m_HighlightedColor = value; }
        }

        public Color pressedColor
        {
            get { return m_PressedColor; }
            set { m_PressedColor = value; }
        }

        public Color selectedColor
        {
            get { return m_SelectedColor; }
            set { m_SelectedColor = value; }
        }

        public Color disabledColor
        {
            get { return m_DisabledColor; }
            set { m_DisabledColor = value; }
        }

        /// <summary>Multiplier applied to the state colour.</summary>
        public float colorMultiplier
        {
            get { return m_ColorMultiplier; }
            set { m_ColorMultiplier = value; }
        }

        /// <summary>Duration of the fade between states.</summary>
        public float fadeDuration
        {
            get { return m_FadeDuration; }
            set { m_FadeDuration = value; }
        }

        /// <summary>The engine's default colours.</summary>
        public static ColorBlock defaultColorBlock
        {
            get
            {
                var block = new ColorBlock();
                block.m_NormalColor = new Color(1f, 1f, 1f, 1f);
                block.m_HighlightedColor = new Color(245f / 255f, 245f / 255f, 245f / 255f, 1f);
                block.m_PressedColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1f);
                block.m_SelectedColor = new Color(245f / 255f, 245f / 255f, 245f / 255f, 1f);
                block.m_DisabledColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f);
                block.m_ColorMultiplier = 1f;
                block.m_FadeDuration = 0.1f;
                return block;
            }
        }
    }

    /// <summary>Keyboard/controller navigation settings of a Selectable.</summary>
    [Serializable]
    public struct Navigation
    {
        /// <summary>Navigation modes.</summary>
        [Flags]
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        /// <summary>
        /// This stub keeps only the mode. Unity's Navigation also holds the explicit neighbours
        /// selectOnUp, selectOnDown, selectOnLeft and selectOnRight that Explicit mode follows, so
        /// Explicit has no targets here.
        /// </summary>
        [SerializeField]
        private Mode m_Mode;

        /// <summary>How navigation finds the next Selectable.</summary>
        public Mode mode
        {
            get { return m_Mode; }
            set { m_Mode = value; }
        }

        /// <summary>Automatic navigation.</summary>
        public static Navigation defaultNavigation
        {
            get
            {
                var navigation = new Navigation();
                navigation.m_Mode = Mode.Automatic;
                return navigation;
            }
        }
    }
}
