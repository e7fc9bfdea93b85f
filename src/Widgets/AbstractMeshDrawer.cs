/*
 * Base for drawers that show a widget as a mesh through the CanvasRenderer on the same GameObject,
 * colored by a per-instance material. Initialize prepares the material and a new empty mesh, which
 * subclasses fill in UpdateWidget. DrawWidget binds the material, ShowWidget hands the mesh to the
 * renderer, and HideWidget clears the renderer.
 */
using UnityEngine;
namespace CYTATOR.Syverio.Widgets
{
    [RequireComponent(typeof(AbstractWidget))]
    public abstract class AbstractMeshDrawer : MonoBehaviour, IWidgetDrawer
    {
        #region Framework
        [SerializeField]
        private Color m_Color = Color.white;

        [SerializeField]
        private Material m_Material;

        protected Mesh m_Mesh;
        protected CanvasRenderer m_CanvasRenderer;

        /// <summary>
        /// Shared base material built from the Sprites/Default shader on first use. Each drawer
        /// works on its own copy of it.
        /// </summary>
        private static Material m_DefaultMaterial;

        public virtual Color Color
        {
            get
            {
                return m_Color;
            }
            set
            {
                // Color changes go to the material copy, so they need Initialize to have run.
                m_Material.color = m_Color = value;
            }
        }

        public virtual bool Initialized
        {
            get
            {
                return m_Mesh != null;
            }
        }

        private static Material DefaultMaterial
        {
            get
            {
                return m_DefaultMaterial == null ? m_DefaultMaterial = new Material(Shader.Find("Sprites/Default")) : m_DefaultMaterial;
            }
        }

        protected virtual void OnValidate()
        {
            if (Initialized)
            {
                Color = m_Color;
            }
        }
        #endregion

        #region Behaviour
        public virtual void Initialize()
        {
            // With no material assigned, a copy of the default is made. An assigned material is
            // copied only on first initialization, so color changes go to the copy rather than the
            // assigned asset, and a reset keeps the existing copy.
            if (m_Material == null)
            {
                m_Material = new Material(DefaultMaterial);
            }
            else if (!Initialized)
            {
                m_Material = new Material(m_Material);
            }
            m_CanvasRenderer = GetComponent<CanvasRenderer>();
            // Every call creates a new mesh, replacing any earlier one.
            m_Mesh = new Mesh();
            Color = m_Color;
        }

        public virtual void ResetWidget()
        {
            Initialize();
        }

        public abstract void UpdateWidget();

        public virtual void DrawWidget()
        {
            m_CanvasRenderer.SetMaterial(m_Material, null);
        }

        public virtual void ShowWidget()
        {
            m_CanvasRenderer.SetMesh(m_Mesh);
        }

        public virtual void HideWidget()
        {
            m_CanvasRenderer.Clear();
        }
        #endregion
    }
}
