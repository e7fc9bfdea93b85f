// Stand-in for the engine's Sprite asset (UnityEngine): a rectangle of a texture with a pivot.
namespace UnityEngine
{
    /// <summary>A rectangle of a texture, with a pivot and a pixels-per-unit scale.</summary>
    public sealed class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;
        private Vector2 m_Pivot;
        private float m_PixelsPerUnit;

        private Sprite()
        {
        }

        /// <summary>The texture the sprite is cut from.</summary>
        public Texture2D texture => m_Texture;

        /// <summary>The sprite's rectangle on the texture, in pixels.</summary>
        public Rect rect => m_Rect;

        /// <summary>The pivot in pixels from the rectangle's bottom-left corner.</summary>
        public Vector2 pivot => m_Pivot;

        public float pixelsPerUnit => m_PixelsPerUnit;

        /// <summary>
        /// A sprite of the texture's rectangle; the pivot is given relative to the rectangle
        /// ((0.5, 0.5) is the centre).
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null)
            {
                Debug.LogError("Sprite.Create: the texture is null.");
                return null;
            }
            if (rect.xMin < 0f || rect.yMin < 0f || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Sprite.Create: the rectangle is outside the texture.");
                return null;
            }
            return new Sprite
            {
                m_Texture = texture,
                m_Rect = rect,
                m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                m_PixelsPerUnit = pixelsPerUnit,
                name = string.Empty,
            };
        }
    }
}
