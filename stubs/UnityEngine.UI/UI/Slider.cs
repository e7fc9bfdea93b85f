// Stand-in for the engine's Slider (UnityEngine.UI): clamped value with whole-number rounding, change-only events, fill/handle anchors and pointer dragging.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A value between minValue and maxValue. A new value invokes onValueChanged;
    /// SetValueWithoutNotify does not. Fill and handle anchors follow the value; pressing or
    /// dragging with the left button moves the value to the pointer.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Slider : Selectable, IDragHandler
    {
        /// <summary>Direction in which the value grows.</summary>
        public enum Direction
        {
            LeftToRight = 0,
            RightToLeft = 1,
            BottomToTop = 2,
            TopToBottom = 3
        }

        /// <summary>Event of a value change.</summary>
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private RectTransform m_FillRect;
        [SerializeField]
        private RectTransform m_HandleRect;
        [SerializeField]
        private Direction m_Direction = Direction.LeftToRight;
        [SerializeField]
        private float m_MinValue;
        [SerializeField]
        private float m_MaxValue = 1f;
        [SerializeField]
        private bool m_WholeNumbers;
        [SerializeField]
        protected float m_Value;
        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        private Image m_FillImage;
        private RectTransform m_FillContainerRect;
        private RectTransform m_HandleContainerRect;
        private Vector2 m_Offset = Vector2.zero;

        /// <summary>Rectangle stretched from the start to the value.</summary>
        public RectTransform fillRect
        {
            get { return m_FillRect; }
            set
            {
                if (m_FillRect == value)
                {
                    return;
                }
                m_FillRect = value;
                UpdateCachedReferences();
                UpdateVisuals();
            }
        }

        /// <summary>Rectangle placed at the value.</summary>
        public RectTransform handleRect
        {
            get { return m_HandleRect; }
            set
            {
                if (m_HandleRect == value)
                {
                    return;
                }
                m_HandleRect = value;
                UpdateCachedReferences();
                UpdateVisuals();
            }
        }

        /// <summary>Direction in which the value grows.</summary>
        public Direction direction
        {
            get { return m_Direction; }
            set
            {
                if (m_Direction == value)
                {
                    return;
                }
                m_Direction = value;
                UpdateVisuals();
            }
        }

        /// <summary>Lowest value; the value is re-clamped (and notified) when it changes.</summary>
        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value)
                {
                    return;
                }
                m_MinValue = value;
                Set(m_Value);
                UpdateVisuals();
            }
        }

        /// <summary>Highest value; the value is re-clamped (and notified) when it changes.</summary>
        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value)
                {
                    return;
                }
                m_MaxValue = value;
                Set(m_Value);
                UpdateVisuals();
            }
        }

        /// <summary>Whether the value is rounded to whole numbers.</summary>
        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set
            {
                if (m_WholeNumbers == value)
                {
                    return;
                }
                m_WholeNumbers = value;
                Set(m_Value);
                UpdateVisuals();
            }
        }

        /// <summary>The value, clamped to minValue..maxValue (and rounded with wholeNumbers).</summary>
        public virtual float value
        {
            get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        /// <summary>Sets the value without invoking onValueChanged.</summary>
        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        /// <summary>The value mapped to 0..1 (0 when minValue equals maxValue).</summary>
        public float normalizedValue
        {
            get
            {
                if (Mathf.Approximately(minValue, maxValue))
                {
                    return 0f;
                }
                return Mathf.InverseLerp(minValue, maxValue, value);
            }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }

        /// <summary>Invoked with the new value.</summary>
        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        private Axis axis
        {
            get { return (m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft) ? Axis.Horizontal : Axis.Vertical; }
        }

        private bool reverseValue
        {
            get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; }
        }

        private enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateCachedReferences();
            Set(m_Value, false);
            UpdateVisuals();
        }

        private void UpdateCachedReferences()
        {
            if (m_FillRect && m_FillRect != transform)
            {
                m_FillImage = m_FillRect.GetComponent<Image>();
                m_FillContainerRect = m_FillRect.parent != null ? m_FillRect.parent.GetComponent<RectTransform>() : null;
            }
            else
            {
                m_FillRect = null;
                m_FillContainerRect = null;
                m_FillImage = null;
            }

            if (m_HandleRect && m_HandleRect != transform)
            {
                m_HandleContainerRect = m_HandleRect.parent != null ? m_HandleRect.parent.GetComponent<RectTransform>() : null;
            }
            else
            {
                m_HandleRect = null;
                m_HandleContainerRect = null;
            }
        }

        private float ClampValue(float input)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers)
            {
                newValue = Mathf.Round(newValue);
            }
            return newValue;
        }

        /// <summary>Stores the clamped value; does nothing when it is unchanged.</summary>
        protected virtual void Set(float input, bool sendCallback = true)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            UpdateVisuals();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(newValue);
            }
        }

        // Moves the fill and handle anchors to the normalized value.
        private void UpdateVisuals()
        {
            int axisIndex = (int)axis;
            if (m_FillContainerRect != null)
            {
                Vector2 anchorMin = Vector2.zero;
                Vector2 anchorMax = Vector2.one;
                if (m_FillImage != null && m_FillImage.type == Image.Type.Filled)
                {
                    m_FillImage.fillAmount = normalizedValue;
                }
                else if (reverseValue)
                {
                    anchorMin[axisIndex] = 1f - normalizedValue;
                }
                else
                {
                    anchorMax[axisIndex] = normalizedValue;
                }
                m_FillRect.anchorMin = anchorMin;
                m_FillRect.anchorMax = anchorMax;
            }

            if (m_HandleContainerRect != null)
            {
                Vector2 anchorMin = Vector2.zero;
                Vector2 anchorMax = Vector2.one;
                anchorMin[axisIndex] = anchorMax[axisIndex] = reverseValue ? (1f - normalizedValue) : normalizedValue;
                m_HandleRect.anchorMin = anchorMin;
                m_HandleRect.anchorMax = anchorMax;
            }
        }

        // Sets the value from the pointer position in the handle (or fill) container.
        private void UpdateDrag(PointerEventData eventData, Camera cam)
        {
            RectTransform clickRect = m_HandleContainerRect != null ? m_HandleContainerRect : m_FillContainerRect;
            int axisIndex = (int)axis;
            if (clickRect != null && clickRect.rect.size[axisIndex] > 0f)
            {
                if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(clickRect, eventData.position, cam, out Vector2 localCursor))
                {
                    return;
                }
                localCursor -= clickRect.rect.position;
                float val = Mathf.Clamp01((localCursor - m_Offset)[axisIndex] / clickRect.rect.size[axisIndex]);
                normalizedValue = reverseValue ? 1f - val : val;
            }
        }

        private bool MayDrag(PointerEventData eventData)
        {
            return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;
        }

        /// <summary>
        /// Left button: presses the slider; a press outside the handle moves the value to the
        /// pointer, a press on the handle keeps the grab offset.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!MayDrag(eventData))
            {
                return;
            }
            base.OnPointerDown(eventData);

            m_Offset = Vector2.zero;
            if (m_HandleContainerRect != null && RectTransformUtility.RectangleContainsScreenPoint(m_HandleRect, eventData.position, eventData.pressEventCamera))
            {
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_HandleRect, eventData.position, eventData.pressEventCamera, out Vector2 localMousePos))
                {
                    m_Offset = localMousePos;
                }
            }
            else
            {
                UpdateDrag(eventData, eventData.pressEventCamera);
            }
        }

        /// <summary>Left button: moves the value to the pointer.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!MayDrag(eventData))
            {
                return;
            }
            UpdateDrag(eventData, eventData.pressEventCamera);
        }
    }
}
