// Stand-in for the engine's Transform component and Space enum (UnityEngine): hierarchy and local/world placement.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Coordinate space of Rotate and Translate.</summary>
    public enum Space
    {
        World = 0,
        Self = 1
    }

    /// <summary>
    /// Position, rotation and scale of a game object, and its place in the hierarchy. World values are the parent's
    /// transformation applied to the local values. Enumerating a transform gives its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private bool m_HasChanged = true;

        internal Transform()
        {
        }

        /// <summary>Position relative to the parent.</summary>
        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set
            {
                SetLocalPosition(value);
                MarkChanged();
            }
        }

        /// <summary>Rotation relative to the parent.</summary>
        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set
            {
                m_LocalRotation = value;
                MarkChanged();
            }
        }

        /// <summary>Scale relative to the parent.</summary>
        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set
            {
                m_LocalScale = value;
                MarkChanged();
            }
        }

        /// <summary>Local rotation as Euler angles in degrees.</summary>
        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        /// <summary>Position in world space.</summary>
        public Vector3 position
        {
            get
            {
                GetWorld(out Affine world);
                return world.t;
            }
            set
            {
                if (m_Parent == null)
                {
                    localPosition = value;
                }
                else
                {
                    m_Parent.GetWorld(out Affine parent);
                    localPosition = parent.InverseTransformPoint(value);
                }
            }
        }

        /// <summary>Rotation in world space.</summary>
        public Quaternion rotation
        {
            get
            {
                Quaternion result = m_LocalRotation;
                for (Transform current = m_Parent; current != null; current = current.m_Parent)
                {
                    result = current.m_LocalRotation * result;
                }
                return result;
            }
            set
            {
                localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
            }
        }

        /// <summary>World rotation as Euler angles in degrees.</summary>
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>Approximate world scale (exact without skew).</summary>
        public Vector3 lossyScale
        {
            get
            {
                GetWorld(out Affine world);
                Affine inverseRotation = Affine.FromRotation(Quaternion.Inverse(rotation));
                Affine scale = inverseRotation.Multiply(world);
                return new Vector3(scale.m00, scale.m11, scale.m22);
            }
        }

        /// <summary>World-space red axis.</summary>
        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        /// <summary>World-space green axis.</summary>
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        /// <summary>World-space blue axis.</summary>
        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        /// <summary>Set when the transform changes; the engine never clears it.</summary>
        public bool hasChanged
        {
            get { return m_HasChanged; }
            set { m_HasChanged = value; }
        }

        /// <summary>The parent transform; setting it keeps the world placement.</summary>
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        /// <summary>The topmost transform of the hierarchy.</summary>
        public Transform root
        {
            get
            {
                Transform current = this;
                while (current.m_Parent != null)
                {
                    current = current.m_Parent;
                }
                return current;
            }
        }

        /// <summary>Number of children.</summary>
        public int childCount => m_Children.Count;

        /// <summary>Child by index.</summary>
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_Children[index];
        }

        /// <summary>Changes the parent, keeping the world placement.</summary>
        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>Changes the parent; with <paramref name="worldPositionStays"/> the world placement is kept, else the local one.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (m_IsDestroyed)
            {
                return;
            }
            if (parent != null && parent.m_IsDestroyed)
            {
                parent = null;
            }
            if (parent == m_Parent)
            {
                return;
            }
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot make a transform a child of itself or of one of its children.");
                return;
            }
            Vector3 worldPosition = Vector3.zero;
            Quaternion worldRotation = Quaternion.identity;
            Vector3 worldScale = Vector3.one;
            if (worldPositionStays)
            {
                worldPosition = position;
                worldRotation = rotation;
                worldScale = lossyScale;
            }
            Transform oldParent = m_Parent;
            oldParent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            if (worldPositionStays)
            {
                Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
                rotation = worldRotation;
                position = worldPosition;
            }
            MarkChanged();
            m_GameObject.RefreshHierarchy();
            PlayerLoop.SendMessageToObject(m_GameObject, "OnTransformParentChanged");
            oldParent?.SendChildrenChanged();
            parent?.SendChildrenChanged();
            OnParentRectChanged();
        }

        private static float Divide(float value, float by)
        {
            return by == 0f ? value : value / by;
        }

        internal void SendChildrenChanged()
        {
            if (!m_IsDestroyed)
            {
                PlayerLoop.SendMessageToObject(m_GameObject, "OnTransformChildrenChanged");
            }
        }

        /// <summary>Finds a child by name, or a descendant by a "child/grandchild" path.</summary>
        public Transform Find(string n)
        {
            if (n == null)
            {
                throw new ArgumentNullException("name");
            }
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        /// <summary>True when this transform is <paramref name="parent"/> or one of its descendants.</summary>
        public bool IsChildOf(Transform parent)
        {
            for (Transform current = this; current != null; current = current.m_Parent)
            {
                if (current == parent)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Index among the siblings.</summary>
        public int GetSiblingIndex()
        {
            return m_Parent != null ? m_Parent.m_Children.IndexOf(this) : PlayerLoop.RootIndex(this);
        }

        /// <summary>Moves the transform to the index among its siblings.</summary>
        public void SetSiblingIndex(int index)
        {
            // A transform without a parent returns here unmoved in this stub, so SetSiblingIndex,
            // SetAsFirstSibling and SetAsLastSibling never reorder root objects, unlike Unity,
            // which moves a root transform among the root objects of its scene.
            if (m_Parent == null)
            {
                return;
            }
            List<Transform> siblings = m_Parent.m_Children;
            int current = siblings.IndexOf(this);
            index = Math.Clamp(index, 0, siblings.Count - 1);
            if (current == index)
            {
                return;
            }
            siblings.RemoveAt(current);
            siblings.Insert(index, this);
            m_Parent.SendChildrenChanged();
        }

        /// <summary>Moves the transform to the start of its siblings.</summary>
        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        /// <summary>Moves the transform to the end of its siblings.</summary>
        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        /// <summary>Rotates by Euler angles, around the local axes by default.</summary>
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion eulerRotation = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRotation = m_LocalRotation * eulerRotation;
            }
            else
            {
                rotation = eulerRotation * rotation;
            }
        }

        /// <summary>Rotates by Euler angles, around the local axes by default.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        /// <summary>Rotates by <paramref name="angle"/> degrees around an axis (local by default).</summary>
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
            }
            else
            {
                rotation = Quaternion.AngleAxis(angle, axis) * rotation;
            }
        }

        /// <summary>Turns the forward axis towards the target.</summary>
        public void LookAt(Transform target, Vector3 worldUp)
        {
            if (target != null)
            {
                LookAt(target.position, worldUp);
            }
        }

        /// <summary>Turns the forward axis towards the target.</summary>
        public void LookAt(Transform target)
        {
            LookAt(target, Vector3.up);
        }

        /// <summary>Turns the forward axis towards the point.</summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(direction, worldUp);
            }
        }

        /// <summary>Turns the forward axis towards the point.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        /// <summary>Local point to world space.</summary>
        public Vector3 TransformPoint(Vector3 position)
        {
            GetWorld(out Affine world);
            return world.TransformPoint(position);
        }

        /// <summary>World point to local space.</summary>
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            GetWorld(out Affine world);
            return world.InverseTransformPoint(position);
        }

        /// <summary>Local direction to world space (rotation only).</summary>
        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        /// <summary>World direction to local space (rotation only).</summary>
        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public IEnumerator GetEnumerator()
        {
            return new ChildEnumerator(this);
        }

        internal virtual Vector3 GetLocalPosition()
        {
            return m_LocalPosition;
        }

        internal virtual void SetLocalPosition(Vector3 value)
        {
            m_LocalPosition = value;
        }

        /// <summary>Called after the parent changed without keeping the world placement (RectTransform re-evaluates its rect).</summary>
        internal virtual void OnParentRectChanged()
        {
        }

        /// <summary>Takes the local placement, parent and children of another transform (used when a RectTransform replaces it).</summary>
        internal virtual void CopyPlacementFrom(Transform other)
        {
            m_LocalPosition = other.GetLocalPosition();
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
            m_Parent = other.m_Parent;
            if (m_Parent != null)
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(other)] = this;
            }
            m_Children.AddRange(other.m_Children);
            foreach (Transform child in m_Children)
            {
                child.m_Parent = this;
            }
            other.m_Children.Clear();
            other.m_Parent = null;
        }

        internal void MarkChanged()
        {
            m_HasChanged = true;
            foreach (Transform child in m_Children)
            {
                child.MarkChanged();
            }
        }

        private void GetWorld(out Affine world)
        {
            Affine local = Affine.FromTRS(GetLocalPosition(), m_LocalRotation, m_LocalScale);
            if (m_Parent == null)
            {
                world = local;
                return;
            }
            m_Parent.GetWorld(out Affine parent);
            world = parent.Multiply(local);
        }

        private sealed class ChildEnumerator : IEnumerator
        {
            private readonly Transform m_Outer;
            private int m_Index = -1;

            public ChildEnumerator(Transform outer)
            {
                m_Outer = outer;
            }

            public object Current => m_Outer.GetChild(m_Index);

            public bool MoveNext()
            {
                return ++m_Index < m_Outer.childCount;
            }

            public void Reset()
            {
                m_Index = -1;
            }
        }

        /// <summary>A 3x3 linear part and a translation, for world placement through the hierarchy.</summary>
        private struct Affine
        {
            public float m00, m01, m02, m10, m11, m12, m20, m21, m22;
            public Vector3 t;

            public static Affine FromRotation(Quaternion q)
            {
                float x = q.x, y = q.y, z = q.z, w = q.w;
                Affine a = default;
                a.m00 = 1f - 2f * (y * y + z * z);
                a.m01 = 2f * (x * y - z * w);
                a.m02 = 2f * (x * z + y * w);
                a.m10 = 2f * (x * y + z * w);
                a.m11 = 1f - 2f * (x * x + z * z);
                a.m12 = 2f * (y * z - x * w);
                a.m20 = 2f * (x * z - y * w);
                a.m21 = 2f * (y * z + x * w);
                a.m22 = 1f - 2f * (x * x + y * y);
                return a;
            }

            public static Affine FromTRS(Vector3 position, Quaternion rotation, Vector3 scale)
            {
                Affine a = FromRotation(rotation);
                a.m00 *= scale.x;
                a.m10 *= scale.x;
                a.m20 *= scale.x;
                a.m01 *= scale.y;
                a.m11 *= scale.y;
                a.m21 *= scale.y;
                a.m02 *= scale.z;
                a.m12 *= scale.z;
                a.m22 *= scale.z;
                a.t = position;
                return a;
            }

            public Affine Multiply(Affine b)
            {
                Affine r = default;
                r.m00 = m00 * b.m00 + m01 * b.m10 + m02 * b.m20;
                r.m01 = m00 * b.m01 + m01 * b.m11 + m02 * b.m21;
                r.m02 = m00 * b.m02 + m01 * b.m12 + m02 * b.m22;
                r.m10 = m10 * b.m00 + m11 * b.m10 + m12 * b.m20;
                r.m11 = m10 * b.m01 + m11 * b.m11 + m12 * b.m21;
                r.m12 = m10 * b.m02 + m11 * b.m12 + m12 * b.m22;
                r.m20 = m20 * b.m00 + m21 * b.m10 + m22 * b.m20;
                r.m21 = m20 * b.m01 + m21 * b.m11 + m22 * b.m21;
                r.m22 = m20 * b.m02 + m21 * b.m12 + m22 * b.m22;
                r.t = TransformPoint(b.t);
                return r;
            }

            public Vector3 TransformVector(Vector3 v)
            {
                return new Vector3(
                    m00 * v.x + m01 * v.y + m02 * v.z,
                    m10 * v.x + m11 * v.y + m12 * v.z,
                    m20 * v.x + m21 * v.y + m22 * v.z);
            }

            public Vector3 TransformPoint(Vector3 p)
            {
                return TransformVector(p) + t;
            }

            public Vector3 InverseTransformVector(Vector3 v)
            {
                double c00 = (double)m11 * m22 - (double)m12 * m21;
                double c01 = (double)m02 * m21 - (double)m01 * m22;
                double c02 = (double)m01 * m12 - (double)m02 * m11;
                double c10 = (double)m12 * m20 - (double)m10 * m22;
                double c11 = (double)m00 * m22 - (double)m02 * m20;
                double c12 = (double)m02 * m10 - (double)m00 * m12;
                double c20 = (double)m10 * m21 - (double)m11 * m20;
                double c21 = (double)m01 * m20 - (double)m00 * m21;
                double c22 = (double)m00 * m11 - (double)m01 * m10;
                double determinant = m00 * c00 + m01 * c10 + m02 * c20;
                if (determinant == 0d)
                {
                    return Vector3.zero;
                }
                double inv = 1d / determinant;
                return new Vector3(
                    (float)((c00 * v.x + c01 * v.y + c02 * v.z) * inv),
                    (float)((c10 * v.x + c11 * v.y + c12 * v.z) * inv),
                    (float)((c20 * v.x + c21 * v.y + c22 * v.z) * inv));
            }

            public Vector3 InverseTransformPoint(Vector3 p)
            {
                return InverseTransformVector(p - t);
            }
        }
    }
}
