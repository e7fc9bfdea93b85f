// Stand-in for the engine's Graphic, MaskableGraphic and CanvasUpdate (UnityEngine.UI): colour, material and raycast state; drawing is inert.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Stages of a canvas update.</summary>
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }

    /// <summary>
    /// Base of the UI visuals. Colour and material are stored; cross-fades apply to the
    /// CanvasRenderer colour at once (no tween). Mesh generation is inert.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultUI;

        [SerializeField]
        protected Material m_Material;
        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private bool m_RaycastTarget = true;

        private RectTransform m_RectTransform;
        private CanvasRenderer m_CanvasRenderer;

        /// <summary>Base colour of the graphic.</summary>
        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color.Equals(value))
                {
                    return;
                }
                m_Color = value;
                SetVerticesDirty();
            }
        }

        /// <summary>Whether the graphic can be hit by pointer raycasts.</summary>
        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        /// <summary>Material of the graphic; the default UI material when none is set.</summary>
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : DefaultMaterial; }
            set
            {
                if (m_Material == value)
                {
                    return;
                }
                m_Material = value;
                SetMaterialDirty();
            }
        }

        // Material used when none is set, shared by every graphic as in the engine.
        private static Material DefaultMaterial
        {
            get
            {
                if (s_DefaultUI == null)
                {
                    s_DefaultUI = new Material(Shader.Find("UI/Default"));
                    s_DefaultUI.name = "Default UI Material";
                }
                return s_DefaultUI;
            }
        }

        /// <summary>The RectTransform of the graphic.</summary>
        public RectTransform rectTransform
        {
            get
            {
                if (ReferenceEquals(m_RectTransform, null))
                {
                    m_RectTransform = transform as RectTransform;
                }
                return m_RectTransform;
            }
        }

        /// <summary>The CanvasRenderer of the game object, added when missing.</summary>
        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null)
                    {
                        m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                    }
                }
                return m_CanvasRenderer;
            }
        }

        /// <summary>The nearest enabled Canvas at or above the graphic, or null.</summary>
        public Canvas canvas
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    foreach (Canvas found in t.GetComponents<Canvas>())
                    {
                        if (found.isActiveAndEnabled)
                        {
                            return found;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>Marks layout, vertices and material dirty.</summary>
        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        /// <summary>Marks the layout dirty (inert).</summary>
        public virtual void SetLayoutDirty()
        {
        }

        /// <summary>Marks the vertices dirty (inert).</summary>
        public virtual void SetVerticesDirty()
        {
        }

        /// <summary>Marks the material dirty (inert).</summary>
        public virtual void SetMaterialDirty()
        {
        }

        /// <summary>Rebuilds the graphic for a canvas update stage (inert).</summary>
        public virtual void Rebuild(CanvasUpdate update)
        {
        }

        /// <summary>Sizes the graphic to its content; nothing to do for a plain graphic.</summary>
        public virtual void SetNativeSize()
        {
        }

        /// <summary>
        /// Whether a raycast at the screen point may hit the graphic: false when inactive or under
        /// a CanvasGroup that does not block raycasts.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }
            bool ignoreParentGroups = false;
            bool continueTraversal = true;
            for (Transform t = transform; t != null; t = continueTraversal ? t.parent : null)
            {
                foreach (Component component in t.GetComponents<Component>())
                {
                    if (component is Canvas nestedCanvas && nestedCanvas.overrideSorting)
                    {
                        continueTraversal = false;
                    }
                    if (!(component is CanvasGroup group) || !group.enabled)
                    {
                        continue;
                    }
                    if (!ignoreParentGroups)
                    {
                        ignoreParentGroups = group.ignoreParentGroups;
                        if (!group.blocksRaycasts)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>Cross-fades the renderer colour, alpha included.</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        /// <summary>
        /// Sets the CanvasRenderer colour to the target at once: RGB when useRGB, alpha when
        /// useAlpha.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (canvasRenderer == null || (!useRGB && !useAlpha))
            {
                return;
            }
            Color current = canvasRenderer.GetColor();
            if (current.Equals(targetColor))
            {
                return;
            }
            Color result = current;
            if (useRGB)
            {
                result.r = targetColor.r;
                result.g = targetColor.g;
                result.b = targetColor.b;
            }
            if (useAlpha)
            {
                result.a = targetColor.a;
            }
            canvasRenderer.SetColor(result);
        }

        /// <summary>Sets the CanvasRenderer alpha to the target at once.</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Color target = Color.white;
            target.a = alpha;
            CrossFadeColor(target, duration, ignoreTimeScale, true, false);
        }
    }

    /// <summary>A Graphic that masks can clip (masking is inert).</summary>
    public abstract class MaskableGraphic : Graphic
    {
    }
}
