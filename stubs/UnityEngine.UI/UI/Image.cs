// Stand-in for the engine's Image graphic (UnityEngine.UI): sprite and fill settings are stored; drawing is inert.
namespace UnityEngine.UI
{
    /// <summary>Displays a sprite. Settings are stored; drawing is inert.</summary>
    public class Image : MaskableGraphic, ILayoutElement
    {
        /// <summary>How the sprite is drawn.</summary>
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private Type m_Type = Type.Simple;
        [SerializeField]
        private float m_FillAmount = 1f;
        [SerializeField]
        private bool m_FillClockwise = true;
        [SerializeField]
        private int m_FillOrigin;

        /// <summary>The sprite to display.</summary>
        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value)
                {
                    return;
                }
                m_Sprite = value;
                SetAllDirty();
            }
        }

        /// <summary>Simple, sliced, tiled or filled.</summary>
        public Type type
        {
            get { return m_Type; }
            set
            {
                if (m_Type == value)
                {
                    return;
                }
                m_Type = value;
                SetVerticesDirty();
            }
        }

        /// <summary>Filled part of a filled image, clamped to 0..1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (m_FillAmount == clamped)
                {
                    return;
                }
                m_FillAmount = clamped;
                SetVerticesDirty();
            }
        }

        /// <summary>Whether a radial fill goes clockwise.</summary>
        public bool fillClockwise
        {
            get { return m_FillClockwise; }
            set
            {
                if (m_FillClockwise == value)
                {
                    return;
                }
                m_FillClockwise = value;
                SetVerticesDirty();
            }
        }

        /// <summary>Where the fill starts (values of the engine's origin enums).</summary>
        public int fillOrigin
        {
            get { return m_FillOrigin; }
            set
            {
                if (m_FillOrigin == value)
                {
                    return;
                }
                m_FillOrigin = value;
                SetVerticesDirty();
            }
        }

        // Sprite pixels per UI unit, with the canvas reference of 100 pixels per unit.
        private float pixelsPerUnit
        {
            get { return m_Sprite == null ? 1f : m_Sprite.pixelsPerUnit / 100f; }
        }

        /// <summary>Resizes the RectTransform to the sprite's size in UI units.</summary>
        public override void SetNativeSize()
        {
            if (m_Sprite == null)
            {
                return;
            }
            float width = m_Sprite.rect.width / pixelsPerUnit;
            float height = m_Sprite.rect.height / pixelsPerUnit;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(width, height);
            SetAllDirty();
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

        public virtual float preferredWidth
        {
            get { return m_Sprite == null ? 0f : m_Sprite.rect.width / pixelsPerUnit; }
        }

        public virtual float flexibleWidth
        {
            get { return -1f; }
        }

        public virtual float minHeight
        {
            get { return 0f; }
        }

        public virtual float preferredHeight
        {
            get { return m_Sprite == null ? 0f : m_Sprite.rect.height / pixelsPerUnit; }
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
