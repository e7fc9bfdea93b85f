using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// Base GUI component for the stamp gui prefab.
    /// </summary>
    public abstract class AbstractStampGUI : MonoBehaviour
    {
        #region Gui components references
        [SerializeField]
        private Text m_ValueText;

        [SerializeField]
        private Image m_StampImage;
        #endregion

        /// <summary>
        /// Get/Set the sprite for a solver stamp.
        /// </summary>
        public Sprite Stamp
        {
            // Reads and writes pass straight to the referenced Image and Text; both must be
            // assigned in the prefab or every accessor throws.
            get
            {
                return m_StampImage.sprite;
            }
            set
            {
                m_StampImage.sprite = value;
            }
        }

        /// <summary>
        /// Get/Set the value of the text field.
        /// </summary>
        public string Value
        {
            get
            {
                return m_ValueText.text;
            }
            set
            {
                m_ValueText.text = value;
            }
        }

        /// <summary>
        /// Get/Set the color of the image.
        /// </summary>
        public Color Color
        {
            get
            {
                return m_StampImage.color;
            }
            set
            {
                m_StampImage.color = value;
            }
        }
    }
}
