using System;
using System.Diagnostics;
using UnityEngine;

namespace CYTATOR.Syverio.UI.Popups
{
    /// <summary>
    /// Progress handler, used by the ProgressDialog for an automatic progression popup.
    /// </summary>
    public class ProgressHandler : ProgressDialog.IProgressHandler, IDisposable
    {
        /// <summary>
        /// Current dialog being displayed, null once completed.
        /// </summary>
        public ProgressDialog ProgressDialog { get; private set; }

        /// <summary>
        /// Progress value for the current subgoal.
        /// </summary>
        private float subGoal;

        /// <summary>
        /// Progress of the previous goals.
        /// </summary>
        private float goalProgress;

        /// <summary>
        /// Progress of the current subgoal.
        /// </summary>
        private float subGoalProgress;

        /// <summary>
        /// Time sinze the last refresh, used for refresh throttling.
        /// </summary>
        private Stopwatch timer;

        /// <summary>
        /// Value of a goal ending the popup.
        /// </summary>
        public const float GOAL_VALUE = -1f;
        
        /// <summary>
        /// Minimum delay between the refreshes in milliseconds.
        /// </summary>
        private const long REFRESH_TIME = 50L;

        /// <summary>
        /// Value of the current progress between 0 and 1.
        /// </summary>
        public float Progress => subGoalProgress / Goal;

        /// <summary>
        /// Value for the total progress to 100%.
        /// </summary>
        public float Goal { get; }

        /// <summary>
        /// Value of the current subgoal.
        /// </summary>
        public float SubGoal
        {
            // The stored value is an absolute progress mark between 0 and Goal, not a share of it.
            get => subGoal;
            // The sentinel -1 means the whole goal; any other value is clamped, so a negative
            // subgoal becomes 0.
            private set => subGoal = value == GOAL_VALUE ? Goal : Mathf.Clamp(value, 0f, Goal);
        }

        /// <summary>
        /// Initialize this handler and start working on the popup.
        /// </summary>
        /// <param name="goal">Total progress value to reach, must not be 0 or lower, defaults to 1.</param>
        /// <param name="subGoal">Goal to reach before updating he dialog, defaults to the end goal.</param>
        /// <param name="popupMessage">Message to display on the popup, null to hide.</param>
        public ProgressHandler(float goal = 1f, float subGoal = GOAL_VALUE, string popupMessage = null)
        {
            // A zero or negative goal falls back to 1, which keeps the division in Progress
            // defined.
            Goal = goal <= 0 ? 1f : goal;
            // This goes through the setter so the sentinel is resolved against Goal, which is why
            // Goal must be set first.
            SubGoal = subGoal;
            goalProgress = 0f;
            subGoalProgress = 0f;
            timer = new Stopwatch();
            timer.Start();

            // The handler opens its own dialog, so it has to be constructed on the main thread
            // where the UI lives.
            ProgressDialog = PopupManager.OpenProgressDialog(this, popupMessage);
        }

        /// <summary>
        /// Disposing before the goal is reached closes the dialog early.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The dialog is closed only on the explicit path, never from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer = null;

                // The null-conditional call makes a second dispose do nothing, which matters because
                // reaching the goal disposes too.
                ProgressDialog?.Close();
            }

            ProgressDialog = null;
        }

        /// <summary>
        /// The finalizer runs on the finalizer thread, where closing a Unity object is not allowed.
        /// </summary>
        ~ProgressHandler()
        {
            Dispose(false);
        }

        /// <summary>
        /// Increment the current subgoal progress.
        /// </summary>
        /// <param name="progress">Value to add.</param>
        /// <returns>True if the popup should be updated (next subgoal or goal reached), false if a redraw can be skipped.</returns>
        public bool IncreaseProgress(float progress)
        {
            // Despite the name, this adds to the absolute progress, so with goal 10, progress 4
            // and an increase of 2, the progress becomes 6.
            return SetGoalProgress(subGoalProgress + progress);
        }

        /// <summary>
        /// Increment the current subgoal progress by a proportion of the remaining progress until the next goal.
        /// </summary>
        /// <example>IncreaseProgressProportion(0.5f) will update the progress by half of the remaining bar.</example>
        /// <param name="proportion">Updat proportion, from 0 to 1.</param>
        /// <returns>True if the popup should be updated (next subgoal or goal reached), false if a redraw can be skipped.</returns>
        public bool IncreaseProgressProportion(float proportion)
        {
            // With current progress 2, subGoal 6 and proportion 0.5, this adds 2. The remaining
            // distance is measured from the current progress.
            return IncreaseProgress((subGoal - subGoalProgress) * proportion);
        }

        /// <summary>
        /// Set the progress for the current subgoal.
        /// </summary>
        /// <param name="progress">Value to set.</param>
        /// <returns>True if the popup should be updated (next subgoal or goal reached), false if a redraw can be skipped.</returns>
        public bool SetProgress(float progress)
        {
            // The value is relative to the start of the current subgoal: with goalProgress 3,
            // SetProgress(1) gives a total of 4.
            return SetGoalProgress(goalProgress + progress);
        }

        /// <summary>Set the current progress by a proportion of the remaining progress until the next goal.</summary>
        /// <seealso cref="IncreaseProgressProportion(float)" />
        /// <param name="proportion">Updat proportion, from 0 to 1.</param>
        /// <returns>True if the popup should be updated (next subgoal or goal reached), false if a redraw can be skipped.</returns>
        public bool SetProgressProportion(float proportion)
        {
            // With goalProgress 2, subGoal 6 and proportion 0.25, the total becomes 3.
            return SetProgress((subGoal - goalProgress) * proportion);
        }

        /// <summary>
        /// Directly set the total value of the progress.
        /// </summary>
        /// <param name="progress">Value to set.</param>
        /// <returns>True if the popup should be updated (next subgoal or goal reached), false if a redraw can be skipped.</returns>
        public bool SetGoalProgress(float progress)
        {
            // Taken before the update, so that a change of at least one percent can be detected.
            var lastPercent = (int)(Progress * 100f);
            // Progress is clamped to the whole goal, not to the current subgoal, so one subgoal
            // may run past its mark.
            subGoalProgress = Mathf.Clamp(progress, 0f, Goal);

            if (subGoalProgress >= Goal)
            {
                // Reached goal, forcibly close the dialog
                Dispose(true);
                // Reaching the goal always asks for a redraw, whatever the throttle says.
                return true;
            }
            else if (timer.ElapsedMilliseconds > REFRESH_TIME && (int)(Progress * 100f) != lastPercent)
            {
                // Enough time has passed and the goal percentage has evolved
                timer.Restart();
                // Redraws are limited to one per 50 ms and only when the percentage changes; other
                // updates still store the value but return false.
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Directly set the total progress by a proportion of the total progress (from 0 to 1).
        /// </summary>
        /// <seealso cref="IncreaseProgressProportion(float)" />
        /// <param name="proportion">Updat proportion, from 0 to 1.</param>
        /// <returns>True if the popup should be updated (next subgoal or goal reached), false if a redraw can be skipped.</returns>
        public bool SetGoalProgressProportion(float proportion)
        {
            // With goal 10 and proportion 0.3, the total becomes 3.
            return SetGoalProgress(Goal * proportion);
        }

        /// <summary>
        /// Mark the current subgoal as complete and set a new subgoal.
        /// </summary>
        /// <param name="nextSubGoal">Value of the next subgoal, defaults to the total goal (which will close the dialog at 100%).</param>
        /// <returns>True if the popup should be updated (next subgoal or goal reached), false if a redraw can be skipped.</returns>
        public bool SubGoalReached(float nextSubGoal = GOAL_VALUE)
        {
            // The old subgoal mark becomes the new base, even if progress never reached it.
            goalProgress = subGoal;
            // The next subgoal is an absolute mark; passing the default closes the dialog on the
            // following call.
            SubGoal = nextSubGoal;

            // This snaps the progress to the old mark, which can move it backwards if it had
            // passed the mark.
            return SetGoalProgress(goalProgress);
        }
    }
}
