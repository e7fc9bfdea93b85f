/*
 * Base for an on-screen time range that lays itself out on the horizontal axis from a TimeRange
 * model and reacts to clicks and drags. Assigning Range moves the OnChanged subscription to the
 * new model and lays the component out at once. UpdateRange turns the begin and end times into a
 * local x and a width, then raises OnRectTransformChanged. The AbscissaConfiguration and the
 * RectTransform must be set before any layout runs. When a drag is released, the move is committed
 * by ApplyMove before the shared drag state is cleared.
 */
using CYTATOR.Syverio.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    public abstract class AbstractRangeComponent : AbstractRangeSelectable
    {
        TimeRange m_TimeRange;
        public TimeRange Range
        {
            get => m_TimeRange;
            set
            {
                // Unsubscribes from the previous model so it no longer drives this component's
                // layout.
                if (m_TimeRange != null)
                {
                    m_TimeRange.OnChanged -= UpdateRange;
                }
                m_TimeRange = value;

                if (m_TimeRange != null)
                {
                    m_TimeRange.OnChanged += UpdateRange;
                    // Lays the component out at once so it matches the new model without waiting
                    // for a change event.
                    UpdateRange();
                }
            }
        }

        [SerializeField] Text m_NameText;

        public string Name
        {
            set
            {
                m_NameText.text = value;
            }
            get
            {
                return m_NameText.text;
            }
        }

        public abstract bool Locked { get; }

        public virtual Color Color
        {
            get
            {
                return targetGraphic.color;
            }
            set
            {
                targetGraphic.color = value;
            }
        }

        public RectTransform RectTransform { get; protected set; }

        public float RangeLineWidth
        {
            get
            {
                // The parent must be a RectTransform; otherwise the cast yields null.
                return (transform.parent as RectTransform).rect.width;
            }
        }

        public AbscissaConfiguration AbscissaConfiguration { get; private set; }

        protected abstract bool IsSelected { get; }
        protected abstract Syverio.UI.ContextMenu ContextMenu { get; }

        public abstract void PrepareMove();
        public abstract void ApplyMove();

        public event System.Action OnRectTransformChanged;

        public override AbstractRangeComponent RangeComponent { get { return this; } }

        protected void SetUp(AbscissaConfiguration abscissaConfiguration)
        {
            AbscissaConfiguration = abscissaConfiguration;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Setting Range to null removes the OnChanged handler, so a destroyed component is not
            // called back.
            Range = null;
        }

        public void UpdateRange()
        {
            var abscissa = AbscissaConfiguration.Abscissa;
            // For example, a begin time mapped to local x 120 and an end time mapped to 180 give a
            // position of 120 and a width of 60.
            var position = abscissa.AxisValueToLocalPosition(Range.BeginTime);
            transform.localPosition = new Vector2(position, transform.localPosition.y);
            RectTransform.sizeDelta = new Vector2(abscissa.AxisValueToLocalPosition(Range.EndTime) - position, RectTransform.sizeDelta.y);
            OnRectTransformChanged?.Invoke();
        }

        public abstract void SelectRange();
        public abstract void DeselectRange();
        public abstract void SwitchSelection();

        public virtual void Destroy()
        {
            Object.Destroy(gameObject);
        }

        public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            switch (eventData.button)
            {
                // A left click toggles selection and a right click opens the context menu for this
                // component; other buttons are ignored.
                case UnityEngine.EventSystems.PointerEventData.InputButton.Left:
                    {
                        SwitchSelection();
                    }
                    break;
                case UnityEngine.EventSystems.PointerEventData.InputButton.Right:
                    {
                        ContextMenu.Open(this);
                    }
                    break;
            }
        }

        public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // The move is committed before the base call resets the shared drag state in
            // AbscissaConfiguration.
            ApplyMove();
            base.OnEndDrag(eventData);
        }

        public override float GetLeftBoundPosition()
        {
            return transform.localPosition.x;
        }

        public override float GetRightBoundPosition()
        {
            return transform.localPosition.x + RectTransform.sizeDelta.x;
        }

        public override void DragUpdate()
        {
            // Shifts the model by the difference between the pointer's axis value and the current
            // begin time, so the offset is zero once the begin time matches the pointer.
            Range.OffsetRange(AbscissaConfiguration.MouseAbscissaValue - Range.BeginTime);
        }

        public void Show(bool show)
        {
            // AbstractRangeWidget.UpdateWidget skips inactive components when the axis changes, so
            // showing a component lays it out again against the current axis.
            if (show != gameObject.activeSelf)
            {
                gameObject.SetActive(show);
                if (show)
                {
                    UpdateRange();
                }
            }
        }
    }
}
