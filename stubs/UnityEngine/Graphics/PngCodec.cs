// Helper of the Texture2D stand-in (UnityEngine): PNG encoding and decoding (zlib through System.IO.Compression), and the size of a JPEG image.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Reads and writes PNG images as rows of Color32, bottom row first (the texture layout).
    /// Decoding covers every standard PNG: all colour types and bit depths, palettes, tRNS and
    /// Adam7 interlacing; 16-bit samples keep their high byte.
    /// </summary>
    internal static class PngCodec
    {
        private static readonly byte[] s_Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static readonly uint[] s_CrcTable = CreateCrcTable();

        // Adam7 passes: x start, y start, x step, y step.
        private static readonly int[][] s_Adam7 =
        {
            new[] { 0, 0, 8, 8 },
            new[] { 4, 0, 8, 8 },
            new[] { 0, 4, 4, 8 },
            new[] { 2, 0, 4, 4 },
            new[] { 0, 2, 2, 4 },
            new[] { 1, 0, 2, 2 },
            new[] { 0, 1, 1, 2 },
        };

        public static bool IsPng(byte[] data)
        {
            if (data.Length < s_Signature.Length)
            {
                return false;
            }
            for (int i = 0; i < s_Signature.Length; i++)
            {
                if (data[i] != s_Signature[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Encodes 8-bit RGBA (or RGB) pixels, bottom row first, as a PNG file.</summary>
        public static byte[] Encode(Color32[] pixels, int width, int height, bool alpha)
        {
            int channels = alpha ? 4 : 3;
            int rowLength = width * channels + 1;
            byte[] raw = new byte[rowLength * height];
            for (int row = 0; row < height; row++)
            {
                // PNG rows go from the top down; each starts with filter type 0 (none).
                int y = height - 1 - row;
                int offset = row * rowLength;
                raw[offset++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color32 pixel = pixels[y * width + x];
                    raw[offset++] = pixel.r;
                    raw[offset++] = pixel.g;
                    raw[offset++] = pixel.b;
                    if (alpha)
                    {
                        raw[offset++] = pixel.a;
                    }
                }
            }

            byte[] compressed;
            using (MemoryStream zlib = new MemoryStream())
            {
                using (ZLibStream stream = new ZLibStream(zlib, CompressionLevel.Optimal, true))
                {
                    stream.Write(raw, 0, raw.Length);
                }
                compressed = zlib.ToArray();
            }

            using (MemoryStream png = new MemoryStream())
            {
                png.Write(s_Signature, 0, s_Signature.Length);
                byte[] header = new byte[13];
                WriteUInt32(header, 0, (uint)width);
                WriteUInt32(header, 4, (uint)height);
                header[8] = 8;
                header[9] = (byte)(alpha ? 6 : 2);
                header[10] = 0;
                header[11] = 0;
                header[12] = 0;
                WriteChunk(png, "IHDR", header);
                WriteChunk(png, "IDAT", compressed);
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        /// <summary>Decodes a PNG file to 8-bit RGBA pixels, bottom row first.</summary>
        public static Color32[] Decode(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            int bitDepth = 0;
            int colorType = 0;
            int interlace = 0;
            byte[] palette = null;
            byte[] transparency = null;
            bool headerRead = false;
            MemoryStream idat = new MemoryStream();

            int position = s_Signature.Length;
            while (position + 8 <= data.Length)
            {
                int length = (int)ReadUInt32(data, position);
                string type = System.Text.Encoding.ASCII.GetString(data, position + 4, 4);
                int start = position + 8;
                if (length < 0 || start + length > data.Length)
                {
                    throw new InvalidDataException("PNG: truncated chunk.");
                }
                switch (type)
                {
                    case "IHDR":
                        width = (int)ReadUInt32(data, start);
                        height = (int)ReadUInt32(data, start + 4);
                        bitDepth = data[start + 8];
                        colorType = data[start + 9];
                        interlace = data[start + 12];
                        headerRead = true;
                        break;
                    case "PLTE":
                        palette = new byte[length];
                        Array.Copy(data, start, palette, 0, length);
                        break;
                    case "tRNS":
                        transparency = new byte[length];
                        Array.Copy(data, start, transparency, 0, length);
                        break;
                    case "IDAT":
                        idat.Write(data, start, length);
                        break;
                }
                position = start + length + 4;
                if (type == "IEND")
                {
                    break;
                }
            }

            if (!headerRead || width <= 0 || height <= 0)
            {
                throw new InvalidDataException("PNG: missing header.");
            }
            int channels = colorType switch
            {
                0 => 1,
                2 => 3,
                3 => 1,
                4 => 2,
                6 => 4,
                _ => throw new InvalidDataException("PNG: unknown colour type."),
            };
            if (colorType == 3 && palette == null)
            {
                throw new InvalidDataException("PNG: missing palette.");
            }

            byte[] raw;
            idat.Position = 0;
            using (ZLibStream stream = new ZLibStream(idat, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                stream.CopyTo(output);
                raw = output.ToArray();
            }

            int bitsPerPixel = channels * bitDepth;
            int filterStride = Math.Max(1, bitsPerPixel / 8);
            Color32[] pixels = new Color32[width * height];
            Pixel decoder = new Pixel(bitDepth, colorType, palette, transparency);
            int offset = 0;

            int[][] passes = interlace == 1 ? s_Adam7 : new[] { new[] { 0, 0, 1, 1 } };
            foreach (int[] pass in passes)
            {
                int passWidth = (width - pass[0] + pass[2] - 1) / pass[2];
                int passHeight = (height - pass[1] + pass[3] - 1) / pass[3];
                if (passWidth <= 0 || passHeight <= 0)
                {
                    continue;
                }
                int rowBytes = (passWidth * bitsPerPixel + 7) / 8;
                byte[] previous = new byte[rowBytes];
                byte[] current = new byte[rowBytes];
                for (int row = 0; row < passHeight; row++)
                {
                    if (offset + 1 + rowBytes > raw.Length)
                    {
                        throw new InvalidDataException("PNG: truncated image data.");
                    }
                    int filter = raw[offset];
                    Array.Copy(raw, offset + 1, current, 0, rowBytes);
                    offset += 1 + rowBytes;
                    Unfilter(filter, current, previous, filterStride);

                    int pngY = pass[1] + row * pass[3];
                    int y = height - 1 - pngY;
                    for (int column = 0; column < passWidth; column++)
                    {
                        int x = pass[0] + column * pass[2];
                        pixels[y * width + x] = decoder.Read(current, column);
                    }

                    byte[] swap = previous;
                    previous = current;
                    current = swap;
                }
            }
            return pixels;
        }

        /// <summary>Reads the size of a JPEG image from its start-of-frame marker.</summary>
        public static bool TryReadJpegSize(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
            {
                return false;
            }
            int position = 2;
            while (position + 4 <= data.Length)
            {
                if (data[position] != 0xFF)
                {
                    return false;
                }
                int marker = data[position + 1];
                if (marker == 0xFF)
                {
                    position++;
                    continue;
                }
                if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
                {
                    position += 2;
                    continue;
                }
                int length = (data[position + 2] << 8) | data[position + 3];
                bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (startOfFrame)
                {
                    if (position + 9 > data.Length)
                    {
                        return false;
                    }
                    height = (data[position + 5] << 8) | data[position + 6];
                    width = (data[position + 7] << 8) | data[position + 8];
                    return width > 0 && height > 0;
                }
                if (marker == 0xD9 || marker == 0xDA)
                {
                    return false;
                }
                position += 2 + length;
            }
            return false;
        }

        private static void Unfilter(int filter, byte[] row, byte[] previous, int stride)
        {
            switch (filter)
            {
                case 0:
                    break;
                case 1:
                    for (int i = stride; i < row.Length; i++)
                    {
                        row[i] = (byte)(row[i] + row[i - stride]);
                    }
                    break;
                case 2:
                    for (int i = 0; i < row.Length; i++)
                    {
                        row[i] = (byte)(row[i] + previous[i]);
                    }
                    break;
                case 3:
                    for (int i = 0; i < row.Length; i++)
                    {
                        int left = i >= stride ? row[i - stride] : 0;
                        row[i] = (byte)(row[i] + ((left + previous[i]) >> 1));
                    }
                    break;
                case 4:
                    for (int i = 0; i < row.Length; i++)
                    {
                        int left = i >= stride ? row[i - stride] : 0;
                        int upLeft = i >= stride ? previous[i - stride] : 0;
                        row[i] = (byte)(row[i] + Paeth(left, previous[i], upLeft));
                    }
                    break;
                default:
                    throw new InvalidDataException("PNG: unknown filter type.");
            }
        }

        private static int Paeth(int a, int b, int c)
        {
            int p = a + b - c;
            int pa = Math.Abs(p - a);
            int pb = Math.Abs(p - b);
            int pc = Math.Abs(p - c);
            if (pa <= pb && pa <= pc)
            {
                return a;
            }
            return pb <= pc ? b : c;
        }

        private static void WriteChunk(Stream stream, string type, byte[] content)
        {
            byte[] buffer = new byte[12 + content.Length];
            WriteUInt32(buffer, 0, (uint)content.Length);
            for (int i = 0; i < 4; i++)
            {
                buffer[4 + i] = (byte)type[i];
            }
            Array.Copy(content, 0, buffer, 8, content.Length);
            // The CRC covers the type and the content.
            WriteUInt32(buffer, 8 + content.Length, Crc32(buffer, 4, 4 + content.Length));
            stream.Write(buffer, 0, buffer.Length);
        }

        private static uint Crc32(byte[] buffer, int offset, int count)
        {
            uint crc = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++)
            {
                crc = s_CrcTable[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }

        private static uint[] CreateCrcTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        private static void WriteUInt32(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint ReadUInt32(byte[] buffer, int offset)
        {
            return ((uint)buffer[offset] << 24) | ((uint)buffer[offset + 1] << 16) | ((uint)buffer[offset + 2] << 8) | buffer[offset + 3];
        }

        /// <summary>Turns the samples of one pixel of an unfiltered row into a Color32.</summary>
        private sealed class Pixel
        {
            private readonly int m_BitDepth;
            private readonly int m_ColorType;
            private readonly int m_Channels;
            private readonly byte[] m_Palette;
            private readonly byte[] m_Transparency;

            public Pixel(int bitDepth, int colorType, byte[] palette, byte[] transparency)
            {
                m_BitDepth = bitDepth;
                m_ColorType = colorType;
                m_Channels = colorType switch
                {
                    2 => 3,
                    4 => 2,
                    6 => 4,
                    _ => 1,
                };
                m_Palette = palette;
                m_Transparency = transparency;
            }

            public Color32 Read(byte[] row, int column)
            {
                int first = column * m_Channels;
                switch (m_ColorType)
                {
                    case 0:
                    {
                        int gray = Sample(row, first);
                        byte value = Scale(gray);
                        byte alpha = m_Transparency != null && m_Transparency.Length >= 2 && gray == ((m_Transparency[0] << 8) | m_Transparency[1]) ? (byte)0 : (byte)255;
                        return new Color32(value, value, value, alpha);
                    }
                    case 2:
                    {
                        int r = Sample(row, first);
                        int g = Sample(row, first + 1);
                        int b = Sample(row, first + 2);
                        bool transparent = m_Transparency != null && m_Transparency.Length >= 6
                            && r == ((m_Transparency[0] << 8) | m_Transparency[1])
                            && g == ((m_Transparency[2] << 8) | m_Transparency[3])
                            && b == ((m_Transparency[4] << 8) | m_Transparency[5]);
                        return new Color32(Scale(r), Scale(g), Scale(b), transparent ? (byte)0 : (byte)255);
                    }
                    case 3:
                    {
                        int index = Sample(row, first);
                        if (index * 3 + 2 >= m_Palette.Length)
                        {
                            return new Color32(0, 0, 0, 255);
                        }
                        byte alpha = m_Transparency != null && index < m_Transparency.Length ? m_Transparency[index] : (byte)255;
                        return new Color32(m_Palette[index * 3], m_Palette[index * 3 + 1], m_Palette[index * 3 + 2], alpha);
                    }
                    case 4:
                    {
                        byte value = Scale(Sample(row, first));
                        return new Color32(value, value, value, Scale(Sample(row, first + 1)));
                    }
                    default:
                        return new Color32(Scale(Sample(row, first)), Scale(Sample(row, first + 1)), Scale(Sample(row, first + 2)), Scale(Sample(row, first + 3)));
                }
            }

            // The raw value of the sample with this index in the row.
            private int Sample(byte[] row, int index)
            {
                switch (m_BitDepth)
                {
                    case 8:
                        return row[index];
                    case 16:
                        return (row[index * 2] << 8) | row[index * 2 + 1];
                    default:
                    {
                        int bit = index * m_BitDepth;
                        int shift = 8 - m_BitDepth - (bit & 7);
                        return (row[bit >> 3] >> shift) & ((1 << m_BitDepth) - 1);
                    }
                }
            }

            // A raw non-palette sample as an 8-bit value.
            private byte Scale(int sample)
            {
                switch (m_BitDepth)
                {
                    case 8:
                        return (byte)sample;
                    case 16:
                        return (byte)(sample >> 8);
                    default:
                        return (byte)(sample * 255 / ((1 << m_BitDepth) - 1));
                }
            }
        }
    }
}
