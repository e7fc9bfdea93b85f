// Stand-in for the vector-line drawing plug-in's VectorLine: keeps the line's points and settings and its canvas object; drawing is inert.
using System.Collections.Generic;
using UnityEngine;

namespace CYTATOR.Syverio.Tools
{
    /// <summary>
    /// A 2D line made of screen points, shown by its own RectTransform object on a canvas. Nothing
    /// is rendered; the points, sizes and settings are kept as given.
    /// </summary>
    public class VectorLine
    {
        private readonly List<Vector2> m_Points2;
        private readonly LineType m_LineType;
        private readonly GameObject m_GameObject;
        private readonly RectTransform m_RectTransform;
        private bool m_Active = true;

        /// <summary>
        /// Creates the line on the given point list, which the line keeps (not a copy), and its
        /// object named <paramref name="name"/>.
        /// </summary>
        public VectorLine(string name, List<Vector2> points, float width, LineType lineType = LineType.Continuous, Joins joins = Joins.None)
        {
            m_Points2 = points;
            lineWidth = width;
            m_LineType = lineType;
            m_GameObject = new GameObject(name, typeof(RectTransform));
            m_RectTransform = (RectTransform)m_GameObject.transform;
        }

        /// <summary>
        /// The points of the line; for a discrete line each pair is one segment.
        /// </summary>
        public List<Vector2> points2 => m_Points2;

        /// <summary>
        /// Line width in pixels.
        /// </summary>
        public float lineWidth { get; set; }

        /// <summary>
        /// Length in pixels the segment ends are extended by.
        /// </summary>
        public float capLength { get; set; }

        /// <summary>
        /// Colour of the whole line.
        /// </summary>
        public Color color { get; set; } = Color.white;

        /// <summary>
        /// Texture applied along the line.
        /// </summary>
        public Texture texture { get; set; }

        /// <summary>
        /// Whether the line is shown; its object is activated or deactivated with it.
        /// </summary>
        public bool active
        {
            get => m_Active;
            set
            {
                m_Active = value;
                if (m_GameObject != null)
                {
                    m_GameObject.SetActive(value);
                }
            }
        }

        /// <summary>
        /// The transform of the line's object.
        /// </summary>
        public RectTransform rectTransform => m_RectTransform;

        /// <summary>
        /// Moves the line's object under <paramref name="canvas"/>.
        /// </summary>
        public void SetCanvas(Canvas canvas, bool worldPositionStays)
        {
            m_RectTransform.SetParent(canvas.transform, worldPositionStays);
        }

        /// <summary>
        /// Draws the line (inert).
        /// </summary>
        public void Draw()
        {
        }

        /// <summary>
        /// Replaces the points with the outline of <paramref name="rect"/>, counter-clockwise from
        /// (xMin, yMin): five points closing the loop for a continuous line, four point pairs for a
        /// discrete line.
        /// </summary>
        public void MakeRect(Rect rect)
        {
            Vector2 a = new Vector2(rect.xMin, rect.yMin);
            Vector2 b = new Vector2(rect.xMax, rect.yMin);
            Vector2 c = new Vector2(rect.xMax, rect.yMax);
            Vector2 d = new Vector2(rect.xMin, rect.yMax);
            m_Points2.Clear();
            if (m_LineType == LineType.Discrete)
            {
                m_Points2.AddRange(new[] { a, b, b, c, c, d, d, a });
            }
            else
            {
                m_Points2.AddRange(new[] { a, b, c, d, a });
            }
        }

        /// <summary>
        /// Destroys the line's object and sets <paramref name="line"/> to null.
        /// </summary>
        public static void Destroy(ref VectorLine line)
        {
            if (line != null && line.m_GameObject != null)
            {
                UnityEngine.Object.Destroy(line.m_GameObject);
            }
            line = null;
        }
    }
}
