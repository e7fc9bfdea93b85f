using System.Linq;
using CYTATOR.Syverio;
using CYTATOR.Syverio.Devices;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Posture;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The assessment methods on the scene's humanoid, started behind the licence as the program
    /// starts them (AssessmentFactory.Create + StartAssessment).
    /// </summary>
    public class AssessmentJobsTests : EngineScene
    {
        /// <summary>Standing, arms hanging, forearms flexed 80° forward.</summary>
        internal static readonly (HumanBodyBones, Vector3)[] Neutral =
        {
            (HumanBodyBones.LeftUpperArm, new Vector3(0, 0, 90)), (HumanBodyBones.RightUpperArm, new Vector3(0, 0, -90)),
            (HumanBodyBones.LeftLowerArm, new Vector3(0, 80, 0)), (HumanBodyBones.RightLowerArm, new Vector3(0, -80, 0)),
        };

        /// <summary>
        /// Trunk flexed 70°, neck flexed 30°, straight arms raised 150° in the plane 30° forward of
        /// the frontal plane.
        /// </summary>
        internal static readonly (HumanBodyBones, Vector3)[] Bent =
        {
            (HumanBodyBones.Spine, new Vector3(70, 0, 0)), (HumanBodyBones.Neck, new Vector3(30, 0, 0)),
            (HumanBodyBones.LeftUpperArm, new Vector3(0, 30, -60)), (HumanBodyBones.RightUpperArm, new Vector3(0, -30, 60)),
        };

        /// <summary>
        /// The scene's humanoid; one long frame lets its manipulator reach the start pose.
        /// </summary>
        internal static SyverioAvatar SceneHumanoid()
        {
            EngineHost.Step(1f);
            return TakeJobsTests.SceneHumanoid().GetComponent<SyverioAvatar>();
        }

        /// <summary>
        /// Spawns a humanoid; one long frame lets its manipulator reach the start pose.
        /// </summary>
        internal static SyverioAvatar SpawnHumanoid()
        {
            var humanoid = DeviceSpawner.Instance.InstantiateDevice(Device.Humanoid);
            EngineHost.Step(1f);
            return humanoid.GetComponent<SyverioAvatar>();
        }

        /// <summary>
        /// Sets every bone's local rotation: identity unless the posture gives its Euler angles.
        /// </summary>
        internal static void Pose(SyverioAvatar avatar, (HumanBodyBones bone, Vector3 euler)[] posture)
        {
            for (var bone = HumanBodyBones.Hips; bone < HumanBodyBones.LastBone; bone++)
            {
                var transform = avatar.Animator.GetBoneTransform(bone);
                if (transform)
                    transform.localRotation = Quaternion.Euler(posture.FirstOrDefault(p => p.bone == bone).euler);
            }
        }

        [Fact]
        public void SceneAndSpawnedHumanoidsAreRegisteredAndStartTheOnlyLicensedMethod()
        {
            var checks = 0;
            System.Action counted = () => checks++;
            LicenseManager.OnLicenceChecked += counted;
            LoadScene();
            var avatar = SceneHumanoid();

            Assert.NotNull(avatar.GetComponent<ParametricBones>());
            Assert.NotNull(avatar.GetComponent<HumanoidRecordable>());
            Assert.Same(avatar, Assert.Single(ErgoController.Instance.Avatars));
            Assert.Same(avatar, ErgoController.Instance.FocusedAvatar);
            Assert.Equal(1, checks);
            Assert.False(LicenseManager.Checked);
            Assert.IsType<NoneAssessment>(avatar.Assessment);
            Assert.Equal(RapidAssessment.None, ErgoController.Instance.AssessmentType);

            var loaded = (RapidAssessment)(-1);
            ErgoController.Instance.OnAssessmentLoaded += a => loaded = a;
            var spawned = SpawnHumanoid();
            LicenseManager.OnLicenceChecked -= counted;
            Assert.Equal(new[] { avatar, spawned }, ErgoController.Instance.Avatars);
            Assert.Equal(2, checks);
            Assert.IsType<NoneAssessment>(spawned.Assessment);
            Assert.Equal(RapidAssessment.None, loaded);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        /// <summary>
        /// Expected scores by hand from the methods' tables and the code's level tables (results
        /// read as AssessmentResultStamp reads them: Result[0], left side).
        /// RULA neutral: arm 1, forearm 1, wrist 1, twist 1 -> A 1; neck 1, trunk 1, legs 1 -> B 1;
        /// C(1,1) = 1. Bent: arm >90° 4 + abducted 1 = 5, straight forearm 2, wrist 1 -> A 5;
        /// neck >20° 3, trunk >60° 4, legs 1 -> B 5; C(5,5) = 6 (criticality bounds 0/3/5).
        /// REBA neutral: A(trunk 1, neck 1, legs 1) 1, B(arm 1, forearm 1, wrist 1) 1, C 1. Bent:
        /// A(trunk 4, neck 2, legs 1) 5, B(arm 5, forearm 2, wrist 1) 7, C(5,7) = 8 (bounds 0/4/8).
        /// EAWS over 400 of its 1000-frame window (40%, column 33%): standing 6; strongly bent
        /// without support 30 + far reach at intensity 5, duration 2 -> 10 = 40 (bounds 0/25/50).
        /// ERGO-Square shoulders: abduction 0° -> 3, 153° -> 0.
        /// MURI: nine criteria at 1 = 9; bent: trunk 3, hands within 0.1 of the shoulders 2 -> 12
        /// (bounds 0/11/13). Reach zones: hands 0.25 in front at elbow height -> low zone 0, arms
        /// out 0.9 -> beyond the 0.5 cylinder 2.
        /// </summary>
        [Theory]
        [InlineData(RapidAssessment.Rula, 1, 0, 6, 2)]
        [InlineData(RapidAssessment.Reba, 1, 0, 8, 2)]
        [InlineData(RapidAssessment.Eaws, 6, 0, 40, 1)]
        [InlineData(RapidAssessment.ErgoSquare, 3, -1, 0, -1)]
        [InlineData(RapidAssessment.Muri, 9, 0, 12, 1)]
        [InlineData(RapidAssessment.ReachZones, 0, 0, 2, 2)]
        [InlineData(RapidAssessment.None, 0, -1, 0, -1)]
        public void EachMethodScoresTwoPosturesLiveAsItsRulesGive(RapidAssessment method, int neutralScore, int neutralCriticality, int bentScore, int bentCriticality)
        {
            LoadScene();
            var avatar = SceneHumanoid();
            foreach (var (posture, score, criticality) in new[] { (Neutral, neutralScore, neutralCriticality), (Bent, bentScore, bentCriticality) })
            {
                avatar.StartAssessment(AssessmentFactory.Create(method));
                Pose(avatar, posture);
                EngineHost.Run(400);

                Assert.Equal(method != RapidAssessment.None, ErgoController.Instance.Assessing);
                if (method == RapidAssessment.None)
                {
                    Assert.Null(avatar.Assessment.Score.GetScoreArray(RapidResultArray.ResultArray));
                    continue;
                }
                Assert.Equal(score, avatar.Assessment.Score.GetResult(0));
                if (criticality >= 0)
                {
                    Assert.Equal((ErgonomicsCriticality)criticality, avatar.Assessment.GetCriticality(score));
                    Assert.Equal(SyverioColor.ScoresColors[criticality], ErgoController.GetColorFromCriticity((ErgonomicsCriticality)criticality));
                }
            }
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void RebaRecordsTheTrunkBandOfAnExtendedTrunk()
        {
            LoadScene();
            var avatar = SceneHumanoid();
            avatar.StartAssessment(AssessmentFactory.Create(RapidAssessment.Reba));
            Pose(avatar, new[] { (HumanBodyBones.Spine, new Vector3(-15, 0, 0)) });
            EngineHost.Step();

            // 15° of extension: band 0 of the trunk levels, scored 2.
            Assert.Equal(0, avatar.Assessment.Score.GetScoreArray(RapidResultArray.MiddleArray)[(int)RapidMiddle.Trunk]);
            Assert.Equal(2, avatar.Assessment.Score.GetResult((int)RapidScore.Trunk));
        }

        [Fact]
        public void MuriScoresATrunkTwistOrSideBendAlikeToEitherSide()
        {
            LoadScene();
            var avatar = SceneHumanoid();
            avatar.StartAssessment(AssessmentFactory.Create(RapidAssessment.Muri));
            int Score(Vector3 spine)
            {
                Pose(avatar, Neutral.Append((HumanBodyBones.Spine, spine)).ToArray());
                EngineHost.Step();
                return avatar.Assessment.Score.GetResult(0);
            }

            // Neutral 9; 50° either way is closest to the 45° level of both tables: a twist adds
            // 1, a side bend 1 and its 50° tilt, closest to the 30° flexion level, 2 more.
            Assert.Equal(new[] { 10, 10 }, new[] { Score(new Vector3(0, -50, 0)), Score(new Vector3(0, 50, 0)) });
            Assert.Equal(new[] { 13, 13 }, new[] { Score(new Vector3(0, 0, -50)), Score(new Vector3(0, 0, 50)) });
        }

        [Fact]
        public void ChosenMethodIsLoadedStoredAndFallsBackToNoneWithoutLicence()
        {
            LoadScene();
            var avatar = SceneHumanoid();
            var ergo = ErgoController.Instance;
            var loaded = RapidAssessment.None;
            ergo.OnAssessmentLoaded += a => loaded = a;

            ergo.LoadAssessment(RapidAssessment.Reba);
            Assert.IsType<Reba>(avatar.Assessment);
            Assert.Equal(RapidAssessment.Reba, loaded);
            Assert.Equal("Reba", UserSession.Instance.RapidAssessment);
            Assert.Equal(RapidAssessment.Reba, ergo.AssessmentType);

            // The next licence check refuses REBA: back to None, stored.
            LicenseManager.CheckLicense();
            Assert.IsType<NoneAssessment>(avatar.Assessment);
            Assert.Equal(RapidAssessment.None, loaded);
            Assert.Equal("None", UserSession.Instance.RapidAssessment);

            // A stored method the licence refuses is not started for a new humanoid either.
            UserSession.Instance.RapidAssessment = "Rula";
            var second = SpawnHumanoid();
            Assert.IsType<NoneAssessment>(second.Assessment);
            Assert.Equal("None", UserSession.Instance.RapidAssessment);
        }

        [Fact]
        public void RigRenderersTakeTheGradientColourOfTheirLevel()
        {
            LoadScene();
            var avatar = SceneHumanoid();
            var renderers = avatar.GetComponentsInChildren<Renderer>().ToDictionary(r => r.name);
            var gradient = ColorTheme.Instance.AvatarGradient;

            avatar.StartAssessment(AssessmentFactory.Create(RapidAssessment.Rula));
            Pose(avatar, Bent);
            EngineHost.Run(2);

            // RULA bent: trunk 4 of 6 and neck 3 of 6 (levels 3 and 2 of 5), wrist 1 (level 0).
            Assert.Equal(gradient.Evaluate(3 / 5f), renderers["shou_4:joint_backbone_3"].material.color);
            Assert.Equal(gradient.Evaluate(3 / 5f), renderers["shou_4:back_upper"].material.color);
            Assert.Equal(gradient.Evaluate(2 / 5f), renderers["shou_4:head"].material.color);
            Assert.Equal(gradient.Evaluate(0), renderers["polySurface6"].material.color);

            avatar.StopAssessment();
            Assert.All(renderers.Values, r => Assert.Equal(Color.white, r.material.color));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void RigLackingUpperChestAndNeckRecordsAndScores()
        {
            LoadScene();
            var prefab = Host.HumanoidRig.CreatePrefab();
            foreach (var name in new[] { "UpperChest", "Neck" })
            {
                var bone = prefab.GetComponentsInChildren<Transform>(true).First(t => t.name == name);
                foreach (var child in bone.Cast<Transform>().ToArray())
                    child.SetParent(bone.parent);
                Object.DestroyImmediate(bone.gameObject);
            }
            Host.Scene.SetField(DeviceSpawner.Instance, "m_Spawnables", new AbstractSpawnable[] { prefab });
            // The scene's humanoid makes way for one of this rig.
            DeviceSpawner.Instance.KillHumanoid(TakeJobsTests.SceneHumanoid());

            var avatar = SpawnHumanoid();
            Assert.IsType<DummyBone>(avatar.ParametricBones.GetShiftedBone(HumanBodyBones.Neck));
            avatar.StartAssessment(AssessmentFactory.Create(RapidAssessment.Rula));
            Pose(avatar, Bent);
            var take = TakeJobsTests.Record(5);

            // As the full rig, but the neck is read from the head, unflexed here: neck 1 -> B 5, C 6.
            Assert.Equal(6, avatar.Assessment.Score.GetResult(0));
            TakeJobsTests.Replay(take);
            Assert.Equal(5, TakeManager.Instance.OpenedTake.Mocap.Frames);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void RigWithAMultiRigFileReadsItsBonesThroughTheShifts()
        {
            LoadScene();
            var plain = SceneHumanoid();
            var take = TakeJobsTests.Record(3, _ => Pose(plain, new[] { (HumanBodyBones.Neck, new Vector3(15, 0, 0)) }));
            // The rig's reference pose has the left arm hanging, and the upper chest turned a
            // quarter about the vertical with its children turned back: its rotations read from there.
            var hanging = Quaternion.Euler(0, 0, 90);
            var turned = Quaternion.Euler(0, 90, 0);
            var configuration = new CYTATOR.Syverio.Animation.MultiRigConfiguration();
            for (var i = 0; i < configuration.LocalShifts.Length; i++)
                configuration.LocalShifts[i] = configuration.WorldShifts[i] = i == (int)HumanBodyBones.LeftUpperArm ? hanging : Quaternion.identity;
            configuration.LocalShifts[(int)HumanBodyBones.UpperChest] = configuration.WorldShifts[(int)HumanBodyBones.UpperChest] = turned;
            foreach (var child in new[] { HumanBodyBones.Neck, HumanBodyBones.LeftShoulder, HumanBodyBones.RightShoulder })
                configuration.LocalShifts[(int)child] = Quaternion.Inverse(turned);
            var directory = CYTATOR.Syverio.Animation.MultiRigConfigurationSerializable.MultiRigDirectory;
            System.IO.Directory.CreateDirectory(directory);
            var file = directory + "MultiRig_Placeholder.bin";
            Assert.True(configuration.Serialize(file));
            try
            {
                var avatar = SpawnHumanoid();
                var arm = avatar.ParametricBones.GetShiftedBone(HumanBodyBones.LeftUpperArm);
                Assert.IsType<MultiRigBone>(arm);

                Pose(avatar, System.Array.Empty<(HumanBodyBones, Vector3)>());
                arm.Transform.localRotation = hanging;
                Assert.True(Quaternion.Angle(Quaternion.identity, arm.LocalRotation) < 0.01f);
                Assert.True(Quaternion.Angle(Quaternion.identity, arm.Rotation) < 0.01f);
                arm.LocalRotation = Quaternion.Euler(30, 0, 0);
                Assert.True(Quaternion.Angle(Quaternion.Euler(30, 0, 0) * hanging, arm.Transform.localRotation) < 0.01f);

                // A take recorded on the plain rig, replayed on this one, gives the recorded neck.
                var chest = avatar.Animator.GetBoneTransform(HumanBodyBones.UpperChest);
                chest.localRotation = turned;
                foreach (Transform child in chest)
                    (child.localPosition, child.localRotation) = (Quaternion.Inverse(turned) * child.localPosition, Quaternion.Inverse(turned));
                ErgoController.Instance.NextAvatar();
                TakeJobsTests.Replay(take);
                EngineHost.Run(2);
                var posture = avatar.AssessmentAvatar.PostureParameters;
                Assert.Equal(15f, posture.NeckFlexionExtension, 1);
                Assert.Equal(0f, posture.NeckLateralBending, 1);
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void LiftingIndexAndCarryingLimitsComeFromLabelMeasuresOverTheTake()
        {
            LoadScene();
            var avatar = SceneHumanoid();
            // Frames 0-4 straight arms 30° forward, 5-9 raised forward horizontally; the take's
            // avatar (with its 0.113 m chest offset) has the hips at 1 m, the feet at 0.11 m and the
            // hands at 1.134 m and 0.265 m ahead, then at 1.593 m and 0.53 m ahead.
            var take = TakeJobsTests.Record(10, frame => Pose(avatar, frame < 5
                ? new[] { (HumanBodyBones.LeftUpperArm, new Vector3(-30, 0, 90)), (HumanBodyBones.RightUpperArm, new Vector3(-30, 0, -90)) }
                : new[] { (HumanBodyBones.LeftUpperArm, new Vector3(0, 90, 0)), (HumanBodyBones.RightUpperArm, new Vector3(0, -90, 0)) }));
            TakeJobsTests.Replay(take);
            var configuration = TakeManager.Instance.OpenedTake.RangeConfiguration;
            var dt = TakeManager.Instance.OpenedTake.Mocap.DeltaTime;
            T Range<T>(Assessment assessment, float begin, float end, params (AssessmentMeasure, Measure)[] measures) where T : AssessmentRange
            {
                var label = new LabelLine(assessment, assessment.ToString(), configuration.RangeData);
                foreach (var (key, measure) in measures)
                    label.AddMeasure(key, measure);
                configuration.Labels.Add(label);
                var range = (T)RangeFactory.Create(label, begin * dt, end * dt, 0);
                label.TryInsertRange(range);
                range.UpdateScore();
                return range;
            }

            // Lift from frame 2 to 7. Start: V 1.024, H 0.265 -> 0.943 x 0.918; end: V 1.483,
            // H 0.53 -> HM 0.4717 x VM (1 - 0.3 x 0.733 = 0.780), the worse one. D 45.9 cm: DM
            // 0.82 + 4.5/45.9 = 0.918; a lift in the sagittal plane: AM 1.
            // RWL = 23 x 0.4717 x 0.780 x 0.918 x CM x FM = 7.771 x CM x FM.
            // A: poor grip CM 0.9 (V >= 75), 3 lifts/min under 1 h FM 0.88: RWL 6.155, LI 10/6.155.
            var a = Range<NioshRange>(Assessment.Niosh, 2.5f, 7.5f, (AssessmentMeasure.NioshGripQuality, new Measure<int>((int)LoadGripQuality.Mediocre)),
                (AssessmentMeasure.ActionFrequency, new Measure<int>((int)LiftFrequency.EveryTwentySeconds)), (AssessmentMeasure.ContinuousOperationTime, new Measure<int>((int)OverallTime.UnderOneHour)),
                (AssessmentMeasure.WeightHandled, new Measure<float>(10)), (AssessmentMeasure.MaxWeightHandled, new Measure<float>(10)));
            // B: good grip, 1 lift/min FM 0.94: RWL 7.305, LI 5/7.305; FILI 5/7.771.
            var b = Range<NioshRange>(Assessment.Niosh, 2.5f, 7.5f, (AssessmentMeasure.ActionFrequency, new Measure<int>((int)LiftFrequency.EveryMinute)),
                (AssessmentMeasure.WeightHandled, new Measure<float>(5)), (AssessmentMeasure.MaxWeightHandled, new Measure<float>(5)));
            Assert.Equal(6.1546f, a.NioshEvaluation.RWL, 3);
            Assert.Equal(1.6248f, a.NioshEvaluation.LI, 3);
            Assert.Equal(ErgonomicsCriticality.Medium, a.Criticality);
            Assert.Equal(0.6845f, b.NioshEvaluation.LI, 3);
            Assert.Equal(ErgonomicsCriticality.Low, b.Criticality);
            // Tasks by decreasing LI: CLI = LI_A + FILI_B x (1/(FM_A x FM_B) - 1/FM_A).
            var score = NioshMultiTask.ComputeScore(configuration);
            Assert.Equal(1.6248f + 0.6434f * (1 / (0.88f * 0.94f) - 1 / 0.88f), score.CLI, 3);
            Assert.Equal(a.NioshEvaluation.LI, score.HighestLiftingIndex);

            // Carrying 15 kg over 2 m (factor 0.8) with the hands at 1.134 m (factor 0.8), 8 h a day:
            // the two lowest factors give 0.64 x (5, 15, 25) kg and 0.64 x (3, 7.5, 12) t.
            var x = Range<X35109Range>(Assessment.X35109, 0.5f, 3.5f, (AssessmentMeasure.MovementType, new Measure<int>((int)MovementType.Transportation)),
                (AssessmentMeasure.WeightHandled, new Measure<float>(15)), (AssessmentMeasure.X35WorkDurationHours, new Measure<int>(8)),
                (AssessmentMeasure.X35LiftingDistance, new Measure<int>((int)X35DistanceCoef.Medium)));
            Assert.Equal(new[] { 3.2f, 9.6f, 16f }, x.X35109Evaluation.Results.Select(r => (float)System.Math.Round(r, 3)));
            Assert.Equal(7.68f, x.X35109Evaluation.TonnageResults[(int)X35109Threshold.Max], 3);
            Assert.Equal(ErgonomicsCriticality.Medium, x.Criticality);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void ErgoSquareTracksFabricationOrdersLiveAndAggregatesThemOffline()
        {
            LoadScene();
            var avatar = DeviceSpawner.Instance.InstantiateDevice(Device.Humanoid).GetComponent<SyverioAvatar>();
            ErgoController.Instance.LoadAssessment(RapidAssessment.ErgoSquare);
            EngineHost.Step(1f);
            var manager = avatar.GetComponent<ErgoSquareHumanoidManager>();
            TakeManager.Instance.StartRecording();
            var frames = new System.Collections.Generic.List<ErgoSquareAssessmentScore>();
            void Run(int count, (HumanBodyBones, Vector3)[] posture)
            {
                Pose(avatar, posture);
                for (var i = 0; i < count; i++)
                {
                    EngineHost.Step();
                    frames.Add((ErgoSquareAssessmentScore)avatar.Assessment.Score.Clone());
                }
            }

            // Order 1: 8 neutral frames (shoulders 3, trunk 2), 2 bent (shoulders 0, trunk 0):
            // 20% of the worst level, under 30% -> Medium for both.
            manager.BeginFabricationOrder("Order 1");
            Run(8, Neutral);
            Run(2, Bent);
            var order1 = ErgoSquare.ComputeFabricationOrderResults(frames.ToArray());
            Assert.Equal("[Medium,Medium,Unconstrained,Unconstrained]", manager.CurrentFabricationOrderScore.ToString());
            Assert.Equal(manager.CurrentFabricationOrderScore.ToString(), order1.ToString());
            Assert.Equal(10, order1.FrameNumber);

            // Order 2: 10 neutral frames -> Unconstrained. Balance line: Medium for half the frames
            // (occasional) -> Medium.
            manager.BeginFabricationOrder("Order 2");
            frames.Clear();
            Run(10, Neutral);
            manager.EndFabricationOrder();
            var evaluation = ErgoSquare.ComputeErgoSquareResults(new[] { order1, ErgoSquare.ComputeFabricationOrderResults(frames.ToArray()) });
            Assert.Equal("[Medium,Medium,Unconstrained,Unconstrained]", evaluation.ToString());
            Assert.Equal(evaluation.ToString(), manager.Evaluation.ToString());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void PostureDetectorClassifiesTheRigWithTheShippedConfiguration()
        {
            LoadScene();
            var avatar = SceneHumanoid();
            var bones = avatar.ParametricBones;
            var detector = avatar.gameObject.AddComponent<PostureDetector>();
            var sitting = new[] { (HumanBodyBones.LeftUpperLeg, new Vector3(-90, 0, 0)), (HumanBodyBones.RightUpperLeg, new Vector3(-90, 0, 0)),
                (HumanBodyBones.LeftLowerLeg, new Vector3(90, 0, 0)), (HumanBodyBones.RightLowerLeg, new Vector3(90, 0, 0)) };
            var kneeling = new[] { (HumanBodyBones.LeftLowerLeg, new Vector3(90, 0, 0)), (HumanBodyBones.RightLowerLeg, new Vector3(90, 0, 0)) };
            BasicPosture Detect((HumanBodyBones, Vector3)[] posture)
            {
                Pose(avatar, posture);
                return detector.Predict(bones);
            }

            Assert.Equal(BasicPosture.Undetermined, Detect(Neutral));
            detector.StartPrediction();
            Assert.Equal(BasicPosture.Standing, Detect(Bent));
            Assert.Equal(BasicPosture.Sitting, Detect(sitting));
            Assert.Equal(BasicPosture.Kneeling, Detect(kneeling));
            Assert.Equal(BasicPosture.Undetermined, Detect(new[] { (HumanBodyBones.Hips, new Vector3(180, 0, 0)) }));

            // A change counts once held longer than the minimum duration (0.2).
            Pose(avatar, Neutral);
            Assert.Equal(BasicPosture.Undetermined, detector.Predict(bones, 0.1f));
            Assert.Equal(BasicPosture.Undetermined, detector.Predict(bones, 0.25f));
            Assert.Equal(BasicPosture.Standing, detector.Predict(bones, 0.35f));
            Pose(avatar, sitting);
            Assert.Equal(BasicPosture.Standing, detector.Predict(bones, 0.4f));
            Assert.Equal(BasicPosture.Sitting, detector.Predict(bones, 0.7f));
        }
    }
}
