// Stand-in for the engine's RectTransform component (UnityEngine): rectangle layout data kept consistent as the engine defines it.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Transform of a UI rectangle. The stored data are anchors, pivot, anchoredPosition and sizeDelta; the rect,
    /// the offsets and the local position are derived from them and from the parent's rect.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        /// <summary>Axis of SetSizeWithCurrentAnchors.</summary>
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        /// <summary>Edge of SetInsetAndSizeFromParentEdge.</summary>
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchoredPosition = Vector2.zero;
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        /// <summary>The rectangle in local space (relative to the pivot).</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = ParentSize() * (m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>Lower-left anchor, normalized in the parent's rect.</summary>
        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { Change(ref m_AnchorMin, value); }
        }

        /// <summary>Upper-right anchor, normalized in the parent's rect.</summary>
        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { Change(ref m_AnchorMax, value); }
        }

        /// <summary>Position of the pivot relative to the anchors' reference point.</summary>
        public Vector2 anchoredPosition
        {
            get { return m_AnchoredPosition; }
            set
            {
                m_AnchoredPosition = value;
                MarkChanged();
            }
        }

        /// <summary>Size of the rect minus the size spanned by the anchors.</summary>
        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { Change(ref m_SizeDelta, value); }
        }

        /// <summary>Normalized position of the pivot in the rect.</summary>
        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { Change(ref m_Pivot, value); }
        }

        /// <summary>Offset of the lower-left corner from the lower-left anchor.</summary>
        public Vector2 offsetMin
        {
            get { return m_AnchoredPosition - m_SizeDelta * m_Pivot; }
            set
            {
                Vector2 offset = value - offsetMin;
                m_AnchoredPosition += offset * (Vector2.one - m_Pivot);
                sizeDelta = m_SizeDelta - offset;
            }
        }

        /// <summary>Offset of the upper-right corner from the upper-right anchor.</summary>
        public Vector2 offsetMax
        {
            get { return m_AnchoredPosition + m_SizeDelta * (Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                m_AnchoredPosition += offset * m_Pivot;
                sizeDelta = m_SizeDelta + offset;
            }
        }

        /// <summary>Sets the size along an axis, keeping the anchors.</summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 parentSize = ParentSize();
            Vector2 delta = m_SizeDelta;
            delta[i] = size - parentSize[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
            sizeDelta = delta;
        }

        /// <summary>Anchors the rect to an edge of its parent at an inset, with the given size.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            Vector2 min = m_AnchorMin;
            Vector2 max = m_AnchorMax;
            min[axis] = anchor;
            max[axis] = anchor;
            Vector2 delta = m_SizeDelta;
            delta[axis] = size;
            Vector2 position = m_AnchoredPosition;
            position[axis] = end ? -inset - size * (1f - m_Pivot[axis]) : inset + size * m_Pivot[axis];
            m_AnchorMin = min;
            m_AnchorMax = max;
            m_AnchoredPosition = position;
            sizeDelta = delta;
            DimensionsChanged();
        }

        /// <summary>Corners of the rect in local space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        /// <summary>Corners of the rect in world space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++)
            {
                fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
            }
        }

        /// <summary>Layout data are always up to date here.</summary>
        public void ForceUpdateRectTransforms()
        {
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 reference = AnchorReference();
            return new Vector3(reference.x + m_AnchoredPosition.x, reference.y + m_AnchoredPosition.y, m_LocalPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            Vector2 reference = AnchorReference();
            m_AnchoredPosition = new Vector2(value.x - reference.x, value.y - reference.y);
            m_LocalPosition.z = value.z;
        }

        internal override void OnParentRectChanged()
        {
            DimensionsChanged();
        }

        internal override void CopyPlacementFrom(Transform other)
        {
            base.CopyPlacementFrom(other);
            SetLocalPosition(other.GetLocalPosition());
        }

        /// <summary>Copies the layout data of another RectTransform (used by Instantiate).</summary>
        internal void CopyRectFrom(RectTransform other)
        {
            m_AnchorMin = other.m_AnchorMin;
            m_AnchorMax = other.m_AnchorMax;
            m_AnchoredPosition = other.m_AnchoredPosition;
            m_SizeDelta = other.m_SizeDelta;
            m_Pivot = other.m_Pivot;
            m_LocalPosition.z = other.m_LocalPosition.z;
        }

        private Vector2 ParentSize()
        {
            return m_Parent is RectTransform parentRect ? parentRect.rect.size : Vector2.zero;
        }

        /// <summary>Where the pivot sits, in the parent's space, when anchoredPosition is zero.</summary>
        private Vector2 AnchorReference()
        {
            if (!(m_Parent is RectTransform parentRect))
            {
                return Vector2.zero;
            }
            Rect parent = parentRect.rect;
            Vector2 anchor = m_AnchorMin + (m_AnchorMax - m_AnchorMin) * m_Pivot;
            return parent.min + parent.size * anchor;
        }

        private void Change(ref Vector2 field, Vector2 value)
        {
            if (field.x == value.x && field.y == value.y)
            {
                return;
            }
            field = value;
            DimensionsChanged();
        }

        /// <summary>Marks the change and sends OnRectTransformDimensionsChange here and to children whose size follows this rect.</summary>
        private void DimensionsChanged()
        {
            MarkChanged();
            NotifyDimensions();
        }

        private void NotifyDimensions()
        {
            if (m_GameObject == null || m_IsDestroyed || !m_GameObject.activeInHierarchy)
            {
                return;
            }
            PlayerLoop.SendMessageToObject(m_GameObject, "OnRectTransformDimensionsChange");
            foreach (Transform child in m_Children.ToArray())
            {
                if (child is RectTransform childRect && (childRect.m_AnchorMin.x != childRect.m_AnchorMax.x || childRect.m_AnchorMin.y != childRect.m_AnchorMax.y))
                {
                    childRect.NotifyDimensions();
                }
            }
        }
    }
}
