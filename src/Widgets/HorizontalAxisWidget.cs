/*
 * Horizontal axis that spans the rect width, with a row of labels below or above the drawing area.
 * Offset is the drawing area's inset on that side, and Padding is the label container's top
 * padding, negated for Top. SetUpWidget creates a one-row grid container anchored at the lower
 * left if none is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Widgets
{
    [AddComponentMenu("UI/Widget/Horizontal Axis")]
    public class HorizontalAxisWidget : AbstractAxisWidget
    {
        public enum Location
        {
            Bottom = 0,
            Top
        }

        [SerializeField] private Location axisLocation;
        public Location AxisLocation
        {
            get => axisLocation;
            set
            {
                // On a change, the old side's offset is zeroed before switching, then padding and
                // anchors follow the new side. Offset is reapplied even when the location is
                // unchanged.
                if(axisLocation != value)
                {
                    Offset = 0;
                    axisLocation = value;
                    Padding = LabelsPadding;
                    UpdateAxisLocation();
                }
                Offset = LabelsOffset;
            }
        }

        protected override float Padding
        {
            get => axisLocation == Location.Bottom ? LabelsContainer.padding.top : -LabelsContainer.padding.top;
            // With padding 5, Bottom stores top 5 and Top stores top -5; the getter negates it
            // back to 5.
            set => LabelsContainer.padding = new RectOffset(0, 0, axisLocation == Location.Bottom ? (int)value : -(int)value, 0);
        }
        protected override float Offset
        {
            get => axisLocation == Location.Bottom ? DrawingArea.GetBottomOffset() : DrawingArea.GetTopOffset();
            set
            {
                if (axisLocation == Location.Bottom)
                    DrawingArea.SetBottomOffset(value);
                else
                    DrawingArea.SetTopOffset(value);
            }
        }

        /// <summary>
        /// World X position and lossy X scale feed the base class's world-position conversions.
        /// </summary>
        public override float Position => transform.position.x;
        public override float Scale => transform.lossyScale.x;
        public override float Size => ((RectTransform)transform).rect.width;

        protected override void SetUpWidget()
        {
            base.SetUpWidget();

            if (!LabelsContainer)
            {
                var cont = new GameObject("Labels").AddComponent<RectTransform>();

                LabelsContainer = cont.gameObject.AddComponent<GridLayoutGroup>();
                cont.SetParent(transform, false);
                cont.sizeDelta = Vector2.zero;

                LabelsContainer.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                LabelsContainer.constraintCount = 1;
                LabelsContainer.startCorner = GridLayoutGroup.Corner.LowerLeft;
            }

            // Self-assignment pushes the serialized padding into the container.
            LabelsPadding = LabelsPadding;
            UpdateAxisLocation();
        }

        protected override void UpdateAxisLocation()
        {
            var rect = (RectTransform)LabelsContainer.transform;
            TextAnchor anchor;

            // Bottom anchors along the bottom edge with upper-aligned text; Top anchors along the
            // top edge with lower-aligned text.
            switch (axisLocation)
            {
                case Location.Bottom:
                    rect.anchorMin = Vector2.zero;
                    rect.anchorMax = Vector2.right;
                    rect.pivot = new Vector2(0.5f, 0);
                    anchor = TextAnchor.UpperCenter;
                    break;
                case Location.Top:
                    rect.anchorMin = Vector2.up;
                    rect.anchorMax = Vector2.one;
                    rect.pivot = new Vector2(0.5f, 1);
                    anchor = TextAnchor.LowerCenter;
                    break;
                default:
                    anchor = TextAnchor.MiddleCenter;
                    break;
            }

            // Updates existing labels and the template, so labels added later match.
            foreach (Transform child in LabelsContainer.transform)
                child.GetComponentInChildren<Text>().alignment = anchor;
            AxisLabelPrefab.GetComponentInChildren<Text>().alignment = anchor;
        }

        /// <summary>
        /// Each cell is one spacing wide, and the container extends half a spacing past each side
        /// so label centers sit on the ticks. With Size 200 and 5 ticks, the cells are 50 wide and
        /// centered at 0, 50, 100, 150 and 200.
        /// </summary>
        protected override void GenerateLabels()
        {
            ((RectTransform)LabelsContainer.transform).SetLeftOffset(-TicksSpacing / 2);
            ((RectTransform)LabelsContainer.transform).SetRightOffset(-TicksSpacing / 2);

            LabelsContainer.cellSize = new Vector2(TicksSpacing, 0);

            base.GenerateLabels();
        }
    }
}
