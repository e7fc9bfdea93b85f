/*
 * Builds a text table at runtime from a prefab. SetUp fixes the column widths, an optional header
 * row sits directly under the viewport, and data rows go into RowsContainer. Each cell is a clone
 * of CellPrefab with a Text as its first child. Grid lines are one discrete vector line on the
 * table's Canvas, redrawn at the end of a frame after the rect changes size. SetUp must run before
 * any header or row is added, since cell widths and lines read ColumnWidths.
 */
using CYTATOR.Syverio.Tools;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(Canvas))]
    public class Table : MonoBehaviour
    {
        #region Structures
        [System.Serializable]
        public struct CellStyle
        {
            public RectOffset Padding;
            public Font Font;
            public int FontSize;
            public Color TextColor;
            public TextAnchor TextAlignment;
            /// <summary>
            /// A null background leaves the cell's current background as it is.
            /// </summary>
            public Color? BackgroundColor;

            public CellStyle(RectOffset padding, Font font, int fontSize, Color textColor, TextAnchor textAlignment, Color? backgroundColor)
            {
                Padding = padding;
                Font = font;
                FontSize = fontSize;
                TextColor = textColor;
                TextAlignment = textAlignment;
                BackgroundColor = backgroundColor;
            }

            public CellStyle(CellStyle copy)
            {
                Padding = copy.Padding;
                Font = copy.Font;
                FontSize = copy.FontSize;
                TextColor = copy.TextColor;
                TextAlignment = copy.TextAlignment;
                BackgroundColor = copy.BackgroundColor;
            }
        }
        public struct CellConfiguration
        {
            public string Text;
            /// <summary>
            /// Null means the cell keeps the style it cloned from CellPrefab.
            /// </summary>
            public CellStyle? CellStyle;

            public CellConfiguration(string text, CellStyle? cellStyle = null)
            {
                this.Text = text;
                this.CellStyle = cellStyle;
            }
            public CellConfiguration(string text, RectOffset padding, Font font, int fontSize, Color textColor, TextAnchor textAlignment, Color? backgroundColor)
            {
                this.Text = text;
                this.CellStyle = new CellStyle(padding, font, fontSize, textColor, textAlignment, backgroundColor);
            }

        }
        #endregion

        #region Fields
        /// <summary>
        /// Shared by all tables and loaded from Resources on first use.
        /// </summary>
        private static GameObject tablePrefab;
        public HorizontalLayoutGroup RowPrefab, CellPrefab;
        private RectTransform viewport;
        public RectTransform RowsContainer;
        private RectTransform header;
        private VectorLine tableLines;
        public float LineWidth = 1f;
        public Color LineColor = Color.black;
        /// <summary>
        /// Set while a redraw is scheduled, so several size changes in one frame cause only one
        /// redraw.
        /// </summary>
        private bool linesDirty = false;
        [SerializeField]
        private CellStyle defaultCellStyle = new CellStyle(null, null, 20, Color.black, TextAnchor.MiddleLeft, null);
        #endregion

        #region Properties
        public float[] ColumnWidths { get; private set; }
        public float Width { get; private set; }
        public float Height => viewport.sizeDelta.y;
        /// <summary>
        /// True only after SetUp has assigned the column widths.
        /// </summary>
        public bool Initialized => ColumnWidths != null;
        public CellStyle DefaultCellStyle
        {
            get => defaultCellStyle;
            set
            {
                defaultCellStyle = value;
                // Styling the prefab makes every cell cloned afterwards start with this style.
                ApplyStyle(CellPrefab.transform, value);
            }
        }

        private static GameObject TablePrefab
        {
            get
            {
                if(!tablePrefab)
                {
                    // A failed load is logged, null is returned, and the next access tries again.
                    if (!(tablePrefab = Resources.Load<GameObject>("Prefabs/UI/Table")))
                    {
                        Debug.LogError("Table : unable to find the table prefab.");
                    }
                }
                return tablePrefab;
            }
        }
        #endregion

        #region MonoBehaviour methods
        private void Awake()
        {
            viewport = (RectTransform)transform;
            // Reassigning pushes the serialized style onto CellPrefab before any cell is cloned.
            DefaultCellStyle = defaultCellStyle;
        }
        private void OnRectTransformDimensionsChange()
        {
            // Resizes before SetUp are ignored, since there are no lines yet.
            if (isActiveAndEnabled && Initialized && !linesDirty)
            {
                linesDirty = true;
                this.StartEndOfFrameCoroutine(LateUpdateWork);
            }
        }
        #endregion

        #region Public methods
        public void SetUp(params float[] widths)
        {
            ColumnWidths = widths;
            Width = widths.Sum();

            // A discrete line takes its points in pairs, each pair one segment, and
            // UpdateTableLines builds the grid that way.
            tableLines = new VectorLine("VectorLine", new List<Vector2>(), LineWidth, LineType.Discrete, Joins.None)
            {
                capLength = LineWidth/2,
                color = LineColor
            };

            tableLines.SetCanvas(GetComponent<Canvas>(), false);

            // As the last sibling, the lines are drawn over the cells.
            tableLines.rectTransform.SetAsLastSibling();
        }
        public void AddHeader(params CellConfiguration[] cellConfigurations)
        {
            header = (RectTransform)Instantiate(RowPrefab, viewport).transform;
            header.gameObject.name = "Header";
            header.gameObject.SetActive(true);
            // As the first sibling, the header stays above the rows. It is not in RowsContainer,
            // so Cell indices skip it.
            header.SetAsFirstSibling();
            RectTransform cell;
            for (int i = 0; i < cellConfigurations.Length; i++)
            {
                cell = (RectTransform)Instantiate(CellPrefab, header).transform;
                // Each cell takes its column's width, so there can be no more cells than
                // ColumnWidths entries.
                cell.sizeDelta = new Vector2(ColumnWidths[i], cell.sizeDelta.y);

                cell.GetChild(0).GetComponent<Text>().text = cellConfigurations[i].Text;
                cell.gameObject.SetActive(true);

                if (cellConfigurations[i].CellStyle.HasValue)
                {
                    ApplyStyle(cell, cellConfigurations[i].CellStyle.Value);
                }
            }
        }
        public void AddHeader(CellStyle? cellStyle, params string[] labels)
        {
            CellConfiguration[] cellConfigurations = new CellConfiguration[labels.Length];
            for (int i = 0; i < labels.Length; i++)
            {
                // Every label gets the same optional style.
                cellConfigurations[i].Text = labels[i];
                cellConfigurations[i].CellStyle = cellStyle;
            }
            AddHeader(cellConfigurations);
        }
        public void AddHeader(params string[] labels)
        {
            AddHeader(null, labels);
        }

        public void AddRow(params CellConfiguration[] cellConfigurations)
        {
            RectTransform cell;
            Transform row = Instantiate(RowPrefab, RowsContainer).transform;
            row.gameObject.SetActive(true);

            for (int i = 0; i < cellConfigurations.Length; i++)
            {
                cell = (RectTransform)Instantiate(CellPrefab, row).transform;
                cell.sizeDelta = new Vector2(ColumnWidths[i], cell.sizeDelta.y);
                cell.GetChild(0).GetComponent<Text>().text = cellConfigurations[i].Text;
                if (cellConfigurations[i].CellStyle.HasValue)
                {
                    ApplyStyle(cell, cellConfigurations[i].CellStyle.Value);
                }
                cell.gameObject.SetActive(true);
            }
        }
        public void AddRow(CellStyle? cellStyle, params string[] texts)
        {

            CellConfiguration[] cellConfigurations = new CellConfiguration[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                cellConfigurations[i].Text = texts[i];
                cellConfigurations[i].CellStyle = cellStyle;
            }
            AddRow(cellConfigurations);
        }
        public void AddRow(params string[] texts)
        {
            AddRow(null, texts);
        }

        public void UpdateTableLines()
        {
            List<Vector2> points = this.tableLines.points2;

            // y starts at the top edge, Height, and moves down one row height at a time.
            float y = Height, x = 0;
            points.Clear();

            // Top border and left border, as two point pairs.
            points.Add(new Vector2(0, y));
            points.Add(new Vector2(Width, y));
            points.Add(new Vector2(x, 0));
            points.Add(new Vector2(x, Height));

            if (header)
            {
                y -= header.sizeDelta.y;
                points.Add(new Vector2(0, y));
                points.Add(new Vector2(Width, y));
            }

            // Each row adds a full-width line at its lower edge, with rows taken in sibling order.
            foreach (RectTransform row in RowsContainer)
            {
                y -= row.sizeDelta.y;
                points.Add(new Vector2(0, y));
                points.Add(new Vector2(Width, y));
            }

            // Each column adds a vertical line at its right edge. For example, widths 100 and 50
            // give lines at x 100 and 150, plus the left border at 0.
            foreach (float w in ColumnWidths)
            {
                x += w;
                points.Add(new Vector2(x, 0));
                points.Add(new Vector2(x, Height));
            }

            tableLines.Draw();
        }

        private void LateUpdateWork()
        {
            UpdateTableLines();
            // Cleared after drawing so that the next resize can schedule another redraw.
            linesDirty = false;
        }

        private void ApplyStyle(Transform cell, CellStyle cellStyle)
        {
            Text text = cell.GetChild(0).GetComponent<Text>();
            // A cell needs a HorizontalLayoutGroup for padding and a Text as its first child.
            cell.GetComponent<HorizontalLayoutGroup>().padding = cellStyle.Padding;
            text.color = cellStyle.TextColor;
            text.font = cellStyle.Font;
            text.fontSize = cellStyle.FontSize;
            text.alignment = cellStyle.TextAlignment;

            if (cellStyle.BackgroundColor.HasValue)
            {
                cell.gameObject.GetAddComponent<Image>().color = cellStyle.BackgroundColor.Value;
            }
        }

        public void ApplyStyle(int i, int j, CellStyle cellStyle)
        {
            ApplyStyle(Cell(i, j), cellStyle);
        }

        /// <summary>
        /// i is the row within RowsContainer and j is the column, so the header is never indexed.
        /// </summary>
        public string this[int i, int j]
        {
            get => CellText(i, j).text;
            set => CellText(i, j).text = value;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Transform Cell(int i, int j)
        {
            return RowsContainer.GetChild(i).GetChild(j);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Text CellText(int i, int j)
        {
            return Cell(i, j).GetChild(0).GetComponent<Text>();
        }
        #endregion

        #region Static methods
        public static Table Create(Transform parent)
        {
            // Instantiated without keeping world position, then the first Table in the new
            // object's hierarchy is returned.
            return Instantiate(TablePrefab, parent, false).GetComponentInChildren<Table>();
        }

        /// <summary>
        /// Same as above, but also returns the instantiated root object.
        /// </summary>
        public static Table Create(Transform parent, out GameObject tableObject)
        {
            tableObject = Instantiate(TablePrefab, parent, false);
            return tableObject.GetComponentInChildren<Table>();
        }
        #endregion
    }

}
