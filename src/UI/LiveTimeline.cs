/*
 * Plots a live ergonomic score against time in a dynamic graph that pulls one point at a time
 * through GetData. While the recorder is recording, time comes from the recorder; otherwise it
 * comes from a stopwatch that restarts with each display or switch to live mode. Ergo events
 * rescale the score axis to the focused avatar's assessment or hide the timeline when no scorable
 * assessment is available. Recorder events switch between record mode, with time labels shown and
 * the stopwatch stopped, and live mode, with labels hidden and the stopwatch restarted. Enabling
 * and disabling the component starts and stops the drawing.
 */
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Graph;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Widgets;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    public class LiveTimeline : MonoBehaviour
    {
        public DynamicFunctionWidget ErgonomicsGraph;
        public GridWidget Grid;

        private ErgoController m_Ergo;
        private RecordHandler m_Recorder;
        private System.Diagnostics.Stopwatch m_LiveTimer;
        /// <summary>
        /// Score object of the focused avatar that GetData reads on each sample. It is replaced
        /// whenever the axis is updated for a new assessment or avatar.
        /// </summary>
        private BasicAssessmentScore m_Score;

        // refresh points = graph full width size in the design
        private const int GRAPH_POINTS_NUMBER = 100;

        public double CurrentTime
        {
            get
            {
                // During a recording the x axis follows recording time, so labels match the take.
                // Otherwise it shows seconds since the last stopwatch restart.
                return m_Recorder.Recording ?
                    m_Recorder.Time :
                    m_LiveTimer.Elapsed.TotalSeconds;
            }
        }

        // Use this for initialization
        void Start()
        {
            // Created in Start. Unity calls OnEnable before Start, and StartDisplay does nothing
            // while this is null, so the first real display start is the call at the end of Start.
            m_LiveTimer = new System.Diagnostics.Stopwatch();

            // Ergonomics Axis
            if (!ErgonomicsGraph)
            {
                Debug.LogError("LiveTimeline : missing ErgonomicsGraph reference.");
            }
            ErgonomicsGraph.DataProvider = GetData;
            // The graph samples 100 points across its full width.
            ErgonomicsGraph.RefreshPoints = GRAPH_POINTS_NUMBER;
            ErgonomicsGraph.HorizontalAxis.LabelsFormatter = new TimeLabelsFormatter();
            ErgonomicsGraph.VerticalAxis.LabelsFormatter = new BasicLabelsFormatter("{0:F0}");

            // The assignment also stores the controller, and Unity's object truthiness makes the
            // check fail when the instance is missing or destroyed.
            if ((m_Ergo = ErgoController.Instance))
            {
                m_Ergo.AddAssessmentLoadedCallback(UpdateErgoAxis);
                m_Ergo.OnAvatarFocused += DisplayAvatarData;
                m_Ergo.OnAvatarsEmpty += Hide;
            }

            // Hooking up Take events (for setting up timer and graph labels).
            TakeManager takeManager = TakeManager.Instance;
            if (takeManager)
            {
                m_Recorder = takeManager.Recorder;
                m_Recorder.OnRecordStarted += StartRecordMode;
                m_Recorder.OnRecordStopped += StartLiveMode;

                // Starts in the mode matching the recorder's current state, so a timeline created
                // mid-recording shows time labels at once.
                if (m_Recorder.Recording)
                {
                    StartRecordMode();
                }
                else
                {
                    StartLiveMode();
                }
            }

            StartDisplay();
        }

        private void OnEnable()
        {
            StartDisplay();
        }

        private void OnDisable()
        {
            StopDisplay();
        }

        private void OnDestroy()
        {
            if (TakeManager.Instance)
            {
                m_Recorder.OnRecordStarted -= StartRecordMode;
                m_Recorder.OnRecordStopped -= StartLiveMode;
            }
            if (ErgoController.Instance)
            {
                m_Ergo.OnAssessmentLoaded -= UpdateErgoAxis;
                m_Ergo.OnAvatarFocused -= DisplayAvatarData;
                m_Ergo.OnAvatarsEmpty -= Hide;
            }
        }

        public void StartDisplay()
        {
            // Skipped during application quit and while the object is inactive, since OnEnable
            // also calls this.
            if (!SyverioController.ApplicationQuitting && m_LiveTimer != null && isActiveAndEnabled)
            {
                // The old curve is cleared and the stopwatch restarted together, so new points
                // begin at time zero on an empty graph.
                ErgonomicsGraph.ResetDynamicDrawing();
                m_LiveTimer.Restart();
                ErgonomicsGraph.StartDynamicDrawing();
            }
        }

        public void StopDisplay()
        {
            if (!SyverioController.ApplicationQuitting && m_LiveTimer != null)
            {
                ErgonomicsGraph.StopDynamicDrawing();
                m_LiveTimer.Stop();
                // Resetting after stopping leaves an empty graph, ready for the next StartDisplay.
                ErgonomicsGraph.ResetDynamicDrawing();
            }
        }

        private Vector2 GetData()
        {
            Vector2 newPoint = Vector2.zero;

            // While nothing is being assessed, the graph receives the point (0, 0).
            if (m_Ergo.Assessing)
            {
                newPoint.x = (float)CurrentTime;
                if (m_Score.Result.Length > 1)
                {
                    // For two or more results, the higher of the first two is plotted. For
                    // example, results 4 and 6 give y = 6.
                    newPoint.y = Mathf.Max(m_Score.Result[0], m_Score.Result[1]);
                }
                else
                {
                    newPoint.y = m_Score.Result[0];
                }
            }

            return newPoint;
        }

        private void UpdateErgoAxis(RapidAssessment loadedAssessment)
        {
            SyverioAvatar avatar = m_Ergo.FocusedAvatar;

            ErgonomicsGraph.ResetDynamicDrawing();

            // The score is taken from the focused avatar, and the axis is rebuilt on each call,
            // whatever assessment is passed in.
            m_Score = avatar ? avatar.Assessment.GetScore<BasicAssessmentScore>() : null;
            if (avatar && avatar.Assessment is AbstractScorableRapidAssessment)
            {
                // Showing or hiding toggles the GameObject, which fires OnEnable or OnDisable and
                // so starts or stops the drawing.
                Show();
                var assessment = (AbstractScorableRapidAssessment)avatar.Assessment;
                // The vertical axis spans the assessment's own score range with its tick count.
                // The grid is then redrawn to match the new ticks.
                ErgonomicsGraph.VerticalAxis.SetBounds(assessment.MinScore, assessment.MaxScore);
                ErgonomicsGraph.VerticalAxis.TicksNumber = assessment.ScoreTicks;
                ErgonomicsGraph.VerticalAxis.UpdateDrawWidget();
                Grid.UpdateDrawWidget();
            }
            else
            {
                Hide();
            }
        }

        private void DisplayAvatarData(SyverioAvatar avatar)
        {
            // UpdateErgoAxis works from m_Ergo.FocusedAvatar, so the argument does not choose
            // which avatar is shown.
            UpdateErgoAxis(avatar.AssessmentType);
        }

        private void StartRecordMode()
        {
            ErgonomicsGraph.ResetDynamicDrawing();
            ErgonomicsGraph.HorizontalAxis.DisplayLabels = true;
            // prevent timer from running at the same time
            m_LiveTimer.Stop();
            if (ErgonomicsGraph.Drawing)
                ErgonomicsGraph.HorizontalAxis.DrawLabels();
        }

        private void StartLiveMode()
        {
            ErgonomicsGraph.ResetDynamicDrawing();
            // Live mode hides time labels because its x values are stopwatch seconds, not take
            // time.
            ErgonomicsGraph.HorizontalAxis.DisplayLabels = false;
            // permits timer to run
            m_LiveTimer.Restart();
            if (ErgonomicsGraph.Drawing)
                ErgonomicsGraph.HorizontalAxis.DrawLabels();
        }

        private void Show()
        {
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
