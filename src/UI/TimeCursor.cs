/*
 * Turns a UI Slider into a seek bar for the opened take, where the slider value is a fraction from
 * 0 to 1 of the take's motion-capture duration. While enabled in play mode it listens to the
 * TakeManager's load and unload events, and after a load it follows the replay handler's time
 * updates. Pointer down pauses a playing replay and seeks, and dragging keeps seeking. Pointer up
 * resumes playback only if it was playing before.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Record;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    public class TimeCursor : Slider
    {
        #region Private Members

        /// <summary>
        /// Whether the replay was playing when the pointer went down; pointer up resumes only when
        /// this is true.
        /// </summary>
        protected bool m_PreviousPlayingState;

        /// <summary>
        /// True while the value is being set from the replay or dragged by the user, false
        /// otherwise; it is protected so subclasses can use it.
        /// </summary>
        protected bool m_Dragged;

        #endregion

        #region Get Methods

        public float TakeDuration => TakeManager.Instance.OpenedTake.Mocap.Duration;

        /// <summary>
        /// Maps the slider value back to take time: value 0.25 on a take lasting 80 gives 20.
        /// </summary>
        public virtual float CurrentTime => value * TakeDuration;

        #endregion

        #region MonoBehaviour Messages

        protected override void OnEnable()
        {
            base.OnEnable();

            // OnEnable can also run outside play mode; the take hooks are made only while playing.
            if (!Application.isPlaying)
                return;

            var takeManager = TakeManager.Instance;

            takeManager.OnTakeLoaded += SubscribeCallbacks;
            takeManager.OnTakeUnloaded += UnsubscribeCallbacks;

            // With no take open the cursor goes back to 0. If a take is already open, time updates
            // are only followed after the next OnTakeLoaded.
            if (!takeManager.TakeOpened)
                ResetCursor();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (!Application.isPlaying)
                return;

            // The manager may no longer exist at this point, so its events are touched only when
            // it does.
            if (TakeManager.Exists)
            {
                var takeManager = TakeManager.Instance;

                takeManager.OnTakeLoaded -= SubscribeCallbacks;
                takeManager.OnTakeUnloaded -= UnsubscribeCallbacks;
            }

            // Also detaches from the replay handler's time updates, which a loaded take may have
            // added.
            UnsubscribeCallbacks();
        }

        #endregion

        #region Private Methods

        protected virtual void SubscribeCallbacks(Core.Take take)
        {
            var replayHandler = TakeManager.Instance.Replayer;

            replayHandler.OnTimeUpdated += UpdateCursor;

            // Syncs the cursor at once instead of waiting for the first time update.
            UpdateCursor(replayHandler);
        }


        /// <summary>
        /// Each step is guarded, so this can run after the manager or replay handler is gone.
        /// </summary>
        protected virtual void UnsubscribeCallbacks()
        {
            if (TakeManager.Exists)
            {
                var replayHandler = TakeManager.Instance.Replayer;

                if (replayHandler)
                    replayHandler.OnTimeUpdated -= UpdateCursor;
            }
        }

        #endregion

        #region Public Methods

        public virtual void ResetCursor()
        {
            // Passing null when no take is open makes UpdateCursor set the value to 0.
            UpdateCursor(!TakeManager.Exists || !TakeManager.Instance.TakeOpened ?
                null : TakeManager.Instance.Replayer);

            m_PreviousPlayingState = false;
        }

        protected virtual void UpdateCursor(float currentTime)
        {
            var duration = TakeDuration;

            // A zero duration gives 0 instead of dividing by zero; otherwise time 30 on a take
            // lasting 120 gives 0.25.
            value = duration == 0 ? 0 : currentTime / TakeDuration;
        }

        private void UpdateCursor(ReplayHandler replayHandler)
        {
            // Setting value raises the Slider's value-changed event, so m_Dragged is held true
            // around the change.
            m_Dragged = true;

            // Only a handler that is replaying supplies a time; in every other case the cursor
            // goes to 0.
            if (replayHandler && replayHandler.Replaying)
                UpdateCursor(replayHandler.Timer);
            else
                value = 0;

            m_Dragged = false;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            var replayHandler = TakeManager.Instance.Replayer;

            // The assignment records the playing state and tests it in the same step, so only a
            // playing replay is paused.
            if ((m_PreviousPlayingState = replayHandler.Playing))
                replayHandler.Pause();

            m_Dragged = true;

            // The base call moves the slider to the pointer first, so the seek below uses the
            // clicked position.
            base.OnPointerDown(eventData);

            replayHandler.SeekTime(CurrentTime);
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);

            TakeManager.Instance.Replayer.SeekTime(CurrentTime);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);

            m_Dragged = false;

            // Resumes only what pointer down paused; a replay that was already paused stays
            // paused.
            if (m_PreviousPlayingState)
                TakeManager.Instance.Replayer.Resume();
        }

        #endregion
    }
}
