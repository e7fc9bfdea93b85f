// Stand-in for the engine's GridLayoutGroup (UnityEngine.UI): fixed-size cells in rows and columns.
namespace UnityEngine.UI
{
    /// <summary>Lays children out in a grid of cells of cellSize, filled row by row.</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        /// <summary>Corner where the first cell is placed.</summary>
        public enum Corner
        {
            UpperLeft = 0,
            UpperRight = 1,
            LowerLeft = 2,
            LowerRight = 3
        }

        /// <summary>Limit on the number of columns or rows.</summary>
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        [SerializeField]
        protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField]
        protected Vector2 m_CellSize = new Vector2(100f, 100f);
        /// <summary>
        /// Unity's GridLayoutGroup also exposes this value through a public spacing property; this
        /// stub has no such property, so spacing can only come from serialized data.
        /// </summary>
        [SerializeField]
        protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField]
        protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField]
        protected int m_ConstraintCount = 2;

        /// <summary>Corner of the first cell.</summary>
        public Corner startCorner
        {
            get { return m_StartCorner; }
            set { SetProperty(ref m_StartCorner, value); }
        }

        /// <summary>Size of every cell.</summary>
        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { SetProperty(ref m_CellSize, value); }
        }

        /// <summary>Whether the column or row count is fixed.</summary>
        public Constraint constraint
        {
            get { return m_Constraint; }
            set { SetProperty(ref m_Constraint, value); }
        }

        /// <summary>The fixed column or row count (at least 1).</summary>
        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { SetProperty(ref m_ConstraintCount, Mathf.Max(1, value)); }
        }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();

            int minColumns;
            int preferredColumns;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                minColumns = preferredColumns = m_ConstraintCount;
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                minColumns = preferredColumns = Mathf.CeilToInt(rectChildren.Count / (float)m_ConstraintCount - 0.001f);
            }
            else
            {
                minColumns = 1;
                preferredColumns = Mathf.CeilToInt(Mathf.Sqrt(rectChildren.Count));
            }

            SetLayoutInputForAxis(
                padding.horizontal + (cellSize.x + m_Spacing.x) * minColumns - m_Spacing.x,
                padding.horizontal + (cellSize.x + m_Spacing.x) * preferredColumns - m_Spacing.x,
                -1, 0);
        }

        public override void CalculateLayoutInputVertical()
        {
            int minRows;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                minRows = Mathf.CeilToInt(rectChildren.Count / (float)m_ConstraintCount - 0.001f);
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                minRows = m_ConstraintCount;
            }
            else
            {
                float width = rectTransform.rect.size.x;
                int cellCountX = Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + m_Spacing.x + 0.001f) / (cellSize.x + m_Spacing.x)));
                minRows = Mathf.CeilToInt(rectChildren.Count / (float)cellCountX);
            }

            float minSpace = padding.vertical + (cellSize.y + m_Spacing.y) * minRows - m_Spacing.y;
            SetLayoutInputForAxis(minSpace, minSpace, -1, 1);
        }

        public override void SetLayoutHorizontal()
        {
            SetCellsAlongAxis(0);
        }

        public override void SetLayoutVertical()
        {
            SetCellsAlongAxis(1);
        }

        private void SetCellsAlongAxis(int axis)
        {
            int childCount = rectChildren.Count;
            if (axis == 0)
            {
                // The horizontal pass only sizes the cells; both axes are placed in the vertical pass.
                foreach (RectTransform child in rectChildren)
                {
                    child.anchorMin = Vector2.up;
                    child.anchorMax = Vector2.up;
                    child.sizeDelta = cellSize;
                }
                return;
            }

            float width = rectTransform.rect.size.x;
            float height = rectTransform.rect.size.y;

            int cellCountX = 1;
            int cellCountY = 1;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                cellCountX = m_ConstraintCount;
                if (childCount > cellCountX)
                {
                    cellCountY = childCount / cellCountX + (childCount % cellCountX > 0 ? 1 : 0);
                }
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                cellCountY = m_ConstraintCount;
                if (childCount > cellCountY)
                {
                    cellCountX = childCount / cellCountY + (childCount % cellCountY > 0 ? 1 : 0);
                }
            }
            else
            {
                cellCountX = cellSize.x + m_Spacing.x <= 0
                    ? int.MaxValue
                    : Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + m_Spacing.x + 0.001f) / (cellSize.x + m_Spacing.x)));
                cellCountY = cellSize.y + m_Spacing.y <= 0
                    ? int.MaxValue
                    : Mathf.Max(1, Mathf.FloorToInt((height - padding.vertical + m_Spacing.y + 0.001f) / (cellSize.y + m_Spacing.y)));
            }

            int cornerX = (int)startCorner % 2;
            int cornerY = (int)startCorner / 2;

            // Cells are filled along rows first.
            int cellsPerMainAxis = cellCountX;
            // Unity's GridLayoutGroup also has a startAxis setting that, when vertical, fills
            // columns first and counts cellsPerMainAxis from cellCountY; this stub has no such
            // setting, so children always fill rows of cellCountX first and the row count is
            // derived from that.
            int actualCellCountX = Mathf.Clamp(cellCountX, 1, childCount);
            int actualCellCountY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(childCount / (float)cellsPerMainAxis));

            var requiredSpace = new Vector2(
                actualCellCountX * cellSize.x + (actualCellCountX - 1) * m_Spacing.x,
                actualCellCountY * cellSize.y + (actualCellCountY - 1) * m_Spacing.y);
            var startOffset = new Vector2(GetStartOffset(0, requiredSpace.x), GetStartOffset(1, requiredSpace.y));

            for (int i = 0; i < childCount; i++)
            {
                int positionX = i % cellsPerMainAxis;
                int positionY = i / cellsPerMainAxis;
                if (cornerX == 1)
                {
                    positionX = actualCellCountX - 1 - positionX;
                }
                if (cornerY == 1)
                {
                    positionY = actualCellCountY - 1 - positionY;
                }
                SetChildAlongAxis(rectChildren[i], 0, startOffset.x + (cellSize[0] + m_Spacing[0]) * positionX, cellSize[0]);
                SetChildAlongAxis(rectChildren[i], 1, startOffset.y + (cellSize[1] + m_Spacing[1]) * positionY, cellSize[1]);
            }
        }
    }
}
