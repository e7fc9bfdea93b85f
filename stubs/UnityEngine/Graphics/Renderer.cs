// Stand-in for the engine's Renderer, MeshRenderer and SpriteRenderer components (UnityEngine): material holders; drawing is inert.
namespace UnityEngine
{
    /// <summary>
    /// Base of the components that draw an object. Holds the shared materials; reading
    /// <see cref="material"/> or <see cref="materials"/> replaces the shared ones with copies owned by
    /// this renderer, as the engine does.
    /// </summary>
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        private bool[] m_Instanced = new bool[0];
        private bool m_Enabled = true;

        /// <summary>Whether the object is drawn.</summary>
        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        /// <summary>The first shared material, or null.</summary>
        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                    m_Instanced = new bool[1];
                }
                m_Materials[0] = value;
                m_Instanced[0] = false;
            }
        }

        /// <summary>The shared materials (a copy of the array).</summary>
        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_Instanced = new bool[m_Materials.Length];
            }
        }

        /// <summary>
        /// The first material, instantiated for this renderer on first access ("name (Instance)");
        /// null when there is no material.
        /// </summary>
        public Material material
        {
            get => m_Materials.Length > 0 ? Instance(0) : null;
            set => sharedMaterial = value;
        }

        /// <summary>All materials, each instantiated for this renderer.</summary>
        public Material[] materials
        {
            get
            {
                Material[] result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = Instance(i);
                }
                return result;
            }
            set => sharedMaterials = value;
        }

        private Material Instance(int index)
        {
            Material shared = m_Materials[index];
            if (shared == null || m_Instanced[index])
            {
                return shared;
            }
            Material copy = new Material(shared)
            {
                name = shared.name + " (Instance)"
            };
            m_Materials[index] = copy;
            m_Instanced[index] = true;
            return copy;
        }
    }

    /// <summary>Draws the mesh of the object's MeshFilter (inert).</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Draws a sprite, tinted by a colour (inert).</summary>
    public sealed class SpriteRenderer : Renderer
    {
        private Color m_Color = Color.white;

        public Sprite sprite { get; set; }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }
}
