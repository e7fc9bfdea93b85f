// Stand-in for the engine's Texture base class and its FilterMode / TextureFormat enums (UnityEngine).
namespace UnityEngine
{
    /// <summary>How a texture is sampled between texels.</summary>
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    /// <summary>Pixel layout of a Texture2D.</summary>
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    /// <summary>Base of every texture: a size and sampling settings.</summary>
    public abstract class Texture : Object
    {
        private protected int m_Width;
        private protected int m_Height;
        private FilterMode m_FilterMode = FilterMode.Bilinear;

        /// <summary>Width in pixels; only render textures can be resized this way.</summary>
        public virtual int width
        {
            get => m_Width;
            set => throw new System.NotSupportedException("The width of this texture can't be set.");
        }

        /// <summary>Height in pixels; only render textures can be resized this way.</summary>
        public virtual int height
        {
            get => m_Height;
            set => throw new System.NotSupportedException("The height of this texture can't be set.");
        }

        public FilterMode filterMode
        {
            get => m_FilterMode;
            set => m_FilterMode = value;
        }
    }
}
