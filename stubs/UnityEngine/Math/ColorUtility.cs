// Stand-in for the engine's ColorUtility (UnityEngine): HTML colour strings (#RGB, #RRGGBB, #RGBA, #RRGGBBAA, named colours) to and from Color.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>Conversions between colours and HTML colour strings.</summary>
    public static class ColorUtility
    {
        private static readonly Dictionary<string, uint> s_NamedColors = new Dictionary<string, uint>
        {
            { "red", 0xFF0000FFu },
            { "cyan", 0x00FFFFFFu },
            { "blue", 0x0000FFFFu },
            { "darkblue", 0x0000A0FFu },
            { "lightblue", 0xADD8E6FFu },
            { "purple", 0x800080FFu },
            { "yellow", 0xFFFF00FFu },
            { "lime", 0x00FF00FFu },
            { "fuchsia", 0xFF00FFFFu },
            { "white", 0xFFFFFFFFu },
            { "silver", 0xC0C0C0FFu },
            { "grey", 0x808080FFu },
            { "black", 0x000000FFu },
            { "orange", 0xFFA500FFu },
            { "brown", 0xA52A2AFFu },
            { "maroon", 0x800000FFu },
            { "green", 0x008000FFu },
            { "olive", 0x808000FFu },
            { "navy", 0x000080FFu },
            { "teal", 0x008080FFu },
            { "aqua", 0x00FFFFFFu },
            { "magenta", 0xFF00FFFFu },
        };

        /// <summary>
        /// Parses "#RGB", "#RRGGBB", "#RGBA", "#RRGGBBAA" (alpha defaults to opaque) or a named colour.
        /// On failure the colour is left as default (transparent black) and false is returned.
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default;
            if (string.IsNullOrEmpty(htmlString))
            {
                return false;
            }
            uint rgba;
            if (htmlString[0] == '#')
            {
                if (!TryParseHex(htmlString.Substring(1), out rgba))
                {
                    return false;
                }
            }
            else if (!s_NamedColors.TryGetValue(htmlString.ToLowerInvariant(), out rgba))
            {
                return false;
            }
            color = new Color32((byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba);
            return true;
        }

        /// <summary>Uppercase "RRGGBB" of the colour rounded to bytes.</summary>
        public static string ToHtmlStringRGB(Color color)
        {
            Color32 c = color;
            return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}", c.r, c.g, c.b);
        }

        /// <summary>Uppercase "RRGGBBAA" of the colour rounded to bytes.</summary>
        public static string ToHtmlStringRGBA(Color color)
        {
            Color32 c = color;
            return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
        }

        private static bool TryParseHex(string hex, out uint rgba)
        {
            rgba = 0;
            int length = hex.Length;
            if (length != 3 && length != 4 && length != 6 && length != 8)
            {
                return false;
            }
            int[] digits = new int[length];
            for (int i = 0; i < length; i++)
            {
                int d = HexValue(hex[i]);
                if (d < 0)
                {
                    return false;
                }
                digits[i] = d;
            }
            uint r, g, b, a = 0xFF;
            if (length <= 4)
            {
                r = (uint)(digits[0] * 17);
                g = (uint)(digits[1] * 17);
                b = (uint)(digits[2] * 17);
                if (length == 4)
                {
                    a = (uint)(digits[3] * 17);
                }
            }
            else
            {
                r = (uint)(digits[0] * 16 + digits[1]);
                g = (uint)(digits[2] * 16 + digits[3]);
                b = (uint)(digits[4] * 16 + digits[5]);
                if (length == 8)
                {
                    a = (uint)(digits[6] * 16 + digits[7]);
                }
            }
            rgba = (r << 24) | (g << 16) | (b << 8) | a;
            return true;
        }

        private static int HexValue(char c)
        {
            if (c >= '0' && c <= '9')
            {
                return c - '0';
            }
            if (c >= 'a' && c <= 'f')
            {
                return c - 'a' + 10;
            }
            if (c >= 'A' && c <= 'F')
            {
                return c - 'A' + 10;
            }
            return -1;
        }
    }
}
