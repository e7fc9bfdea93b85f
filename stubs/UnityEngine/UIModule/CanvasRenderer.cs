// Stand-in for the engine's CanvasRenderer component (UnityEngine, UI module): inert; it only keeps the colour that UI cross-fades set.
namespace UnityEngine
{
    /// <summary>Draws a UI element's mesh. Drawing is inert; the colour/alpha set by cross-fades is kept.</summary>
    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;

        /// <summary>Removes the mesh (inert).</summary>
        public void Clear()
        {
        }

        /// <summary>Sets the mesh to draw (inert).</summary>
        public void SetMesh(Mesh mesh)
        {
        }

        /// <summary>Sets the material and texture to draw with (inert).</summary>
        public void SetMaterial(Material material, Texture texture)
        {
        }

        /// <summary>Colour multiplied into the element's vertex colours.</summary>
        public void SetColor(Color color)
        {
            m_Color = color;
        }

        /// <summary>The colour last set.</summary>
        public Color GetColor()
        {
            return m_Color;
        }

        /// <summary>Sets the alpha of the colour only.</summary>
        public void SetAlpha(float alpha)
        {
            m_Color.a = alpha;
        }

        /// <summary>Alpha of the colour.</summary>
        public float GetAlpha()
        {
            return m_Color.a;
        }
    }
}
