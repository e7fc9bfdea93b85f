/*
 * Draws a translucent band that follows the selected period horizontally. It tracks the period's
 * rect changes through an event subscription and releases that subscription when it shows another
 * period, hides or is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    [RequireComponent(typeof(Image))]
    public class PeriodArea : MonoBehaviour
    {
        #region Fields
        private PeriodGui m_Period;
        #endregion

        #region Constants
        private const float AREA_TRANSPARENCY = 0.3f;
        #endregion

        #region Public Methods
        public void Display(PeriodGui period)
        {
            // Drops the handler from any previously shown period so that only the current period
            // moves this area.
            UnsubscribeRangeChanged();

            var color = period.Color;
            m_Period = period;
            m_Period.OnRectTransformChanged += UpdateArea;
            UpdateArea();

            gameObject.Activate();
            // The image starts at the period's colour with zero alpha, and UpdateColor then hands
            // RunColorTransition the same colour at AREA_TRANSPARENCY.
            color.a = 0;
            GetComponent<Image>().color = color;
            UpdateColor(period.Color);
        }

        public void Hide()
        {
            UnsubscribeRangeChanged();
            gameObject.Deactivate();
            // Cleared only after the unsubscribe, because UnsubscribeRangeChanged reads m_Period.
            m_Period = null;
        }

        public void UpdateColor(Color color)
        {
            color.a = AREA_TRANSPARENCY;
            GetComponent<Image>().RunColorTransition(color);
        }
        #endregion

        #region Private Methods
        private void OnDestroy()
        {
            UnsubscribeRangeChanged();
        }

        private void UnsubscribeRangeChanged()
        {
            if (m_Period != null)
                m_Period.OnRectTransformChanged -= UpdateArea;
        }

        /// <summary>
        /// Copies only the period's x position and width. The area keeps its own y and height, so
        /// it spans its own vertical extent under the period. It expects m_Period to be set.
        /// </summary>
        private void UpdateArea()
        {
            var rectTransform = (RectTransform)transform;
            var periodTransform = (RectTransform) m_Period.transform;

            rectTransform.position = new Vector3(periodTransform.position.x, rectTransform.position.y);
            rectTransform.sizeDelta = new Vector2(periodTransform.sizeDelta.x, rectTransform.sizeDelta.y);
        }
        #endregion
    }
}
