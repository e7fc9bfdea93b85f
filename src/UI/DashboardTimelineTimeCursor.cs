/*
 * Draws the replay time cursor along the dashboard's zoom slider and shows the score at the
 * cursor's frame. The visible time window comes from the abscissa configuration, and the cursor's
 * slider value is a fraction of that window. UpdateCursor positions a marker over the zoom slider
 * and shows the handle only while the time is inside the window. During playback it also pages the
 * window forward when the cursor passes its end. The last time drawn is kept so that abscissa
 * changes and statistics refreshes can redraw or re-read the score without a new time.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling.UI;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Statistics;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    /// <summary> <see cref="CYTATOR.Syverio.UI.TimeCursor"/> for the Dashboard Window. </summary>
    public class DashboardTimelineTimeCursor : TimeCursor
    {
        [SerializeField] private Text m_CurrentNote = null;
        [SerializeField] private Transform m_SliderTimeCursor = null;
        [SerializeField] private AbscissaConfiguration m_AbscissaConfiguration = null;

        /// <summary>
        /// Last time passed to UpdateCursor. It is reused by OnAbscissaChanged and ApplyNote, and
        /// it is compared with the new time to detect the cursor crossing the window's end.
        /// </summary>
        private float m_CursorTime;

        public override float CurrentTime
        {
            // Turns the normalized slider value back into a time, for example Min 10, Range 20 and
            // value 0.5 give 20.
            get { return m_AbscissaConfiguration.Abscissa.Min + m_AbscissaConfiguration.Abscissa.Range * value; }
        }

        public bool SliderTimeCursorActivated
        {
            get { return m_SliderTimeCursor.gameObject.activeSelf; }

            set { m_SliderTimeCursor.gameObject.SetActive(value); }
        }

        protected override void SubscribeCallbacks(Take take)
        {
            base.SubscribeCallbacks(take);
            m_AbscissaConfiguration.Abscissa.OnBoundChanged += OnAbscissaChanged;
            StatisticsController.Instance.OnStatisticsRefreshed += ApplyNote;
        }

        protected override void UnsubscribeCallbacks()
        {
            base.UnsubscribeCallbacks();
            m_AbscissaConfiguration.Abscissa.OnBoundChanged -= OnAbscissaChanged;
            if (StatisticsController.Exists)
            {
                StatisticsController.Instance.OnStatisticsRefreshed -= ApplyNote;
            }
        }

        public override void ResetCursor()
        {
            base.ResetCursor();
            SliderTimeCursorActivated = true;
        }

        protected override void UpdateCursor(float currentTime)
        {
            HorizontalDraggableRange slider = m_AbscissaConfiguration.ZoomSlider;
            float rangeMin = m_AbscissaConfiguration.Abscissa.Min;
            float rangeMax = m_AbscissaConfiguration.Abscissa.Max;
            float position;

            // Translation of the slider to follow the cursor movement
            if (m_CursorTime <= rangeMax && rangeMax < currentTime && !m_Dragged && !slider.IsDragged &&
                !slider.MaximumHandle.IsDragged && !slider.MinimumHandle.IsDragged)
            {
                float range = slider.Range;
                slider.MaximumHandle.Value += range;
                slider.MinimumHandle.Value = slider.MaximumHandle.Value - range;
            }

            // Update cursor position
            if (currentTime < rangeMin)
            {
                if (handleRect.gameObject.activeSelf)
                {
                    handleRect.gameObject.SetActive(false);
                }

                position = currentTime * slider.DraggableRectTransform.localPosition.x / rangeMin;
            }
            else if (rangeMax < currentTime)
            {
                if (handleRect.gameObject.activeSelf)
                {
                    handleRect.gameObject.SetActive(false);
                }

                float maxSliderPosition = slider.DraggableRectTransform.localPosition.x +
                    slider.DraggableRectTransform.rect.width;
                // When the window already ends at the take's end, the marker sits at the slider's
                // right edge. This also avoids dividing by zero below.
                if (TakeDuration - rangeMax == 0)
                {
                    position = maxSliderPosition;
                }
                else
                {
                    // After the window, the time from rangeMax to TakeDuration is mapped across
                    // the gap between the slider's right edge and the end of the drag area.
                    position = maxSliderPosition + (currentTime - rangeMax) *
                            (slider.DragArea.rect.width - maxSliderPosition) / (TakeDuration - rangeMax);
                }
            }
            else
            {
                if (!handleRect.gameObject.activeSelf)
                {
                    handleRect.gameObject.SetActive(true);
                }

                // Inside the window, the marker moves between the inner edges of the two handles
                // rather than the outer edges of the slider.
                float minPosition = slider.DraggableRectTransform.localPosition.x +
                    slider.MinimumHandle.DraggableRectTransform.rect.width;
                float maxPosition = slider.DraggableRectTransform.localPosition.x +
                    slider.DraggableRectTransform.rect.width - slider.MaximumHandle.DraggableRectTransform.rect.width;
                position = minPosition + (currentTime - rangeMin) * (maxPosition - minPosition) /
                    m_AbscissaConfiguration.Abscissa.Range;
                // Only this branch updates value, so CurrentTime matches the drawn time only
                // inside the window. For example, Min 10, Range 20 and time 15 give 0.25.
                value = (currentTime - rangeMin) / m_AbscissaConfiguration.Abscissa.Range;
            }

            m_CursorTime = currentTime;
            m_SliderTimeCursor.localPosition = new Vector2(position, m_SliderTimeCursor.localPosition.y);

            // Every cursor update also refreshes the shown score for the new time.
            ApplyNote();
        }

        /// <summary>
        /// While the replayer is playing, the per-frame cursor updates already track the new
        /// bounds. When it is not playing, the marker is redrawn at the stored time.
        /// </summary>
        private void OnAbscissaChanged()
        {
            // The abscissa bounds are slowly changing because of its bound easing.
            // So we response each frame as long as the drag animator is animating.
            if (!TakeManager.Instance.Replayer.Playing)
            {
                UpdateCursor(m_CursorTime);
            }
        }

        private void ApplyNote()
        {
            // Scores are shown only while replaying. Outside a replay, the last note text stays as
            // it was.
            if (TakeManager.Instance.Replayer.Replaying)
            {
                StatisticsController statisticsController = StatisticsController.Instance;
                // Converts the cursor time to a frame index of the loaded motion-capture
                // animation, which indexes Scores.
                int index = statisticsController.MocapAnimation.TimeToFrame(m_CursorTime);
                if (index <= statisticsController.MocapAnimation.Frames)
                {
                    if (statisticsController.Scores[index] is BasicAssessmentScore basicScore)
                    {
                        // With two or more results, the larger of the first two is shown. For
                        // example, results 3 and 5 display "5". "N0" formats the number with no
                        // decimals and with group separators.
                        if (basicScore.Result.Length > 1)
                        {
                            m_CurrentNote.text = System.Math.Max(basicScore.Result[0],
                                basicScore.Result[1]).ToString("N0");
                        }
                        else
                        {
                            m_CurrentNote.text = basicScore.Result[0].ToString("N0");
                        }
                    }
                }
            }
        }
    }
}
