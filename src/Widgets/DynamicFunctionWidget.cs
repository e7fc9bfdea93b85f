/*
 * Plots a live function that scrolls along the horizontal axis. A coroutine samples DataProvider
 * every RefreshTime seconds and appends the sample to a linked list of raw points. It then moves
 * the horizontal axis so its right edge sits at the newest x while keeping its range, drops or
 * clips points that fall off the left, and rebuilds the local-position Points list and redraws. In
 * smooth mode, the last point slides toward each new sample in small steps. StartDynamicDrawing,
 * StopDynamicDrawing and the Drawing flag keep a second coroutine from starting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace CYTATOR.Syverio.Widgets
{
    [AddComponentMenu("UI/Widget/Dynamic Function")]
    public class DynamicFunctionWidget : AbstractGraphWidget
    {
        #region Fields
        [Header("Function customization")]
        [SerializeField]
        private bool smooth = true;

        /// <summary>
        /// Raw samples in axis units, oldest first. Points in the base class holds their converted
        /// positions.
        /// </summary>
        LinkedList<Vector2> points = new LinkedList<Vector2>();

        /// <summary>
        /// Never null: the setter replaces null with a provider that returns the origin.
        /// </summary>
        Func<Vector2> dataProvider = () => Vector2.zero;

        Coroutine dynamicDrawingCoroutine;

        [SerializeField]
        private float refreshTime = DEFAULT_REFRESH_TIME;
        #endregion

        #region Constants
        /// <summary>
        /// Minimum refresh time for an update.
        /// </summary>
        private const float MIN_REFRESH_TIME = .02f;

        /// <summary>
        /// Default refreshTime for the data displayed.
        /// </summary>
        private const float DEFAULT_REFRESH_TIME = .05f;

        /// <summary>
        /// Default refreshTime for the data displayed when using smooth animation.
        /// </summary>
        private const float ANIMATION_REFRESH_TIME = .02f;
        #endregion

        #region Properties
        public bool Drawing
        {
            get;
            private set;
        }

        public Func<Vector2> DataProvider
        {
            get
            {
                return dataProvider;
            }
            set
            {
                dataProvider = value ?? (() => Vector2.zero);
            }
        }

        /// <summary>
        /// Defines the time interval [in s] between two updates.
        /// </summary>
        public float RefreshTime
        {
            get
            {
                return refreshTime;
            }
            set
            {
                // Clamps to at least 0.02 s, so for example 0.01 becomes 0.02.
                refreshTime = value < MIN_REFRESH_TIME ? MIN_REFRESH_TIME : value;
            }
        }

        public int RefreshPoints
        {
            get
            {
                // Number of samples across the axis range, counting both ends. For example, a
                // range of 10 with a refresh time of 0.05 gives 10 / 0.05 + 1 = 201.
                return (int) (HorizontalAxis.Range / refreshTime + 1f);
            }
            set
            {
                // Inverse of the getter: 201 points over a range of 10 gives 10 / 200 = 0.05 s.
                // Values of 2 or fewer use the whole range as the interval.
                RefreshTime = HorizontalAxis.Range / (value <= 2 ? 1 : value - 1);
            }
        }

        public float PointsFrequency
        {
            get
            {
                return 1 / refreshTime;
            }
            set
            {
                // A frequency of 20 gives 0.05 s. Zero or a negative value falls back to the
                // default interval.
                RefreshTime = value > 0f ? 1 / value : DEFAULT_REFRESH_TIME;
            }
        }

        public bool Smooth
        {
            get
            {
                return smooth;
            }
            set
            {
                // The running coroutine depends on the mode, so it is stopped and restarted with
                // the new setting.
                if (Drawing)
                {
                    StopDynamicDrawing();
                    smooth = value;
                    StartDynamicDrawing();
                }
                else
                {
                    smooth = value;
                }
            }
        }
        #endregion

        #region Behaviour
        public void StartDynamicDrawing()
        {
            if (!Drawing)
            {
                Drawing = true;
                dynamicDrawingCoroutine = StartCoroutine(smooth ? SmoothDynamicDrawing() : DynamicDrawing());
            }
        }

        public void StopDynamicDrawing()
        {
            if (Drawing)
            {
                // Stopping leaves the collected points in place. ResetDynamicDrawing is what
                // clears them.
                StopCoroutine(dynamicDrawingCoroutine);
                Drawing = false;
            }
        }

        public void ResetDynamicDrawing()
        {
            ClearPoints();
            DrawWidget();
            if (Drawing)
            {
                StopDynamicDrawing();
                StartDynamicDrawing();
            }
        }

        private IEnumerator DynamicDrawing()
        {
            // The first sample only seeds the list. The axis range is read once, so later range
            // changes do not affect this run.
            yield return new WaitForSeconds(refreshTime);
            float axisRange = HorizontalAxis.Range;
            points.AddLast(DataProvider());
            yield return new WaitForSeconds(refreshTime);
            // From the second sample on, the axis spans [x - range, x] of the newest point. For
            // example, x = 12 with a range of 10 gives bounds 2 to 12.
            while (true)
            {
                Vector2 newPoint = DataProvider();
                points.AddLast(newPoint);
                float minAxis = newPoint.x - axisRange;
                HorizontalAxis.SetBounds(minAxis, newPoint.x);
                HorizontalAxis.DrawLabels();
                HandleGoingOutPoint(minAxis);
                yield return new WaitForSeconds(refreshTime);
            }
        }

        private IEnumerator SmoothDynamicDrawing()
        {
            yield return new WaitForSeconds(refreshTime);
            // Animation steps per sample. For example, 0.05 / 0.02 truncates to 2, and the minimum
            // refresh time of 0.02 gives a single step.
            int animationIterations = (int) (refreshTime / ANIMATION_REFRESH_TIME);
            float axisRange = HorizontalAxis.Range;
            points.AddLast(DataProvider());
            yield return new WaitForSeconds(refreshTime);
            while (true)
            {
                Vector2 newPoint = DataProvider();
                // Each step moves the new last point by an equal share of the distance to the
                // sample. For example, going from (1, 0) to (2, 4) in 2 steps gives a delta of
                // (0.5, 2).
                Vector2 delta = (newPoint - points.Last.Value) / animationIterations;
                // Duplicates the last point, so the copy can slide toward the sample while the
                // previous point stays fixed.
                points.AddLast(points.Last.Value);
                for (int iteration = 0; iteration != animationIterations; ++iteration)
                {
                    points.Last.Value += delta;
                    float minAxis = points.Last.Value.x - axisRange;
                    HorizontalAxis.SetBounds(minAxis, points.Last.Value.x);
                    HorizontalAxis.DrawLabels();
                    HandleGoingOutPoint(minAxis);
                    yield return new WaitForSeconds(ANIMATION_REFRESH_TIME);
                }
                // Snaps to the exact sample, removing any rounding left by adding the step deltas.
                points.Last.Value = newPoint;
            }
        }

        private void HandleGoingOutPoint(float minAxis)
        {
            // Removes leading points while the second point is at or left of the axis minimum, so
            // the first point kept is the last one left of the edge. The loop needs at least two
            // points, and some later point must lie right of minAxis.
            for (LinkedListNode<Vector2> current = points.First.Next; current.Value.x <= minAxis; current = current.Next)
            {
                points.RemoveFirst();
            }
            Vector2 firstPoint = points.First.Value;
            // If the first point is still left of the edge, it is moved onto the edge by linear
            // interpolation toward the second point. For example, (0, 0) and (4, 8) with minAxis 1
            // gives (1, 2).
            if (firstPoint.x < minAxis)
            {
                Vector2 delta = points.First.Next.Value - firstPoint;
                points.First.Value = new Vector2(minAxis, firstPoint.y + delta.y * (minAxis - firstPoint.x) / delta.x);
            }
            // Rebuilds Points from the trimmed list and redraws at once, not at the end of the
            // frame.
            UpdateDrawWidget();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Restarts the sampling coroutine when the object is re-enabled while drawing.
            if (Drawing)
            {
                StopDynamicDrawing();
                StartDynamicDrawing();
            }
        }

        private void OnValidate()
        {
            // Routes inspector edits through the setters. This clamps the refresh time, and a
            // running coroutine is restarted when the smooth setting is applied.
            RefreshTime = refreshTime;
            Smooth = smooth;
        }

        protected override void SetUpWidget()
        {
            // Cleared before the base set-up so the widget starts in the not-drawing state.
            Drawing = false;
            base.SetUpWidget();
        }

        public override void ClearPoints()
        {
            points.Clear();
            base.ClearPoints();
        }

        public override void UpdateWidget()
        {
            // Rebuilt from the raw list through AddPoint, so the current axis bounds are applied
            // to every point.
            Points.Clear();
            foreach (Vector2 point in points)
            {
                AddPoint(point);
            }
            GraphWidgetDrawer.UpdateWidget();
        }
        #endregion
    }
}
