/*
 * Builds and drives time-series graphs: one score graph per global statistic, one score graph per
 * bone, and one angle graph per bone and rotation. Awake clones every graph from two prefabs under
 * a hidden container. It binds each graph to a sampling function and to the axes of either the
 * ergonomics widget or the angulation widget. UpdateAssessment sizes the time axis, then
 * LoadStatistics sets sampling steps, reveals the container and hooks redraws to statistics
 * refreshes. UpdateView shows or hides each graph from the filter subject and the tab toggles. The
 * graph functions read the scores and raw angles of the frame at a given time.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

using UnityEngine;

using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling.UI;
using CYTATOR.Syverio.Statistics;
using CYTATOR.Syverio.UI;
using CYTATOR.Syverio.UI.Popups;
using CYTATOR.Syverio.Widgets;

namespace CYTATOR.Syverio.Graph
{
    /// <summary>
    /// GraphColors is read in Awake and AbscissaConfiguration in UpdateAssessment, so Unity adds
    /// both whenever this component is attached.
    /// </summary>
    [RequireComponent(typeof(AbscissaConfiguration))]
    [RequireComponent(typeof(GraphColors))]
    public class GraphManager : AbstractGraphFilterObserver
    {
        #region Fields

        /// <summary>
        /// Indexed by (int)StatsBone; the serialized value is replaced by a fresh array in Awake.
        /// </summary>
        [SerializeField]
        private BoneGraphs[] m_Graphs;

        /// <summary>
        /// Indexed by (int)StatsGlobal; also rebuilt in Awake.
        /// </summary>
        [SerializeField]
        private StaticFunctionWidget[] m_GlobalsGraphs;

        /// <summary> Filled StaticFunctionWidget prefab, for globals and ergonomics graphs. </summary>
        [SerializeField]
        private StaticFunctionWidget m_FilledGraphPrefab;

        /// <summary> StaticFunctionWidget prefab, for angulation graphs. </summary>
        [SerializeField]
        private StaticFunctionWidget m_GraphPrefab;

        /// <summary>
        /// Owns the axes shared by all global and bone score graphs, and the Components list of
        /// score graphs it currently draws.
        /// </summary>
        [SerializeField]
        private ZoomableAxedWidget m_ErgonomicsGraphs;

        /// <summary>
        /// Owns the axes shared by every angle graph and the Components list of angle graphs it
        /// currently draws.
        /// </summary>
        [SerializeField]
        private ZoomableAxedWidget m_AngulationGraphs;

        /// <summary>
        /// Parent of every cloned graph; kept inactive from Awake until LoadStatistics, and hidden
        /// again by UnloadStatistics.
        /// </summary>
        [SerializeField]
        private Transform m_GraphsContainer;

        /// <summary>
        /// Initialized in Awake and redrawn when the score axis bounds change.
        /// </summary>
        [SerializeField]
        private GridWidget m_Grid = null;

        /// <summary>
        /// Reset at the end of the frame after the time axis is resized, and reset again on unload.
        /// </summary>
        [SerializeField]
        private DashboardTimelineTimeCursor m_TimeCursor;

        /// <summary>
        /// When on, every shown bone displays its score graph; when off, only locked bones keep
        /// theirs.
        /// </summary>
        [SerializeField]
        private UnityEngine.UI.Toggle m_AssessmentGraphsTabToggle;

        /// <summary>
        /// Same rule as the assessment tab, applied to the angle graphs of each bone and rotation.
        /// </summary>
        [SerializeField]
        private UnityEngine.UI.Toggle m_AngularGraphsTabToggle;

        #endregion Fields

        #region Data

        /// <summary> Group of graphs linked to a bone. </summary>
        public struct BoneGraphs
        {
            /// <summary> Array of angulation graphs. </summary>
            public StaticFunctionWidget[] Angulation;

            /// <summary> Assessment graph. </summary>
            public StaticFunctionWidget Ergonomics;
        }

        #endregion Data

        #region Properties

        /// <summary>
        /// True while either graph tab is selected.
        /// </summary>
        public bool TabOpened => m_AngularGraphsTabToggle.isOn || m_AssessmentGraphsTabToggle.isOn;

        #endregion Properties

        #region Constants

        private const int SLIDING_MEAN_WINDOW = 10;

        /// <summary>
        /// This is the longest initial visible span and the zoom slider's minimum range, in the
        /// units of the take's duration. A take 4 long opens on 0–4 with a minimum range of 4. A
        /// take 60 long opens on 0–10 with a minimum range of 10.
        /// </summary>
        private const float DEFAULT_MIN_RANGE = 10;

        #endregion Constants

        #region Monobehaviour

        /// <summary>
        /// Each missing reference is logged and setup carries on regardless.
        /// </summary>
        private void Awake()
        {
            if (!m_ErgonomicsGraphs)
            {
                Debug.LogError("GraphManager: missing m_ErgonomicsGraphs reference.");
            }
            if (!m_AngulationGraphs)
            {
                Debug.LogError("GraphManager: missing m_AngulationGraphs reference.");
            }
            if (!m_GraphPrefab)
            {
                Debug.LogError("GraphManager: missing m_GraphPrefab reference.");
            }
            if (!m_AssessmentGraphsTabToggle)
            {
                Debug.LogError("GraphManager: missing m_AssessmentGraphsTabToggle reference.");
            }
            if (!m_AngularGraphsTabToggle)
            {
                Debug.LogError("GraphManager: missing m_AngularGraphsTabToggle reference.");
            }
            if (!m_TimeCursor)
            {
                Debug.LogError("GraphManager: missing m_TimeCursor reference.");
            }
            if (!m_GraphsContainer)
            {
                Debug.LogError("GraphManager: missing m_GraphsContainer reference.");
            }
            else
            {
                m_GraphsContainer.gameObject.SetActive(false);
            }
            if (!m_FilledGraphPrefab)
            {
                Debug.LogError("GraphManager: missing m_FilledGraphPrefab reference.");
            }
            else
            {
                // This hides both prefabs, so every graph cloned from them starts inactive and
                // UpdateView sees them as hidden.
                m_FilledGraphPrefab.gameObject.SetActive(false);
                m_GraphPrefab.gameObject.SetActive(false);
            }
            if (!m_Grid)
            {
                Debug.LogError("GraphManager: missing m_Grid reference.");
            }
            else
            {
                m_Grid.Initialize();
            }

            // Score labels print with no decimals, so 3.7 reads "4"; the ergonomics time axis uses
            // TimeLabelsFormatter.
            m_ErgonomicsGraphs.HorizontalAxis.LabelsFormatter = new TimeLabelsFormatter();
            m_ErgonomicsGraphs.VerticalAxis.LabelsFormatter = new BasicLabelsFormatter("{0:F0}");
            m_AngulationGraphs.VerticalAxis.LabelsFormatter = new BasicLabelsFormatter("{0:F0}");

            // Sized from the enum counts so each statistic or bone value indexes its graph
            // directly.
            m_GlobalsGraphs = new StaticFunctionWidget[StatsGlobalCount];
            m_Graphs = new BoneGraphs[StatsBoneCount];

            #region Functions

            /* Global Graph data */
            var globalFunctions = new Func<float, float>[]
            {
                WorstScore,      // Worst of Assessment Overall and MostAtRisk
                OverallScore,    // Assessment Overall
                MostAtRiskScore, // Assessment MostAtRisk
            };
            /* Skeleton graph data */
            var skeletonFunctions = new Func<float, float>[,] {
                /* NECK Ergo angulation data */
                { NeckFlexionExtension,   // AngleExtFlex
                  NeckLateralBending,     // AngleLatFlex
                  NeckAxialRotation },    // AngleRotTorsion
                /* TRUNK Ergo angulation data */
                { TrunkFlexionExtension, // AngleExtFlex
                  TrunkLateralBending,   // AngleLatFlex
                  TrunkAxialRotation },  // AngleRotTorsion
                /* LEGS: no angulation data */
                { Zero,
                  Zero,
                  Zero },
                /* LEFT_SHOULDER Ergo angulation data */
                { LeftShoulderFlexionExtension, // AngleExtFlex
                  LeftShoulderAbductionAdduction,       // AngleLatFlex
                  Zero },
                /* RIGHT_SHOULDER Ergo angulation data */
                { RightShoulderFlexionExtension, // AngleExtFlex
                  RightShoulderAbductionAdduction,   // AngleLatFlex
                  Zero },
                /* LEFT_ELBOW Ergo angulation data */
                { LeftElbowFlexion,           // AngleFlexion
                  LeftElbowLateralFlexion,    // AngleLatFlex
                  LeftElbowPronosupination }, // AnglePronSup
                /* RIGHT_ELBOW Ergo angulation data */
                { RightElbowFlexion, // AngleFlexion
                  RightElbowLateralFlexion, // AngleLatFlex
                  RightElbowPronosupination }, // AnglePronSup
                /* LEFT_WRIST Ergo angulation data */
                { LeftWristFlexionExtension, // AngleExtFlex
                  LeftWristDeviation, // AngleFlexOpp
                  LeftWristPronosupination }, // AnglePronSup
                /* RIGHT_WRIST Ergo angulation data */
                { RightWristFlexionExtension, // AngleExtFlex
                  RightWristDeviation, // AngleFlexOpp
                  RightWristPronosupination }, // AnglePronSup
            };
            /* Ergonomic score graph data for each bone */
            var boneFunctions = new Func<float, float>[]
            {
                NeckScore,
                TrunkScore,
                LegsScore,
                LeftShoulderScore,
                RightShoulderScore,
                LeftElbowScore,
                RightElbowScore,
                LeftWristScore,
                RightWristScore,
            };

            #endregion Functions

            // globalFunctions is indexed by (int)StatsGlobal and must follow that enum's order.
            // Each row of skeletonFunctions is indexed by (int)StatsRotation.
            GraphColors colors = GetComponent<GraphColors>();

            /* Ergonomic graphs for each global statistics */
            foreach (var graph in EnumExtension.Values<StatsGlobal>())
            {
                // Global graphs use the filled prefab and the ergonomics axes, so they share scale
                // with the bone score graphs.
                m_GlobalsGraphs[(int)graph] = Instantiate(m_FilledGraphPrefab, m_GraphsContainer);
                m_GlobalsGraphs[(int)graph].name = $"Graph [{nameof(StatsGlobal)}][{graph}]";
                m_GlobalsGraphs[(int)graph].Function = globalFunctions[(int)graph];
                m_GlobalsGraphs[(int)graph].HorizontalAxis = m_ErgonomicsGraphs.HorizontalAxis;
                m_GlobalsGraphs[(int)graph].VerticalAxis = m_ErgonomicsGraphs.VerticalAxis;
                m_GlobalsGraphs[(int)graph].Initialize();
                m_GlobalsGraphs[(int)graph].GraphWidgetDrawer.Color = colors.GetColor(graph);
            }

            /* Ergonomic & angular graphs for each bone taken into account in the posture estimation */
            foreach (var bone in EnumExtension.Values<StatsBone>())
            {
                /* Ergonomics */
                ref BoneGraphs bGraphs = ref m_Graphs[(int)bone];
                // The ref local keeps these writes on the array element itself; a copy of the
                // struct would be discarded.
                bGraphs.Ergonomics = Instantiate(m_FilledGraphPrefab, m_GraphsContainer);
                bGraphs.Ergonomics.name = $"Graph [{bone}]";
                // boneFunctions and the rows of skeletonFunctions are indexed by the StatsBone
                // value and must follow its order; the third row is the legs entry.
                bGraphs.Ergonomics.Function = boneFunctions[(int)bone];
                bGraphs.Ergonomics.HorizontalAxis = m_ErgonomicsGraphs.HorizontalAxis;
                bGraphs.Ergonomics.VerticalAxis = m_ErgonomicsGraphs.VerticalAxis;
                bGraphs.Ergonomics.Initialize();
                bGraphs.Ergonomics.GraphWidgetDrawer.Color = colors.GetColor(bone);
                /* Angulation */
                m_Graphs[(int)bone].Angulation = new StaticFunctionWidget[EnumExtension.Count<StatsRotation>()];
                foreach (var angle in EnumExtension.Values<StatsRotation>())
                {
                    // Angle graphs clone the unfilled prefab and share the angulation widget's
                    // axes.
                    m_Graphs[(int)bone].Angulation[(int)angle] = Instantiate(m_GraphPrefab, m_GraphsContainer);
                    m_Graphs[(int)bone].Angulation[(int)angle].name = $"Graph [{bone}][{angle}]";
                    m_Graphs[(int)bone].Angulation[(int)angle].Function = skeletonFunctions[(int)bone, (int)angle];
                    m_Graphs[(int)bone].Angulation[(int)angle].HorizontalAxis = m_AngulationGraphs.HorizontalAxis;
                    m_Graphs[(int)bone].Angulation[(int)angle].VerticalAxis = m_AngulationGraphs.VerticalAxis;
                    m_Graphs[(int)bone].Angulation[(int)angle].Initialize();
                    m_Graphs[(int)bone].Angulation[(int)angle].GraphWidgetDrawer.Color = colors.GetColor(angle);
                }
            }
        }

        protected override void Start()
        {
            base.Start();
            // After the base setup, the Worst global graph is requested shown by default.
            subject.Show(StatsGlobal.Worst, true);
        }
        #endregion Monobehaviour

        #region Updates

        /// <summary>
        /// A graph is touched only when its active state differs from the wanted one. It therefore
        /// enters or leaves its widget's Components once per change and is never added twice in a
        /// row.
        /// </summary>
        public override void UpdateView()
        {
            bool showAssessmentGraphs = m_AssessmentGraphsTabToggle.isOn;
            bool showAngularGraphs = m_AngularGraphsTabToggle.isOn;
            foreach (var statsGlobal in EnumExtension.Values<StatsGlobal>())
            {
                StaticFunctionWidget graph = m_GlobalsGraphs[(int)statsGlobal];
                var show = subject.Shown(statsGlobal);
                if (graph.gameObject.activeSelf != show)
                {
                    ShowGraph(graph, show);
                    if (show)
                    {
                        m_ErgonomicsGraphs.Components.Add(graph);
                    }
                    else
                    {
                        m_ErgonomicsGraphs.Components.Remove(graph);
                    }
                }
            }
            // All graphs
            foreach (var bone in EnumExtension.Values<StatsBone>())
            {
                StaticFunctionWidget graph = GetErgonomicsGraph(bone);
                // A bone score graph needs the bone shown, plus either the assessment tab on or
                // the bone locked. For example, shown, tab off and locked gives true, while shown,
                // tab off and unlocked gives false.
                var show = subject.Shown(bone) && (showAssessmentGraphs || subject.Locked(bone));
                if (graph.gameObject.activeSelf != show)
                {
                    ShowGraph(graph, show);
                    if (show)
                    {
                        m_ErgonomicsGraphs.Components.Add(graph);
                    }
                    else
                    {
                        m_ErgonomicsGraphs.Components.Remove(graph);
                    }
                }
                foreach (var rotation in EnumExtension.Values<StatsRotation>())
                {
                    graph = GetAngulationGraph(bone, rotation);
                    // Same rule per rotation, using the angular tab and that rotation's own lock.
                    show = subject.RotationShown(bone, rotation) && (showAngularGraphs || subject.RotationLocked(bone, rotation));
                    if (graph.gameObject.activeSelf != show)
                    {
                        ShowGraph(graph, show);
                        if (show)
                        {
                            m_AngulationGraphs.Components.Add(graph);
                        }
                        else
                        {
                            m_AngulationGraphs.Components.Remove(graph);
                        }
                    }
                }
            }
        }

        #endregion Updates

        #region Accessors

        /// <summary>
        /// These accessors rely on Awake having built the arrays; an enum value outside them
        /// throws.
        /// </summary>
        public StaticFunctionWidget GetGlobalGraph(StatsGlobal statsGlobal) => m_GlobalsGraphs[(int)statsGlobal];

        public StaticFunctionWidget GetErgonomicsGraph(StatsBone bone) => m_Graphs[(int)bone].Ergonomics;

        public StaticFunctionWidget GetAngulationGraph(StatsBone bone, StatsRotation rotation) => m_Graphs[(int)bone].Angulation[(int)rotation];

        #endregion Accessors

        #region Drawing

        #region Graphs

        private void ShowGraph(StaticFunctionWidget graph, bool show)
        {
            graph.gameObject.SetActive(show);
            if (show)
            {
                // As the last sibling, the newly shown graph draws above the other graphs in the
                // container.
                graph.transform.SetAsLastSibling();
            }
        }

        #endregion Graphs

        #endregion Drawing

        #region Assessment

        /// <summary>
        /// Time bounds are set before the cursor reset is scheduled, and the statistics are loaded
        /// before the base update runs.
        /// </summary>
        protected override void UpdateAssessment(Take take)
        {
            var abscissaConfiguration = GetComponent<AbscissaConfiguration>();
            var abscissaSlider = abscissaConfiguration.ZoomSlider;
            // The view opens on at most DEFAULT_MIN_RANGE, while the slider spans the whole take.
            var max = Mathf.Min(DEFAULT_MIN_RANGE, take.Mocap.Duration);

            abscissaConfiguration.Abscissa.SetBounds(0, max);
            abscissaSlider.Bounds.SetBounds(0, take.Mocap.Duration);
            abscissaSlider.Bounds.MinRange = max;
            abscissaSlider.MinimumHandle.Value = 0;
            abscissaSlider.MaximumHandle.Value = max;

            // Time cursor, must be activated after Abscissa bounds setting for synchronization
            m_TimeCursor.SliderTimeCursorActivated = false;
            // The reset is deferred to the end of the frame.
            this.StartEndOfFrameCoroutine(m_TimeCursor.ResetCursor);

            LoadStatistics();

            base.UpdateAssessment(take);
        }

        protected override void UpdateAssessment(RapidAssessment assessment)
        {
            var avatar = ErgoController.Instance.FocusedAvatar;
            // Skipped when there is no focused avatar or its assessment is not scorable; the score
            // axis then keeps its current bounds and ticks.
            if (avatar?.Assessment is AbstractScorableRapidAssessment ergonomicAssessment)
            {
                // Make sure that bounds of vertical axis are configured with ergonomics definitions
                // This avoid issues with old configurations with limits such as 0 or 155 ...
                m_ErgonomicsGraphs.VerticalAxis.SetBounds(ergonomicAssessment.MinScore, ergonomicAssessment.MaxScore);

                m_ErgonomicsGraphs.VerticalAxis.TicksNumber = ergonomicAssessment.ScoreTicks;
                m_ErgonomicsGraphs.VerticalAxis.UpdateDrawWidget();
                // The grid redraws after the axis has taken its new bounds and tick count.
                m_Grid.UpdateDrawWidget();
            }

            var hasAngularGraphs = assessment.IsLimbDependent();
            // Limb-dependent assessments get both tabs, ReachZones gets only the assessment tab,
            // and any other assessment gets neither.
            m_AssessmentGraphsTabToggle.gameObject.SetActive(hasAngularGraphs || assessment == RapidAssessment.ReachZones);
            m_AngularGraphsTabToggle.gameObject.SetActive(hasAngularGraphs);
        }

        private void LoadStatistics()
        {
            var statisticsController = StatisticsController.Instance;

            float deltaTime = statisticsController.MocapAnimation.DeltaTime;
            foreach (var globalGraph in m_GlobalsGraphs)
            {
                // Every graph's MinStep becomes the animation's frame time, DeltaTime.
                globalGraph.MinStep = deltaTime;
            }
            foreach (var graphs in m_Graphs)
            {
                graphs.Ergonomics.MinStep = deltaTime;
                foreach (var angulationGraph in graphs.Angulation)
                {
                    angulationGraph.MinStep = deltaTime;
                }
            }

            m_GraphsContainer.gameObject.SetActive(true);

            // Removing before adding keeps a single subscription when takes are loaded repeatedly,
            // since removing an absent handler does nothing. Only the score widget redraws on
            // refresh.
            statisticsController.OnStatisticsRefreshed -= m_ErgonomicsGraphs.UpdateDrawComponents;
            statisticsController.OnStatisticsRefreshed += m_ErgonomicsGraphs.UpdateDrawComponents;
        }

        public void UnloadStatistics()
        {
            // The Exists check avoids touching a controller that is gone, and `this` is false for
            // a destroyed Unity object.
            if (StatisticsController.Exists && this/* null ref check */)
            {
                StatisticsController.Instance.OnStatisticsRefreshed -= m_ErgonomicsGraphs.UpdateDrawComponents;
                m_GraphsContainer.gameObject.SetActive(false);
                m_TimeCursor.ResetCursor();
            }
        }

        #endregion Assessment

        #region Computed functions

        /// <summary>
        /// Maps a time to its frame and clamps it to the last frame, so with 100 frames a time past
        /// the end reads frame 99.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int GetFrame(float time)
            => Mathf.Min(StatisticsController.Instance.MocapAnimation.TimeToFrame(time), StatisticsController.Instance.MocapAnimation.Frames - 1);

        /// <summary>
        /// Raw angles of that frame, taken from the statistics controller's analyzer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private RawPostureParameters RawFrame(float time)
            => StatisticsController.Instance.MocapAnalyzer.GetRawPostureParameters(GetFrame(time));

        /// <summary> Works for both rapid and ergonomic assessments </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private float Result(float time, int index)
            => StatisticsController.Instance.Scores[GetFrame(time)] is BasicAssessmentScore s
                && s.Result is int[] r
                && index < r.Length ? r[index] : m_ErgonomicsGraphs.VerticalAxis.Min;

        #region Graph functions

        /// <summary>
        /// Used for bone and rotation pairs with no angle data; plots a flat line at 0.
        /// </summary>
        internal static float Zero(float time) => 0;

        /// <summary>
        /// Each angle function returns one field of the frame's raw posture parameters.
        /// </summary>
        private float NeckFlexionExtension(float time) => RawFrame(time).NeckFlexionExtension;
        private float NeckLateralBending(float time) => RawFrame(time).NeckLateralBending;
        private float NeckAxialRotation(float time) => RawFrame(time).NeckAxialRotation;
        private float TrunkFlexionExtension(float time) => RawFrame(time).TrunkFlexionExtension;
        private float TrunkLateralBending(float time) => RawFrame(time).TrunkLateralBending;
        private float TrunkAxialRotation(float time) => RawFrame(time).TrunkAxialRotation;
        private float LeftShoulderFlexionExtension(float time) => RawFrame(time).LeftShoulderFlexionExtension;
        private float LeftShoulderAbductionAdduction(float time) => RawFrame(time).LeftShoulderAbductionAdduction;
        private float RightShoulderFlexionExtension(float time) => RawFrame(time).RightShoulderFlexionExtension;
        private float RightShoulderAbductionAdduction(float time) => RawFrame(time).RightShoulderAbductionAdduction;
        private float LeftElbowFlexion(float time) => RawFrame(time).LeftElbowFlexion;
        private float LeftElbowLateralFlexion(float time) => RawFrame(time).LeftElbowLateralFlexion;
        /// <summary>
        /// Elbow and wrist pronosupination both read the forearm value, so on each side the two
        /// graphs plot the same curve.
        /// </summary>
        private float LeftElbowPronosupination(float time) => RawFrame(time).LeftForearmPronosupination;
        private float RightElbowFlexion(float time) => RawFrame(time).RightElbowFlexion;
        private float RightElbowLateralFlexion(float time) => RawFrame(time).RightElbowLateralFlexion;
        private float RightElbowPronosupination(float time) => RawFrame(time).RightForearmPronosupination;
        private float LeftWristFlexionExtension(float time) => RawFrame(time).LeftWristFlexionExtension;
        private float LeftWristDeviation(float time) => RawFrame(time).LeftWristDeviation;
        private float LeftWristPronosupination(float time) => RawFrame(time).LeftForearmPronosupination;
        private float RightWristFlexionExtension(float time) => RawFrame(time).RightWristFlexionExtension;
        private float RightWristDeviation(float time) => RawFrame(time).RightWristDeviation;
        private float RightWristPronosupination(float time) => RawFrame(time).RightForearmPronosupination;

        /// <summary>
        /// Takes the larger of the first two result entries, so [3, 5] gives 5; with a single entry
        /// it returns that entry. When Scores is not a BasicAssessmentScore array, it returns the
        /// score axis Min.
        /// </summary>
        private float WorstScore(float time)
        {
            var scores = StatisticsController.Instance.Scores as BasicAssessmentScore[];
            if (scores != null)
            {
                var r = scores[GetFrame(time)];
                if (r.Result.Length > 1)
                {
                    return Math.Max(r.Result[0], r.Result[1]);
                }
                return r.Result[0];
            }
            return m_ErgonomicsGraphs.VerticalAxis.Min;
        }
        /// <summary>
        /// Slot 0 of the frame's result, or the score axis Min when that frame's score is not a
        /// BasicAssessmentScore.
        /// </summary>
        private float OverallScore(float time)
            => (StatisticsController.Instance.Scores[GetFrame(time)] as BasicAssessmentScore)?.Result[0]
            ?? m_ErgonomicsGraphs.VerticalAxis.Min;
        /// <summary>
        /// Slot 1 of the same result, with the same fallback to the axis Min.
        /// </summary>
        private float MostAtRiskScore(float time)
            => (StatisticsController.Instance.Scores[GetFrame(time)] as BasicAssessmentScore)?.Result[1]
            ?? m_ErgonomicsGraphs.VerticalAxis.Min;

        /// <summary>
        /// Each limb's curve reads its own result slot; the shoulders read the upper arms and the
        /// elbows the lower arms.
        /// </summary>
        private float NeckScore(float time) => Result(time, (int)RapidScore.Head);
        /// <summary>
        /// Result falls back to the score axis Min when the frame's score is not a
        /// BasicAssessmentScore, when its Result is not an int array, or when the slot lies past
        /// its end. For example, a 5-entry result asked for slot 7 plots at the bottom of the axis.
        /// </summary>
        private float TrunkScore(float time) => Result(time, (int)RapidScore.Trunk);
        private float LegsScore(float time) => Result(time, (int)RapidScore.Legs);
        private float LeftShoulderScore(float time) => Result(time, (int)RapidScore.LeftUpperArm);
        private float RightShoulderScore(float time) => Result(time, (int)RapidScore.RightUpperArm);
        private float LeftElbowScore(float time) => Result(time, (int)RapidScore.LeftLowerArm);
        private float RightElbowScore(float time) => Result(time, (int)RapidScore.RightLowerArm);
        private float LeftWristScore(float time) => Result(time, (int)RapidScore.LeftWrist);
        private float RightWristScore(float time) => Result(time, (int)RapidScore.RightWrist);

        #endregion Graph functions
        #endregion Computed functions
    }
}
