/*
 * Shared base for drawers that render a widget as a VectorLine on a screen-space canvas.
 * Initialize creates a line if a subclass has not already done so and attaches it to a Canvas on
 * the same GameObject. It then pushes the serialized width, color and anti-aliasing flag through
 * their properties, so the line matches the inspector values. ResetWidget destroys the line and
 * rebuilds it through the same path, while Draw, Show and Hide act directly on the line.
 */
using UnityEngine;
using CYTATOR.Syverio.Tools;
namespace CYTATOR.Syverio.Widgets
{
    /// <summary>
    /// Abstract Drawer using vector lines to draw the widget.
    /// </summary>
    [RequireComponent(typeof(AbstractWidget))]
    public abstract class AbstractLineDrawer : MonoBehaviour, IWidgetDrawer, ILineConfiguration, IWidget
    {
        #region Fields
        [SerializeField]
        [HideInInspector]
        protected VectorLine lines;

        [SerializeField]
        protected Color color = Color.white;
        
        [SerializeField]
        protected float width = 1f;
        
        [SerializeField]
        protected bool useAntiAliasing = false;

        /// <summary>
        /// Static, so every line drawer shares one copy of each texture, created lazily on first
        /// use.
        /// </summary>
        private static Texture2D defaultTexture, antiAliasingTexture;
        #endregion

        #region Properties
        /// <summary>
        /// Subclasses clamp and store the width and apply it to the line, so the setter needs the
        /// line to exist.
        /// </summary>
        public abstract float Width { get; set; }

        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                // Needs an initialized line: the value goes both to the field and to the line.
                lines.color = color = value;
            }
        }

        public bool UseAntiAliasing
        {
            get
            {
                return useAntiAliasing;
            }
            set
            {
                // The assignment inside the condition stores the flag first, and the texture is
                // then chosen from it.
                lines.texture = (useAntiAliasing = value) ? AntiAliasingTexture : DefaultTexture;
            }
        }

        private static Texture2D DefaultTexture
        {
            get
            {
                return defaultTexture == null ? defaultTexture = Texture2D.whiteTexture : defaultTexture;
            }
        }

        private static Texture2D AntiAliasingTexture
        {
            get
            {
                if (antiAliasingTexture == null)
                {
                    Color32 opaque = new Color32(255, 255, 255, 255);
                    Color32 transparent = new Color32(255, 255, 255, 0);
                    // Two pixels wide and four tall. Rows are filled bottom to top as transparent,
                    // opaque, opaque, transparent, so bilinear filtering blends the opaque middle
                    // into the transparent outer rows.
                    antiAliasingTexture = new Texture2D(2, 4, TextureFormat.RGBA32, false);
                    antiAliasingTexture.filterMode = FilterMode.Bilinear;
                    antiAliasingTexture.SetPixels32(new Color32[] { transparent, transparent, opaque, opaque, opaque, opaque, transparent, transparent });
                    // Passing true as the second argument uploads the pixels and makes the texture
                    // no longer readable, so its pixels cannot be edited afterwards.
                    antiAliasingTexture.Apply(false, true);
                }
                return antiAliasingTexture;
            }
        }

        public bool Initialized
        {
            get
            {
                return lines != null;
            }
        }
        #endregion

        #region Behaviour
        public abstract void UpdateWidget();

        public virtual void Initialize()
        {
            if (lines == null)
            {
                lines = new VectorLine("VectorLine", new System.Collections.Generic.List<Vector2>(), width);
            }
            Canvas canvas = gameObject.GetAddComponent<Canvas>();
            // Only a world-space canvas is switched to screen-space overlay. Other render modes
            // are left as they are.
            if (canvas.renderMode == RenderMode.WorldSpace)
            {
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            }
            lines.SetCanvas(canvas, false);
            // Reapplying through the properties pushes the serialized values onto a newly created
            // line. Width is defined by the subclass and clamps negative values.
            Width = width;
            Color = color;
            UseAntiAliasing = useAntiAliasing;
        }

        public virtual void ResetWidget()
        {
            // The line is destroyed and Initialize runs again. The subclass overrides create a new
            // line there every time.
            VectorLine.Destroy(ref lines);
            Initialize();
        }

        private void OnValidate()
        {
            // Inspector edits are pushed to an existing line. Before initialization, only a
            // negative width is clamped to zero.
            if (Initialized)
            {
                Width = width;
                Color = color;
                UseAntiAliasing = useAntiAliasing;
            }
            else if (width < 0)
            {
                width = 0;
            }
        }

        public virtual void DrawWidget()
        {
            lines.Draw();
        }

        public virtual void ShowWidget()
        {
            lines.active = true;
        }

        public virtual void HideWidget()
        {
            lines.active = false;
        }
        #endregion
    }
}
