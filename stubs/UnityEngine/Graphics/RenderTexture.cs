// Stand-in for the engine's RenderTexture and RenderTextureFormat (UnityEngine): a sized render target without content.
namespace UnityEngine
{
    /// <summary>Pixel layout of a render texture.</summary>
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Default = 7
    }

    /// <summary>
    /// A texture cameras render into. Nothing is drawn, so it has only a size and settings; its
    /// size can change only while it is not created.
    /// </summary>
    public class RenderTexture : Texture
    {
        private int m_Depth;
        private RenderTextureFormat m_Format;
        private bool m_Created;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            m_Depth = depth;
            m_Format = format == RenderTextureFormat.Default ? RenderTextureFormat.ARGB32 : format;
            name = string.Empty;
        }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        /// <summary>A new render texture with the same size and settings (not created yet).</summary>
        public RenderTexture(RenderTexture textureToCopy)
            : this(textureToCopy.m_Width, textureToCopy.m_Height, textureToCopy.m_Depth, textureToCopy.m_Format)
        {
            filterMode = textureToCopy.filterMode;
        }

        /// <summary>The render target that ReadPixels reads; null is the screen.</summary>
        public static RenderTexture active { get; set; }

        /// <summary>Width in pixels; changing it while the texture is created logs an error.</summary>
        public override int width
        {
            get => m_Width;
            set
            {
                if (CanResize())
                {
                    m_Width = value;
                }
            }
        }

        /// <summary>Height in pixels; changing it while the texture is created logs an error.</summary>
        public override int height
        {
            get => m_Height;
            set
            {
                if (CanResize())
                {
                    m_Height = value;
                }
            }
        }

        /// <summary>Bits of the depth buffer (0, 16, 24 or 32).</summary>
        public int depth
        {
            get => m_Depth;
            set => m_Depth = value;
        }

        public RenderTextureFormat format
        {
            get => m_Format;
            set => m_Format = value;
        }

        /// <summary>Allocates the texture on the graphics card (true once done).</summary>
        public bool Create()
        {
            m_Created = true;
            return true;
        }

        /// <summary>Frees the texture on the graphics card; it can be resized and created again.</summary>
        public void Release()
        {
            m_Created = false;
        }

        public bool IsCreated()
        {
            return m_Created;
        }

        // As in the engine, resizing a created texture logs an error and changes nothing.
        private bool CanResize()
        {
            if (m_Created)
            {
                Debug.LogError("Setting dimension of already created render texture is not supported!");
                return false;
            }
            return true;
        }
    }
}
