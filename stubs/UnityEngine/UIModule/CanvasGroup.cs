// Stand-in for the engine's CanvasGroup component (UnityEngine, UI module): alpha, interactable and raycast blocking for a sub-tree.
namespace UnityEngine
{
    /// <summary>Groups the UI elements below it: their interactivity and raycast blocking follow these flags.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        private bool m_Interactable = true;
        private bool m_BlocksRaycasts = true;
        private bool m_IgnoreParentGroups;

        /// <summary>Opacity of the group, 0 to 1.</summary>
        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        /// <summary>When false, no Selectable below the group is interactable.</summary>
        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>When false, graphics below the group are not raycast targets.</summary>
        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }

        /// <summary>When true, groups higher in the hierarchy have no effect below this one.</summary>
        public bool ignoreParentGroups
        {
            get { return m_IgnoreParentGroups; }
            set { m_IgnoreParentGroups = value; }
        }
    }
}
