/*
 * Keeps one process-wide custom mouse cursor that a caller claims by passing any object as a
 * token. While one token holds it, calls with a different token are ignored until the holder
 * resets it. Two arrow textures are loaded from Resources on first access and then cached.
 */
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    public static class CursorHandler
    {
        private static object m_Locker;
        private static Texture2D m_HorizontalArrowsCursor;
        private static Texture2D m_VerticalArrowsCursor;
        public static Texture2D HorizontalArrowsCursor { get { if (m_HorizontalArrowsCursor == null) { m_HorizontalArrowsCursor = Resources.Load<Texture2D>("Cursors/HorizontalArrows"); } return m_HorizontalArrowsCursor; } }
        public static Texture2D VerticalArrowsCursor { get { if (m_VerticalArrowsCursor == null) { m_VerticalArrowsCursor = Resources.Load<Texture2D>("Cursors/VerticalArrows"); } return m_VerticalArrowsCursor; } }

        public static void SetCursor(object locker, Texture2D texture)
        {
            SetCursor(locker, texture, new Vector2(0.5f, 0.5f), CursorMode.Auto);
        }
        /// <summary>
        /// The hotspot is given as a fraction of the texture size, so a 32x32 texture with (0.5,
        /// 0.5) gets pixel hotspot (16, 16). With a null texture the hotspot passes through
        /// unscaled.
        /// </summary>
        public static void SetCursor(object locker, Texture2D texture, Vector2 hotspot, CursorMode mode)
        {
            if (m_Locker != null && m_Locker != locker)
            {
                return;
            }
            if (texture != null)
            {
                hotspot = new Vector2(texture.width * hotspot.x, texture.height * hotspot.y);
            }
            m_Locker = locker;
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            Cursor.SetCursor(texture, hotspot, mode);
        }
        public static void ResetCursor(object locker)
        {
            if (m_Locker != locker)
            {
                return;
            }
            m_Locker = null;
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }
}
