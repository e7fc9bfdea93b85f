/*
 * Fills the area under a graph's points with a mesh on the CanvasRenderer. Each point gives two
 * vertices, one at y=0 and one at the point itself. Each pair of neighbouring points gives a quad
 * made of two triangles. The lists are reused between updates and grown as needed, and only the
 * prefix that is in use goes to the mesh. With fewer than two points the renderer is left cleared.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYTATOR.Syverio.Widgets
{
    [RequireComponent(typeof(AbstractGraphWidget), typeof(CanvasRenderer))]
    [AddComponentMenu("UI/Widget/Graph Drawer (Mesh)")]
    public class MeshGraphWidgetDrawer : AbstractMeshDrawer, IGraphWidgetDrawer
    {
        /// <summary>
        /// These lists are kept between updates and can be longer than the current point count,
        /// which is why the Set calls pass explicit lengths.
        /// </summary>
        readonly List<Vector3> m_Vertices = new List<Vector3>();
        readonly List<Vector2> m_UV = new List<Vector2>();
        readonly List<int> m_Triangles = new List<int>();

        public override void UpdateWidget()
        {
            List<Vector2> points = GetComponent<AbstractGraphWidget>().Points;

            m_CanvasRenderer.Clear();
            m_Mesh.Clear();

            if (points.Count > 1)
            {
                // Vertices
                m_Vertices.EnsureCount(points.Count * 2);
                m_UV.EnsureCount(points.Count * 2);
                // For example, 3 points need 6 vertices and 2 quads, which is 12 triangle indices.
                m_Triangles.EnsureCount((points.Count - 1) * 6);

                int verticeIndex = 0, triangleIndex = 0;
                float maxY = points[0].y;

                m_Vertices[0] = new Vector3(points[0].x, 0);
                m_Vertices[1] = points[0];

                for (int i = 1; i < points.Count; ++i)
                {
                    verticeIndex += 2;
                    m_Vertices[verticeIndex] = new Vector3(points[i].x, 0);
                    m_Vertices[verticeIndex + 1] = points[i];

                    // Even vertices sit on the baseline and odd vertices on the curve. For i=1,
                    // verticeIndex is 2, and the triangles are (0,1,2) and (2,1,3).
                    m_Triangles[triangleIndex + 0] = verticeIndex - 2;
                    m_Triangles[triangleIndex + 1] = verticeIndex - 1;
                    m_Triangles[triangleIndex + 2] = verticeIndex;
                    m_Triangles[triangleIndex + 3] = verticeIndex;
                    m_Triangles[triangleIndex + 4] = verticeIndex - 1;
                    m_Triangles[triangleIndex + 5] = verticeIndex + 1;
                    triangleIndex += 6;

                    if (maxY < points[i].y)
                    {
                        maxY = points[i].y;
                    }

                }

                // Only the curve vertices get a UV, with x set to the point's height over the
                // highest point. For example, with maxY 4 a point at y 2 gets 0.5. Baseline UVs
                // keep whatever value the list already holds.
                for (int i = 0; i < points.Count; ++i)
                {
                    m_UV[i * 2 + 1] = new Vector2(points[i].y / maxY, 0f);
                }

                m_Mesh.SetVertices(m_Vertices, 0, points.Count * 2);
                m_Mesh.SetUVs(0, m_UV, 0, points.Count * 2);
                // The last argument set to true makes Unity recompute the bounds from the vertices
                // in use.
                m_Mesh.SetTriangles(m_Triangles, 0, (points.Count - 1) * 6, 0, true, 0);

                m_CanvasRenderer.SetMesh(m_Mesh);
            }               
        }

        public override void ShowWidget()
        {
            // This override leaves out the base ShowWidget entirely, so showing does nothing for
            // the mesh.
            return;
        }

        public override void HideWidget()
        {
            base.HideWidget();
            m_Mesh.Clear();
        }
    }
}
