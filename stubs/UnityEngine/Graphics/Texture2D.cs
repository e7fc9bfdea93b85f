// Stand-in for the engine's Texture2D (UnityEngine): a readable 8-bit pixel buffer; PNG encoding by StbImageWriteSharp, PNG and JPEG decoding by StbImageSharp.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// A 2D texture whose pixels live in memory, 8 bits per channel. Pixel (0, 0) is the bottom-left
    /// corner and rows go upwards, as in the engine. <see cref="EncodeToPNG"/> writes a real PNG and
    /// <see cref="LoadImage(byte[])"/> decodes PNG and JPEG files. Nothing is ever drawn, so
    /// <see cref="ReadPixels(Rect, int, int, bool)"/> copies black.
    /// </summary>
    public class Texture2D : Texture
    {
        private static Texture2D s_WhiteTexture;

        private Color32[] m_Pixels;
        private TextureFormat m_Format;
        private bool m_IsReadable = true;

        /// <summary>An RGBA32 texture with mipmaps.</summary>
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException($"Texture2D: invalid size {width}x{height}.");
            }
            m_Width = width;
            m_Height = height;
            m_Format = textureFormat;
            m_Pixels = new Color32[width * height];
            if (textureFormat == TextureFormat.RGB24)
            {
                Fill(new Color32(0, 0, 0, 255));
            }
            name = string.Empty;
        }

        /// <summary>A shared 4x4 white texture.</summary>
        public static Texture2D whiteTexture
        {
            get
            {
                if (s_WhiteTexture == null)
                {
                    s_WhiteTexture = new Texture2D(4, 4, TextureFormat.RGBA32, false);
                    s_WhiteTexture.Fill(new Color32(255, 255, 255, 255));
                    s_WhiteTexture.name = "UnityWhite";
                }
                return s_WhiteTexture;
            }
        }

        public TextureFormat format => m_Format;

        /// <summary>False once Apply was called with makeNoLongerReadable.</summary>
        public bool isReadable => m_IsReadable;

        public Color GetPixel(int x, int y)
        {
            CheckReadable();
            // Out-of-range coordinates repeat the texture (the default wrap mode).
            x = ((x % m_Width) + m_Width) % m_Width;
            y = ((y % m_Height) + m_Height) % m_Height;
            return m_Pixels[y * m_Width + x];
        }

        /// <summary>Sets one pixel; coordinates outside the texture are ignored.</summary>
        public void SetPixel(int x, int y, Color color)
        {
            CheckReadable();
            if (x >= 0 && x < m_Width && y >= 0 && y < m_Height)
            {
                m_Pixels[y * m_Width + x] = Store(color);
            }
        }

        /// <summary>All pixels, row by row from the bottom.</summary>
        public Color[] GetPixels()
        {
            CheckReadable();
            Color[] colors = new Color[m_Pixels.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = m_Pixels[i];
            }
            return colors;
        }

        public void SetPixels(Color[] colors)
        {
            CheckReadable();
            CheckLength(colors.Length);
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                m_Pixels[i] = Store(colors[i]);
            }
        }

        /// <summary>All pixels, row by row from the bottom.</summary>
        public Color32[] GetPixels32()
        {
            CheckReadable();
            return (Color32[])m_Pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            CheckReadable();
            CheckLength(colors.Length);
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                m_Pixels[i] = Store(colors[i]);
            }
        }

        /// <summary>Uploads the pixels to the graphics card (nothing to do here).</summary>
        public void Apply()
        {
            Apply(true, false);
        }

        /// <summary>Uploads the pixels; with makeNoLongerReadable the pixels can no longer be read or written.</summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
            CheckReadable();
            if (makeNoLongerReadable)
            {
                m_IsReadable = false;
            }
        }

        /// <summary>
        /// Copies a rectangle of the active render target (or the screen) to (destX, destY). Nothing
        /// is ever drawn here, so the copied pixels are opaque black.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            CheckReadable();
            int width = (int)source.width;
            int height = (int)source.height;
            Color32 black = new Color32(0, 0, 0, 255);
            for (int y = Math.Max(0, destY); y < Math.Min(m_Height, destY + height); y++)
            {
                for (int x = Math.Max(0, destX); x < Math.Min(m_Width, destX + width); x++)
                {
                    m_Pixels[y * m_Width + x] = black;
                }
            }
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            ReadPixels(source, destX, destY, true);
        }

        /// <summary>
        /// Replaces size, format and pixels with a PNG image (format ARGB32) or a JPEG image (format
        /// RGB24). False, leaving the texture as it was, for other data.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            // As in the engine, only PNG and JPEG files are read.
            TextureFormat format;
            if (data.AsSpan().StartsWith(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }))
            {
                format = TextureFormat.ARGB32;
            }
            else if (data.AsSpan().StartsWith(new byte[] { 0xFF, 0xD8 }))
            {
                format = TextureFormat.RGB24;
            }
            else
            {
                return false;
            }

            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }

            // The image's rows go from the top down.
            Color32[] pixels = new Color32[image.Width * image.Height];
            for (int y = 0; y < image.Height; y++)
            {
                int offset = (image.Height - 1 - y) * image.Width * 4;
                for (int x = 0; x < image.Width; x++, offset += 4)
                {
                    pixels[y * image.Width + x] = new Color32(image.Data[offset], image.Data[offset + 1], image.Data[offset + 2], image.Data[offset + 3]);
                }
            }

            m_Width = image.Width;
            m_Height = image.Height;
            m_Format = format;
            m_Pixels = pixels;
            m_IsReadable = !markNonReadable;
            return true;
        }

        /// <summary>A PNG file of the pixels: 8-bit RGBA (8-bit RGB for RGB24 textures).</summary>
        public byte[] EncodeToPNG()
        {
            bool alpha = m_Format != TextureFormat.RGB24;
            byte[] data = new byte[m_Width * m_Height * (alpha ? 4 : 3)];
            int offset = 0;
            // PNG rows go from the top down.
            for (int y = m_Height - 1; y >= 0; y--)
            {
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 pixel = m_Pixels[y * m_Width + x];
                    data[offset++] = pixel.r;
                    data[offset++] = pixel.g;
                    data[offset++] = pixel.b;
                    if (alpha)
                    {
                        data[offset++] = pixel.a;
                    }
                }
            }

            using (MemoryStream png = new MemoryStream())
            {
                StbImageWriteSharp.ColorComponents components = alpha ? StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha : StbImageWriteSharp.ColorComponents.RedGreenBlue;
                new ImageWriter().WritePng(data, m_Width, m_Height, components, png);
                return png.ToArray();
            }
        }

        private Color32 Store(Color32 color)
        {
            if (m_Format == TextureFormat.RGB24)
            {
                color.a = 255;
            }
            return color;
        }

        private void Fill(Color32 color)
        {
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                m_Pixels[i] = color;
            }
        }

        private void CheckReadable()
        {
            if (!m_IsReadable)
            {
                throw new InvalidOperationException($"Texture '{name}' is not readable, the texture memory can not be accessed from scripts.");
            }
        }

        private void CheckLength(int length)
        {
            if (length != m_Pixels.Length)
            {
                throw new ArgumentException("Texture2D: the array size does not match the texture size.");
            }
        }
    }
}
