// Stand-in for the engine's Mesh asset (UnityEngine): holds vertices, UVs and triangles; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Geometry data: vertex positions, first UV channel and triangle indices (one sub-mesh).</summary>
    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector2[] m_UV = new Vector2[0];
        private int[] m_Triangles = new int[0];

        public Mesh()
        {
            name = string.Empty;
        }

        /// <summary>A copy of the vertex positions.</summary>
        public Vector3[] vertices => (Vector3[])m_Vertices.Clone();

        /// <summary>A copy of the first UV channel (empty or one per vertex).</summary>
        public Vector2[] uv => (Vector2[])m_UV.Clone();

        /// <summary>A copy of the triangle indices.</summary>
        public int[] triangles => (int[])m_Triangles.Clone();

        public int vertexCount => m_Vertices.Length;

        /// <summary>Removes every vertex, UV and triangle.</summary>
        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_UV = new Vector2[0];
            m_Triangles = new int[0];
        }

        /// <summary>Sets the vertex positions from a range of a list.</summary>
        public void SetVertices(List<Vector3> inVertices, int start, int length)
        {
            CheckRange(inVertices.Count, start, length);
            m_Vertices = inVertices.GetRange(start, length).ToArray();
            if (m_UV.Length != 0 && m_UV.Length != m_Vertices.Length)
            {
                Array.Resize(ref m_UV, m_Vertices.Length);
            }
        }

        /// <summary>Sets a UV channel from a range of a list (only channel 0 is kept).</summary>
        public void SetUVs(int channel, List<Vector2> uvs, int start, int length)
        {
            CheckRange(uvs.Count, start, length);
            if (length != m_Vertices.Length)
            {
                Debug.LogError("Mesh.SetUVs: the number of UVs does not match the number of vertices.");
                return;
            }
            if (channel == 0)
            {
                m_UV = uvs.GetRange(start, length).ToArray();
            }
        }

        /// <summary>Sets the triangle indices of a sub-mesh from a range of a list, offset by baseVertex.</summary>
        public void SetTriangles(List<int> triangles, int trianglesStart, int trianglesLength, int submesh, bool calculateBounds, int baseVertex)
        {
            CheckRange(triangles.Count, trianglesStart, trianglesLength);
            if (trianglesLength % 3 != 0)
            {
                Debug.LogError("Mesh.SetTriangles: the number of indices must be a multiple of 3.");
                return;
            }
            int[] indices = new int[trianglesLength];
            for (int i = 0; i < trianglesLength; i++)
            {
                indices[i] = triangles[trianglesStart + i] + baseVertex;
                if (indices[i] < 0 || indices[i] >= m_Vertices.Length)
                {
                    Debug.LogError("Mesh.SetTriangles: an index is out of the vertex range.");
                    return;
                }
            }
            m_Triangles = indices;
        }

        private static void CheckRange(int count, int start, int length)
        {
            if (start < 0 || length < 0 || start + length > count)
            {
                throw new ArgumentOutOfRangeException(nameof(start), "The range is outside the list.");
            }
        }
    }
}
