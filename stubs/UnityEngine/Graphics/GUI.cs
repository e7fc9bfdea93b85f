// Stand-in for the engine's immediate-mode GUI (UnityEngine: GUI, GUIStyle, GUIStyleState): drawing calls are inert; styles are data holders.
namespace UnityEngine
{
    /// <summary>Immediate-mode GUI drawn from OnGUI. Nothing is drawn here.</summary>
    public static class GUI
    {
        /// <summary>Draws a box with a title (inert).</summary>
        public static void Box(Rect position, string text)
        {
        }

        /// <summary>Draws a text label (inert).</summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    /// <summary>Look of a GUI element in one state.</summary>
    public class GUIStyleState
    {
        private Color m_TextColor = Color.black;

        public Color textColor
        {
            get => m_TextColor;
            set => m_TextColor = value;
        }
    }

    /// <summary>Look of an immediate-mode GUI element (data holder).</summary>
    public sealed class GUIStyle
    {
        private GUIStyleState m_Normal = new GUIStyleState();
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        /// <summary>Look when the element is neither hovered nor pressed.</summary>
        public GUIStyleState normal
        {
            get => m_Normal;
            set => m_Normal = value;
        }

        /// <summary>Where text is placed in the element's rectangle.</summary>
        public TextAnchor alignment
        {
            get => m_Alignment;
            set => m_Alignment = value;
        }
    }
}
