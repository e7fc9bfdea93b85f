// Stand-in for the engine's LayoutGroup base (UnityEngine.UI): child collection, size totals and child placement used by the concrete groups.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the layout groups: collects the laid-out children, keeps the totals computed by
    /// CalculateLayoutInput* and places children. Layout runs when
    /// LayoutRebuilder.ForceRebuildLayoutImmediate is called (no automatic rebuild).
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        [SerializeField]
        protected RectOffset m_Padding = new RectOffset();
        [SerializeField]
        protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        private RectTransform m_Rect;
        private Vector2 m_TotalMinSize = Vector2.zero;
        private Vector2 m_TotalPreferredSize = Vector2.zero;
        private Vector2 m_TotalFlexibleSize = Vector2.zero;
        private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();

        /// <summary>Space between the group's edges and its children.</summary>
        public RectOffset padding
        {
            get { return m_Padding; }
            set { SetProperty(ref m_Padding, value); }
        }

        /// <summary>Where children are aligned when they do not fill the group.</summary>
        public TextAnchor childAlignment
        {
            get { return m_ChildAlignment; }
            set { SetProperty(ref m_ChildAlignment, value); }
        }

        /// <summary>The group's RectTransform.</summary>
        protected RectTransform rectTransform
        {
            get
            {
                if (m_Rect == null)
                {
                    m_Rect = GetComponent<RectTransform>();
                }
                return m_Rect;
            }
        }

        /// <summary>Active children that do not ignore layout, collected by CalculateLayoutInputHorizontal.</summary>
        protected List<RectTransform> rectChildren
        {
            get { return m_RectChildren; }
        }

        /// <summary>Collects the children to lay out.</summary>
        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren.Clear();
            RectTransform rect = rectTransform;
            for (int i = 0; i < rect.childCount; i++)
            {
                var child = rect.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                bool hasIgnorer = false;
                bool included = false;
                foreach (Component component in child.GetComponents<Component>())
                {
                    if (component is ILayoutIgnorer ignorer)
                    {
                        hasIgnorer = true;
                        if (!ignorer.ignoreLayout)
                        {
                            included = true;
                            break;
                        }
                    }
                }
                if (!hasIgnorer || included)
                {
                    m_RectChildren.Add(child);
                }
            }
        }

        public abstract void CalculateLayoutInputVertical();

        public virtual float minWidth
        {
            get { return GetTotalMinSize(0); }
        }

        public virtual float preferredWidth
        {
            get { return GetTotalPreferredSize(0); }
        }

        public virtual float flexibleWidth
        {
            get { return GetTotalFlexibleSize(0); }
        }

        public virtual float minHeight
        {
            get { return GetTotalMinSize(1); }
        }

        public virtual float preferredHeight
        {
            get { return GetTotalPreferredSize(1); }
        }

        public virtual float flexibleHeight
        {
            get { return GetTotalFlexibleSize(1); }
        }

        public virtual int layoutPriority
        {
            get { return 0; }
        }

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();

        /// <summary>Minimum size of the group on an axis (0 horizontal, 1 vertical).</summary>
        protected float GetTotalMinSize(int axis)
        {
            return m_TotalMinSize[axis];
        }

        /// <summary>Preferred size of the group on an axis (0 horizontal, 1 vertical).</summary>
        protected float GetTotalPreferredSize(int axis)
        {
            return m_TotalPreferredSize[axis];
        }

        /// <summary>Flexible size of the group on an axis (0 horizontal, 1 vertical).</summary>
        protected float GetTotalFlexibleSize(int axis)
        {
            return m_TotalFlexibleSize[axis];
        }

        /// <summary>Offset of the first child for content of the given size, from padding and alignment.</summary>
        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float requiredSpace = requiredSpaceWithoutPadding + (axis == 0 ? padding.horizontal : padding.vertical);
            float availableSpace = rectTransform.rect.size[axis];
            float surplusSpace = availableSpace - requiredSpace;
            float alignmentOnAxis = GetAlignmentOnAxis(axis);
            return (axis == 0 ? padding.left : padding.top) + surplusSpace * alignmentOnAxis;
        }

        /// <summary>0, 0.5 or 1 for the child alignment on an axis.</summary>
        protected float GetAlignmentOnAxis(int axis)
        {
            if (axis == 0)
            {
                return ((int)childAlignment % 3) * 0.5f;
            }
            return ((int)childAlignment / 3) * 0.5f;
        }

        /// <summary>Stores the group's totals on an axis.</summary>
        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            m_TotalMinSize[axis] = totalMin;
            m_TotalPreferredSize[axis] = totalPreferred;
            m_TotalFlexibleSize[axis] = totalFlexible;
        }

        /// <summary>Places a child at pos from the group's top-left corner, keeping its size.</summary>
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos)
        {
            if (rect == null)
            {
                return;
            }
            SetChildAlongAxis(rect, axis, pos, rect.sizeDelta[axis]);
        }

        /// <summary>Places and sizes a child at pos from the group's top-left corner.</summary>
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect == null)
            {
                return;
            }
            rect.anchorMin = Vector2.up;
            rect.anchorMax = Vector2.up;

            Vector2 sizeDelta = rect.sizeDelta;
            sizeDelta[axis] = size;
            rect.sizeDelta = sizeDelta;

            Vector2 anchoredPosition = rect.anchoredPosition;
            anchoredPosition[axis] = axis == 0
                ? pos + size * rect.pivot[axis]
                : -pos - size * (1f - rect.pivot[axis]);
            rect.anchoredPosition = anchoredPosition;
        }

        /// <summary>Sets a property and marks the layout dirty when it changed.</summary>
        protected void SetProperty<T>(ref T currentValue, T newValue)
        {
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
            {
                return;
            }
            currentValue = newValue;
            SetDirty();
        }

        /// <summary>Marks the layout for rebuild (inert: layout runs on ForceRebuildLayoutImmediate).</summary>
        protected void SetDirty()
        {
        }
    }
}
