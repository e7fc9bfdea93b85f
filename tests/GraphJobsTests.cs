using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Graph;
using CYTATOR.Syverio.Labeling.UI;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Statistics;
using CYTATOR.Syverio.UI;
using CYTATOR.Syverio.UI.Popups;
using CYTATOR.Syverio.Widgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The dashboard's graphs of a loaded take, from the host's scene.
    /// </summary>
    public class GraphJobsTests : EngineScene
    {
        private static void Click(Component target) =>
            ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

        private static T Find<T>(Func<T, bool> match = null) where T : Component =>
            UnityEngine.Object.FindObjectsOfType<T>().Single(match ?? (_ => true));

        /// <summary>
        /// The curve's sampled points, in the axes' local coordinates.
        /// </summary>
        private static List<Vector2> Points(AbstractGraphWidget graph) =>
            ScreenTests.Field<List<Vector2>>(graph, "Points");

        /// <summary>
        /// The filters' state outlives the scene: the next test starts from the first one.
        /// </summary>
        public override void Dispose()
        {
            GraphFilterSubject.Instance.State = new GraphFilterState();
            base.Dispose();
        }

        [Fact]
        public void DashboardPlotsTheTakeThroughItsFiltersColoursAndZoom()
        {
            LoadScene();
            // A take longer than the first 10 s window, so that the zoom can move: a frame each
            // half second.
            TakeJobsTests.Replay(TakeJobsTests.Record(21, frame => { StatisticJobsTests.Pose(frame); Thread.Sleep(frame == 0 ? 0 : 530); }));
            ErgoController.Instance.LoadAssessment(RapidAssessment.Rula);
            EngineHost.Step();
            var graphs = Find<GraphManager>();
            var stats = StatisticsController.Instance;
            var mocap = stats.MocapAnimation;
            float Time(int frame) => mocap.FrameToTime(frame) + mocap.DeltaTime / 2;

            // The worst score curve is shown first, over the first 10 s, one sample per frame.
            var worst = graphs.GetGlobalGraph(StatsGlobal.Worst);
            Assert.True(worst.gameObject.activeSelf);
            Assert.Equal(10, worst.HorizontalAxis.Max);
            Assert.Equal(mocap.TimeToFrame(10) + 2, Points(worst).Count);
            for (var frame = 0; frame < mocap.Frames; frame++)
            {
                var score = (SideAssessmentScore)stats.Scores[frame];
                Assert.Equal(Math.Max(score.Result[0], score.Result[1]), worst.Function(Time(frame)));
                Assert.Equal(stats.MocapAnalyzer.GetRawPostureParameters(frame).LeftShoulderFlexionExtension,
                    graphs.GetAngulationGraph(StatsBone.LeftShoulder, StatsRotation.Forward).Function(Time(frame)));
            }

            // Picking a limb shows its graph while its tab is open, or once it is locked; closing
            // the tab hides it unless it is locked.
            var shoulder = graphs.GetErgonomicsGraph(StatsBone.LeftShoulder);
            var assessmentTab = ScreenTests.Field<Toggle>(graphs, "m_AssessmentGraphsTabToggle");
            var labelsTab = ScreenTests.Field<Toggle>(graphs.GetComponent<DashboardTimeline>(), "m_LabelsTabToggle");
            Click(assessmentTab);
            Click(Find<AvatarLimbSelector>().Limbs[(int)StatsBone.LeftShoulder]);
            Assert.True(shoulder.gameObject.activeSelf);
            Click(labelsTab);
            Assert.False(shoulder.gameObject.activeSelf);
            Click(Find<AvatarLimbSelector>().Limbs[(int)StatsBone.LeftShoulder]);
            Assert.False(shoulder.gameObject.activeSelf);
            var header = Find<AssessmentGraphHeader>(h => h.name == "GraphBone [LeftShoulder]");
            Click(header.LockToggle);
            Assert.True(GraphFilterSubject.Instance.Locked(StatsBone.LeftShoulder));
            Assert.True(shoulder.gameObject.activeSelf);
            Click(assessmentTab);
            Click(labelsTab);
            Assert.True(shoulder.gameObject.activeSelf);

            // An angle is shown with its toggle of the angular filter, locked to stay shown.
            var angle = graphs.GetAngulationGraph(StatsBone.LeftShoulder, StatsRotation.Forward);
            var angular = Find<AngularGraphHeader>(h => h.name == "GraphBone [LeftShoulder]");
            Click(angular.ShowAngle[(int)StatsRotation.Forward]);
            Assert.False(angle.gameObject.activeSelf);
            Click(angular.LockAngle[(int)StatsRotation.Forward]);
            Assert.True(angle.gameObject.activeSelf);

            // The colour chosen in the picker paints the limb's curve.
            Click(header.ColorButton);
            var picker = Find<ColorPicker>();
            var swatch = picker.Colors.GetChild(1).GetComponent<Button>();
            swatch.targetGraphic.color = Color.magenta;
            Click(swatch);
            Click(picker.ValidationButton);
            Assert.Equal(Color.magenta, shoulder.GraphWidgetDrawer.Color);
            Assert.Equal(Color.magenta, header.ColorButton.targetGraphic.color);

            // Moving the zoom window to the take's end samples the curves there.
            var zoom = graphs.GetComponent<AbscissaConfiguration>().ZoomSlider;
            zoom.MaximumHandle.Value = mocap.Duration;
            zoom.MinimumHandle.Value = mocap.Duration - 10;
            Assert.Equal(mocap.Duration - 10, worst.HorizontalAxis.Min, 4);
            Assert.Equal(mocap.Duration, worst.HorizontalAxis.Max, 4);
            Assert.Equal(worst.ScreenCoordinates(mocap.Duration, worst.Function(mocap.Duration)), Points(worst).Last());

            TakeManager.Instance.StopReplay();
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
