// Stand-in for the engine's Cursor class and CursorMode enum (UnityEngine): inert, nothing is shown.
namespace UnityEngine
{
    /// <summary>How a custom cursor is drawn.</summary>
    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1
    }

    /// <summary>The mouse cursor. Nothing is shown here, so setting its image does nothing.</summary>
    public static class Cursor
    {
        /// <summary>Sets the cursor image; null restores the system cursor (inert).</summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }
}
