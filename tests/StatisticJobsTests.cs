/*
 * These tests exercise StatisticsController on a recorded take. Pose sets three bones from the
 * frame number. LoadTake records 20 posed frames, replays them and returns the opened take. The
 * first test switches assessment methods and review ranges and checks frame counts, distances and
 * result types, then checks that stopping the replay clears the results. The theory builds uniform
 * MURI scores directly and checks how a per-criterion score maps to criticality and total.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Statistics;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Statistics over a loaded take, from the host's scene.
    /// </summary>
    public class StatisticJobsTests : EngineScene
    {
        /// <summary>
        /// Walks the hips 0.1 a frame and bends the trunk and the left arm more each frame.
        /// </summary>
        internal static void Pose(int frame)
        {
            var animator = ErgoController.Instance.FocusedAvatar.Animator;
            // Frame n puts the hips at x = 0.1 n, so frames 0 to 19 span 1.9 along x.
            animator.GetBoneTransform(HumanBodyBones.Hips).position = new Vector3(0.1f * frame, 1, 0);
            animator.GetBoneTransform(HumanBodyBones.Spine).localRotation = Quaternion.Euler(4 * frame, 0, 0);
            animator.GetBoneTransform(HumanBodyBones.LeftUpperArm).localRotation = Quaternion.Euler(0, 0, 9 * frame);
        }

        /// <summary>
        /// Records a 20-frame take of a walking, bending humanoid, over more than the first second
        /// that the dashboard shows, and loads it as the take list does.
        /// </summary>
        internal static Take LoadTake()
        {
            LoadScene();
            // Each of the 20 frames sleeps 60 ms, about 1.2 s in all, so the take runs past one
            // second.
            TakeJobsTests.Replay(TakeJobsTests.Record(20, frame => { Pose(frame); Thread.Sleep(60); }));
            return TakeManager.Instance.OpenedTake;
        }

        [Fact]
        public void LoadedTakeIsScoredByTheMethodOverTheReviewedRangesUntilUnloaded()
        {
            var take = LoadTake();
            var stats = StatisticsController.Instance;
            var deltaTime = take.Mocap.DeltaTime;

            Assert.IsType<NoneStatisticResult>(stats.Results);
            Assert.Equal(20, stats.Scores.Length);
            Assert.Equal(20, stats.StatisticsData.Frames);
            // Duration is the frame count times the mocap delta time, compared to four decimals.
            Assert.Equal(20 * deltaTime, stats.StatisticsData.Duration, 4);
            // With hips moving from 0 to 1.9, the whole take covers a distance of 1.9.
            Assert.Equal(1.9f, stats.StatisticsData.Distance, 3);

            ErgoController.Instance.LoadAssessment(RapidAssessment.Rula);
            Assert.Equal(RapidAssessment.Rula, stats.Results.AssessmentType);
            Assert.IsType<Rula>(ErgoController.Instance.FocusedAvatar.Assessment);
            Assert.InRange(stats.StatisticsData.MeanScore, 1, 7);
            Assert.Equal(20, stats.OccurrenceData.Frames);

            // Periods as the timeline's review toggles hand them: frames first..last.
            var line = new LabelLine(Assessment.Rula, "Reviewed", take.RangeConfiguration.RangeData);
            // Each bound sits half a frame after a frame's start, so Period(0, 4) runs from 0.5 to
            // 4.5 frame times and counts frames 0 to 4.
            TimeRange Period(int first, int last) => RangeFactory.Create(line, (first + 0.5f) * deltaTime, (last + 0.5f) * deltaTime, 0);
            stats.ReviewRange(Period(0, 4));
            Assert.Equal(5, stats.StatisticsData.Frames);
            // Frames 0 to 4 move the hips from 0 to 0.4.
            Assert.Equal(0.4f, stats.StatisticsData.Distance, 3);
            stats.ReviewRanges(new[] { Period(10, 14), Period(15, 19) });
            // Adding two five-frame periods to the first gives 5 + 5 + 5 = 15 frames.
            Assert.Equal(15, stats.OccurrenceData.Frames);
            stats.UnreviewRanges(new[] { Period(0, 4), Period(10, 14) });
            // Removing the first two periods leaves only frames 15 to 19.
            Assert.Equal(new FrameRange(15, 19), Assert.Single(stats.Results.Ranges));
            stats.ReviewRangesOnly(new[] { Period(2, 3), Period(6, 7) });
            // ReviewRangesOnly replaces the earlier periods: 2 + 2 = 4 frames.
            Assert.Equal(4, stats.StatisticsData.Frames);

            // Each method switch keeps the reviewed periods, so every method still counts 4
            // frames.
            foreach (var method in new[] { RapidAssessment.Reba, RapidAssessment.Eaws, RapidAssessment.ErgoSquare, RapidAssessment.ReachZones })
            {
                ErgoController.Instance.LoadAssessment(method);
                Assert.Equal(method, stats.Results.AssessmentType);
                Assert.Equal(4, stats.StatisticsData.Frames);
            }
            // The MURI screen reviews each technical action in turn, then clears the review.
            ErgoController.Instance.LoadAssessment(RapidAssessment.Muri);
            Assert.IsType<MuriStatisticResult>(stats.Results);
            // By the theory below, the MURI mean ranges from 9 (all criticality 1) to 27 (all
            // criticality 3).
            Assert.InRange(stats.StatisticsData.MeanScore, 9, 27);
            // A label change scores the take again: each criterion's shares still add up to 100 %.
            stats.UpdateFromLabel();
            Assert.All(((MuriStatisticResult)stats.Results).SubScoreExposition, shares => Assert.Equal(100, shares.Sum()));
            ErgoController.Instance.LoadAssessment(RapidAssessment.None);
            Assert.IsType<NoneStatisticResult>(stats.Results);

            TakeManager.Instance.StopReplay();
            // Stopping the replay clears both the results and the per-frame scores.
            Assert.Null(stats.Results);
            Assert.Null(stats.Scores);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Theory]
        [InlineData(3, 3, 27)]
        [InlineData(2, 2, 18)]
        [InlineData(1, 1, 9)]
        public void MuriCriticalityRunsFromOneToThree(int score, int criticality, int total)
        {
            // Ten frames are built, and every criterion in each frame has the same score.
            var scores = Enumerable.Range(0, 10).Select(_ =>
            {
                var frame = new BasicAssessmentScore(1, Muri.CriteriasLength);
                for (var criterion = 0; criterion < Muri.CriteriasLength; criterion++)
                    frame.MiddleSideTab[criterion] = score;
                return frame;
            }).ToArray();
            // One range from 0 to 9 covers all ten frames.
            var result = new MuriStatisticResult(new HashSet<FrameRange> { new FrameRange(0, 9) });

            result.GenerateResults(scores);

            Assert.All(result.CriteriaResult, value => Assert.Equal(criticality, value));
            // The rows give a total of nine times the criticality: 27, 18 and 9.
            Assert.Equal(total, result.MeanScore);
        }
    }
}
