// Stand-in for the engine's Canvas component and RenderMode enum (UnityEngine, UI module): a data holder; nothing is drawn.
namespace UnityEngine
{
    /// <summary>How a canvas is placed on screen.</summary>
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    /// <summary>Root of a UI hierarchy. Stores its settings; rendering is inert.</summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        private float m_ScaleFactor = 1f;
        private Camera m_WorldCamera;
        private int m_SortingOrder;
        private bool m_OverrideSorting;

        /// <summary>Screen-space overlay, screen-space camera or world space.</summary>
        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        /// <summary>Scale applied to the whole canvas (1 by default).</summary>
        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; }
        }

        /// <summary>Camera used by screen-space camera and world-space canvases.</summary>
        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set { m_WorldCamera = value; }
        }

        /// <summary>Draw order among canvases.</summary>
        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        /// <summary>Whether a nested canvas uses its own sorting order.</summary>
        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }

        /// <summary>The top-most enabled canvas of the hierarchy this canvas belongs to.</summary>
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    foreach (Canvas canvas in t.GetComponents<Canvas>())
                    {
                        if (canvas.isActiveAndEnabled)
                        {
                            root = canvas;
                            break;
                        }
                    }
                }
                return root;
            }
        }

        /// <summary>Forces pending canvas updates; nothing is pending in the stand-in.</summary>
        public static void ForceUpdateCanvases()
        {
        }
    }
}
