// Stand-in for the engine's RawImage graphic (UnityEngine.UI): the texture is stored; drawing is inert.
namespace UnityEngine.UI
{
    /// <summary>Displays a texture. Drawing is inert.</summary>
    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        /// <summary>The texture to display.</summary>
        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value)
                {
                    return;
                }
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }
    }
}
