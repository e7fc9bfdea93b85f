/*
 * A vertical axis whose labels sit in a one-column grid on the left or right of the widget. Set-up
 * builds the label container when none is assigned, applies the padding and places the container
 * for the chosen side. Padding and Offset write one value to the left or right edge of the
 * container or drawing area, depending on location, so switching sides moves them to the new edge.
 * Position, Scale and Size read the vertical parts of the transform and rect.
 */
using UnityEngine;
using UnityEngine.UI;
namespace CYTATOR.Syverio.Widgets
{
    [AddComponentMenu("UI/Widget/Vertical Axis")]
    public class VerticalAxisWidget : AbstractAxisWidget
    {
        #region Enums
        public enum Location
        {
            Left,
            Right
        }
        #endregion

        #region Parameters
        [SerializeField]
        private Location axisLocation = Location.Left;
        #endregion

        #region Properties
        public Location AxisLocation
        {
            get
            {
                return axisLocation;
            }
            set
            {
                if (axisLocation != value)
                {
                    // The offset is zeroed on the old side before the location changes, since
                    // Offset writes to whichever edge the current location selects.
                    Offset = 0f;
                    axisLocation = value;
                    // Padding is reapplied with the new location, so it lands in the container
                    // with that side's sign.
                    Padding = LabelsPadding;
                    UpdateAxisLocation();
                }
                // Runs even when the location is unchanged, so setting the same side reapplies the
                // label offset.
                Offset = LabelsOffset;
            }
        }

        protected override float Padding
        {
            get
            {
                // The left side stores padding as a negative left value. For example, a padding of
                // 10 is kept as -10 and read back as 10. The setter truncates to an int, so 10.7
                // becomes 10.
                return axisLocation == Location.Left ? -LabelsContainer.padding.left : LabelsContainer.padding.left;
            }
            set
            {
                LabelsContainer.padding = new RectOffset(axisLocation == Location.Left ? -(int) value : (int) value, 0, 0, 0);
            }
        }

        protected override float Offset
        {
            get
            {
                return axisLocation == Location.Left ? DrawingArea.GetLeftOffset() : DrawingArea.GetRightOffset();
            }
            set
            {
                if (axisLocation == Location.Left)
                {
                    DrawingArea.SetLeftOffset(value);
                }
                else
                {
                    DrawingArea.SetRightOffset(value);
                }
            }
        }

        public override float Position
        {
            get
            {
                return transform.position.y;
            }
        }

        public override float Scale
        {
            get
            {
                return transform.lossyScale.y;
            }
        }

        public override float Size
        {
            get
            {
                return ((RectTransform) transform).rect.height;
            }
        }
        #endregion

        #region Behaviour
        protected override void SetUpWidget()
        {
            base.SetUpWidget();
            if (!LabelsContainer)
            {
                // Built only when no container is assigned: a child with zero size delta, so it
                // fills its anchors, laid out in one column starting at the lower left.
                RectTransform labelsContainerUI = new GameObject("Labels").AddComponent<RectTransform>();
                LabelsContainer = labelsContainerUI.gameObject.AddComponent<GridLayoutGroup>();
                labelsContainerUI.SetParent(transform, false);
                labelsContainerUI.sizeDelta = Vector2.zero;
                LabelsContainer.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                LabelsContainer.constraintCount = 1;
                LabelsContainer.startCorner = GridLayoutGroup.Corner.LowerLeft;                
            }
            // Self-assignment pushes the current padding through the setter onto the container,
            // which may have just been built.
            LabelsPadding = LabelsPadding;
            UpdateAxisLocation();
        }

        protected override void UpdateAxisLocation()
        {
            RectTransform rectTransform = (RectTransform) LabelsContainer.transform;
            TextAnchor textAlignment;
            switch (axisLocation)
            {
                case Location.Left:
                    // Left side: anchored along the left edge with the pivot there, and text
                    // aligned right.
                    rectTransform.anchorMin = Vector2.zero;
                    rectTransform.anchorMax = Vector2.up;
                    rectTransform.pivot = new Vector2(0f, .5f);
                    textAlignment = TextAnchor.MiddleRight;
                    break;
                case Location.Right:
                    // Right side: anchored along the right edge with the pivot there, and text
                    // aligned left.
                    rectTransform.anchorMin = Vector2.right;
                    rectTransform.anchorMax = Vector2.one;
                    rectTransform.pivot = new Vector2(1f, .5f);
                    textAlignment = TextAnchor.MiddleLeft;
                    break;
                default:
                    textAlignment = TextAnchor.MiddleCenter;
                    break;
            }
            foreach (Transform label in LabelsContainer.transform)
            {
                label.GetComponentInChildren<Text>().alignment = textAlignment;
            }
            // The prefab gets the same alignment as the labels that already exist.
            AxisLabelPrefab.GetComponentInChildren<Text>().alignment = textAlignment;
        }

        /// <summary>
        /// Sets the top and bottom offsets to minus half the tick spacing, e.g. -20 for a spacing
        /// of 40. Each cell is made one spacing tall with zero width before the base class
        /// generates the labels.
        /// </summary>
        protected override void GenerateLabels()
        {
            ((RectTransform) LabelsContainer.transform).SetTopOffset(-TicksSpacing / 2f);
            ((RectTransform) LabelsContainer.transform).SetBottomOffset(-TicksSpacing / 2f);
            LabelsContainer.cellSize = new Vector2(0f, TicksSpacing);
            base.GenerateLabels();
        }
        #endregion
    }
}
