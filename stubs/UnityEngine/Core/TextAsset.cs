// Stand-in for the engine's TextAsset (UnityEngine): text or binary file contents.
using System.Text;

namespace UnityEngine
{
    /// <summary>Contents of a text or binary file loaded as an asset.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;
        private string m_Text;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            m_Text = text ?? string.Empty;
            m_Bytes = Encoding.UTF8.GetBytes(m_Text);
        }

        internal TextAsset(byte[] bytes, string name)
        {
            m_Bytes = bytes ?? new byte[0];
            this.name = name;
        }

        /// <summary>The contents as UTF-8 text (without a byte order mark).</summary>
        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                    m_Text = Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
                }
                return m_Text;
            }
        }

        /// <summary>The raw contents.</summary>
        public byte[] bytes => m_Bytes;

        public override string ToString()
        {
            return text;
        }
    }
}
