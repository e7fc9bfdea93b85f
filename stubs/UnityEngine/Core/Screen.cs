// Stand-in for the engine's Screen class (UnityEngine): screen size set by the host.
namespace UnityEngine
{
    /// <summary>Size and density of the screen. The host sets the size with <see cref="EngineHost.SetScreenSize"/>.</summary>
    public static class Screen
    {
        internal const int DefaultWidth = 1920;
        internal const int DefaultHeight = 1080;

        private static int s_Width = DefaultWidth;
        private static int s_Height = DefaultHeight;

        /// <summary>Width of the screen in pixels.</summary>
        public static int width => s_Width;

        /// <summary>Height of the screen in pixels.</summary>
        public static int height => s_Height;

        /// <summary>Pixel density of the screen.</summary>
        public static float dpi => 96f;

        internal static void SetSize(int width, int height)
        {
            s_Width = width;
            s_Height = height;
        }
    }
}
