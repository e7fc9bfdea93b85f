/*
 * Base for axis widgets that map a value range [min, max] onto a RectTransform length. It keeps
 * scaling = Size / Range up to date when the bounds or the rect size change, and converts between
 * axis values and local or world positions. Line drawing goes to a sibling IAxisWidgetDrawer found
 * in SetUpWidget. Labels are copies of a prefab under LabelsContainer, one per tick. Subclasses
 * supply the orientation through Position, Scale, Size, Offset and Padding.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Widgets
{
    [RequireComponent(typeof(IAxisWidgetDrawer))]
    public abstract class AbstractAxisWidget : AbstractWidget, IAxisWidget
    {
        /// <summary>
        /// Local units per axis unit; for example, Size 200 with min 0 and max 10 gives 20.
        /// </summary>
        [SerializeField] [HideInInspector] protected float scaling;

        [Header("Axis references")]
        public RectTransform DrawingArea;
        public GridLayoutGroup LabelsContainer;
        public GameObject AxisLabelPrefab;

        [SerializeField] [Header("Axis customization")]
        private float min = 0f;
        [SerializeField] private float max = 1f;

        /// <summary>
        /// Kept at 2 or more because tick math divides by ticksNumber - 1.
        /// </summary>
        [SerializeField] private int ticksNumber = 2;
        [SerializeField] private float ticksSize = 5; 
        [SerializeField] private float labelsOffset = DEFAULT_LABELS_OFFSET;
        [SerializeField] private float labelsPadding = DEFAULT_LABELS_PADDING;

        public bool DisplayAxis = true;
        public bool DisplayLabels = true;
        public bool DisplayTicks = true;
        
        public ILabelsFormatter LabelsFormatter { get; set; } = new BasicLabelsFormatter();
        public IAxisWidgetDrawer AxisWidgetDrawer { get; private set; }

        public event Action OnBoundChanged;

        public float Min
        {
            get => min; 
            set
            {
                // Clamped to stay below max: with max 1, setting 3 gives 0. Scaling and the event
                // change only when the value really changes.
                value = value >= max ? max - 1 : value;
                if (min != value)
                {
                    min = value;
                    UpdateScaling();
                    OnBoundChanged?.Invoke();
                }
            }
        }

        public float Max
        {
            get => max; 
            set
            {
                // Clamped to stay above min: with min 0, setting -4 gives 1.
                value = value <= min ? min + 1 : value;
                if (max != value)
                {
                    max = value;
                    UpdateScaling();
                    OnBoundChanged?.Invoke();
                }
            }
        }

        public int TicksNumber
        {
            get => ticksNumber;
            set => ticksNumber = value < 2 ? 2 : value;
        }

        public float LabelsOffset
        {
            get => labelsOffset;
            // Negative values become 0; the value is stored and also pushed into the subclass
            // Offset.
            set => Offset = labelsOffset = value < 0 ? 0 : value;
        }

        public float LabelsPadding
        {
            get => labelsPadding; 
            // No clamp; the value is stored and pushed to the subclass Padding.
            set => Padding = labelsPadding = value;
        }

        public float TicksSize
        {
            get => ticksSize;
            set => ticksSize = value < 0 ? 0 : value;
        }

        protected const float DEFAULT_LABELS_PADDING = 5;
        protected const float DEFAULT_LABELS_OFFSET = 25;

        protected abstract float Offset { get; set; }
        protected abstract float Padding { get; set; }
        public abstract float Position { get; }
        public abstract float Scale { get; }
        public abstract float Size { get; }

        protected abstract void UpdateAxisLocation();

        /// <summary>
        /// Example: min 0, max 10 and 3 ticks give an interval of 5.
        /// </summary>
        public float TicksInterval => Range / (ticksNumber - 1);
        public float TicksSpacing => Size / (ticksNumber - 1);
        public float Range => max - min;

        private void UpdateScaling() => scaling = Size / Range;

        public void SetBounds(float min, float max)
        {
            // Rejects an invalid pair outright, unlike Min and Max, which clamp. Setting both at
            // once avoids clamping in between: moving from [0,1] to [5,10] through Min then Max
            // would first clamp Min to 0.
            if (min >= max) {
                return;
            }
            if (this.min == min && this.max == max) {
                return;
            }

            this.min = min;
            this.max = max;

            UpdateScaling();
            OnBoundChanged?.Invoke();
        }

        /// <summary>
        /// Inverse of AxisValueToLocalPosition: with min 2 and scaling 20, local position 40 gives
        /// 4.
        /// </summary>
        public float LocalPositionToAxisValue(float localPosition) => localPosition / scaling + min;
        public float AxisValueToLocalPosition(float value) => (value - min) * scaling;

        /// <summary>
        /// World-space version: subtracts Position and also divides by the lossy Scale.
        /// </summary>
        public float PositionToAxisValue(float position) => (position - Position) / (scaling * Scale) + min;
        public float AxisValueToPosition(float value) => (value - min) * scaling * Scale + Position;

        public float RangeToLocalSize(float range) => scaling * range;
        public float LocalSizeToRange(float localSize) => localSize / scaling;

        public float RangeToSize(float range) => scaling * Scale * range;
        public float SizeToRange(float size) => size / (scaling * Scale);

        protected override void SetUpWidget()
        {
            if(!DrawingArea)
                Debug.LogError("AbstractAxisWidget : missing DrawingArea reference.");
            if(!AxisLabelPrefab)
                Debug.LogError("AbstractAxisWidget : missing AxisLabelPrefab reference.");

            // A prefab asset has no scene name, so a hidden copy is made under this widget and
            // used as the label template.
            if (AxisLabelPrefab.scene.name == null) 
            {
                AxisLabelPrefab = Instantiate(AxisLabelPrefab, transform, false);
                AxisLabelPrefab.name = "Label";
                AxisLabelPrefab.SetActive(false);
            }

            // Passes the serialized values back through their setters so out-of-range values are
            // clamped and LabelsOffset reaches Offset.
            TicksNumber = ticksNumber;
            Max = max;
            Min = min;
            LabelsOffset = labelsOffset;
            TicksSize = ticksSize;

            AxisWidgetDrawer = GetComponent<IAxisWidgetDrawer>();
            
            if (AxisWidgetDrawer != null)
                AxisWidgetDrawer.Initialize();
            else
                Debug.LogError("AbstractAxisWidget : a IAxisWidgetDrawer must be attached on this axis widget.");
        }

        public override void ResetWidget()
        {
            // Fetches the drawer when SetUpWidget has not set it yet.
            if (AxisWidgetDrawer == null) {
                AxisWidgetDrawer = GetComponent<IAxisWidgetDrawer>();
            }
            AxisWidgetDrawer.ResetWidget();
        }
        
        /// <summary>
        /// Inspector edits are corrected on the fields directly for min and labelsOffset, so no
        /// event fires.
        /// </summary>
        protected virtual void OnValidate()
        {
            if (min >= max)
                min = max - 1;

            TicksNumber = ticksNumber;

            if (labelsOffset < 0)
                labelsOffset = 0;

            TicksSize = ticksSize;
        }

        protected override void OnRectTransformDimensionsChange()
        {
            // The rect size feeds Size, so scaling must follow it.
            UpdateScaling();
            base.OnRectTransformDimensionsChange();
        }

        #region Show / Draw / Update

        /// <summary>
        /// When labels are hidden, existing label objects are destroyed rather than deactivated.
        /// </summary>
        public void DrawLabels()
        {
            if (DisplayLabels)
                GenerateLabels();
            else
                if (LabelsContainer.transform.childCount != 0)
                    LabelsContainer.transform.DestroyChildren();
        }

        protected virtual void GenerateLabels()
        {
            // Reuses existing children first and relabels them, then destroys extras or adds
            // missing ones, continuing pos. For example, with 5 ticks and 3 children, 3 are
            // relabeled and 2 are added at 3 and 4 spacings.
            var pos = 0f;
            var space = TicksSpacing;
            var end = Math.Min(TicksNumber, LabelsContainer.transform.childCount);

            for (var c = 0; c < end; c++)
            {
                LabelsContainer.transform.GetChild(c).GetComponentInChildren<Text>().text = LabelsFormatter.Format(LocalPositionToAxisValue(pos));
                pos += space;
            }

            if (TicksNumber < LabelsContainer.transform.childCount)
            {
                for (int c = LabelsContainer.transform.childCount - 1; c >= TicksNumber; c--)
                    Destroy(LabelsContainer.transform.GetChild(c).gameObject);
            }
            else
            {
                for (var c = TicksNumber - LabelsContainer.transform.childCount; c > 0; c--)
                {
                    var label = Instantiate(AxisLabelPrefab, LabelsContainer.transform, false);
                    label.GetComponentInChildren<Text>().text = LabelsFormatter.Format(LocalPositionToAxisValue(pos));
                    label.SetActive(true);
                    pos += space;
                }
            }
        }

        public override void DrawWidget()
        {
            AxisWidgetDrawer.DrawWidget();
        }

        public override void UpdateWidget()
        {
            DrawLabels();
            AxisWidgetDrawer.UpdateWidget();
        }

        /// <summary>
        /// Show restores the drawing-area offset to LabelsOffset, and Hide sets it to 0.
        /// </summary>
        protected override void Show()
        {
            base.Show();
            AxisWidgetDrawer.ShowWidget();
            Offset = labelsOffset;
            LabelsContainer.gameObject.SetActive(true);
        }

        protected override void Hide()
        {
            LabelsContainer.gameObject.SetActive(false);
            Offset = 0;
            AxisWidgetDrawer.HideWidget();
            base.Hide();
        }

        #endregion
    }
}
