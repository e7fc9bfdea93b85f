using System;
using System.IO;
using System.Linq;
using System.Threading;
using CYTATOR.Syverio;
using CYTATOR.Syverio.Devices;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Statistics;
using CYTATOR.Syverio.Storage;
using CYTATOR.Syverio.UI;
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The classes added to compile the program: the RULA and REBA tables, the user session, the
    /// licence check and the statistics' review ranges.
    /// </summary>
    public class CompileGapsTests : EngineScene
    {
        /// <summary>
        /// A neutral posture: both arms at the sides (shoulder 0, elbow 80, wrist 0), neck 5, trunk 0.
        /// </summary>
        private static RawPostureParameters Neutral() => new RawPostureParameters
        {
            LeftElbowFlexion = 80f, RightElbowFlexion = 80f, NeckFlexionExtension = 5f,
        };

        /// <summary>
        /// Bent forward and twisted (trunk 40 / 70, rotation 15), neck 25, the left arm reaching
        /// up (shoulder 100 raised 20, elbow 120, wrist 30 deviated 25 twisted 30), the right arm low
        /// (shoulder 30, elbow 80, wrist 10), knees bent 70 and 40 (read by REBA only).
        /// </summary>
        private static RawPostureParameters Strained(float trunk) => new RawPostureParameters
        {
            TrunkFlexionExtension = trunk, TrunkAxialRotation = 15f, NeckFlexionExtension = 25f,
            LeftShoulderFlexionExtension = 100f, LeftShoulderElevation = 20f, LeftElbowFlexion = 120f,
            LeftWristFlexionExtension = 30f, LeftWristDeviation = 25f, LeftForearmPronosupination = 30f,
            RightShoulderFlexionExtension = 30f, RightElbowFlexion = 80f, RightWristFlexionExtension = 10f,
            LeftLowerLegForwardFlexion = 70f, RightLowerLegForwardFlexion = 40f,
        };

        [Fact]
        public void RulaFinalScoresFollowThePublishedTables()
        {
            var rula = AssessmentFactory.Create(RapidAssessment.Rula);

            // Neutral: upper arm band 1 -> 1, elbow 80 -> 1, wrist 0 -> 1, no twist: table A = 1;
            // neck 5 (dead zone) -> 1, trunk 0 -> 1, legs 1: table B = 1; table C [1,1] = 1.
            rula.Compute(Neutral(), new LabelParameters(), null);
            Assert.Equal(new[] { 1, 1 }, rula.GetScore<BasicAssessmentScore>().Result.Take(2));

            // Strained. Left: shoulder 100 -> 4, raised +1 = 5; elbow 120 -> 2; wrist 30 -> 3,
            // deviated +1 = 4; twist 30 -> 2: table A [5,2][4,2] = 7.
            // Right: shoulder 30 -> 2; elbow 80 -> 1; wrist 10 -> 2, no twist: table A [2,1][2,1] = 3.
            // Neck 25 -> 3; trunk 40 -> 3, twisted +1 = 4; legs 1: table B [3][4,1] = 5.
            // Table C: left [7,5] = 7, right [3,5] = 4.
            rula.Compute(Strained(40f), new LabelParameters(), null);
            Assert.Equal(new[] { 7, 4 }, rula.GetScore<BasicAssessmentScore>().Result.Take(2));
        }

        [Fact]
        public void RebaFinalScoresFollowThePublishedTables()
        {
            var reba = AssessmentFactory.Create(RapidAssessment.Reba);

            // Neutral: trunk 0 -> 1, neck 5 (dead zone) -> 1, legs even and straight -> 1:
            // table A = 1; upper arm 1, elbow 80 -> 1, wrist 0 -> 1: table B = 1; table C [1,1] = 1.
            reba.Compute(Neutral(), new LabelParameters(), null);
            Assert.Equal(new[] { 1, 1 }, reba.GetScore<BasicAssessmentScore>().Result.Take(2));

            // Strained: trunk 70 -> 4, twisted +1 = 5; neck 25 -> 2; knees 70 and 40: uneven 2,
            // flexed past 60 +2 = 4: table A [5][2,4] = 9.
            // Left: shoulder 100 -> 4, raised +1 = 5; elbow 120 -> 2; wrist 30 -> 2, deviated and
            // twisted +1 = 3: table B [5][2,3] = 8; table C [9,8] = 11.
            // Right: shoulder 30 -> 2; elbow 80 -> 1; wrist 10 -> 1: table B [2][1,1] = 1;
            // table C [9,1] = 9.
            reba.Compute(Strained(70f), new LabelParameters(), null);
            Assert.Equal(new[] { 11, 9 }, reba.GetScore<BasicAssessmentScore>().Result.Take(2));
        }

        [Fact]
        public void UserSessionKeepsItsValuesAcrossARestart()
        {
            Assert.Equal(-1, UserSession.Instance.ProjectId);
            Assert.True(Directory.Exists(UserSession.Instance.DatabaseDirectory));
            Assert.StartsWith(UserFolder, UserSession.Instance.DatabaseDirectory);

            var projectPath = Path.Combine(UserFolder, "Projects");
            UserSession.Instance.ProjectId = 3;
            UserSession.Instance.RapidAssessment = nameof(RapidAssessment.Reba);
            UserSession.Instance.ProjectPath = projectPath;

            EngineHost.Reset();
            EngineHost.SetPaths(AppContext.BaseDirectory, UserFolder);

            Assert.Equal(3, UserSession.Instance.ProjectId);
            Assert.Equal(nameof(RapidAssessment.Reba), UserSession.Instance.RapidAssessment);
            Assert.Equal(projectPath, UserSession.Instance.ProjectPath);
        }

        [Fact]
        public void ReviewRangesRegenerateTheStatisticsOnce()
        {
            LoadScene();
            TakeJobsTests.Replay(TakeJobsTests.Record(10));

            var statistics = StatisticsController.Instance;
            var generated = 0;
            statistics.OnStatisticsGenerated += () => generated++;
            var duration = TakeManager.Instance.OpenedTake.Mocap.Duration;
            var data = new RangeData(duration);
            TimeRange Range(float begin, float end)
            {
                var range = new TimeRange(null, data);
                range.SetRange(begin * duration, end * duration, 0f);
                return range;
            }

            // Parts of the take: frames 0-1, 2-4 and 5-7 of its 10.
            var ranges = new[] { Range(0f, 0.2f), Range(0.3f, 0.5f), Range(0.6f, 0.8f) };
            statistics.ReviewRanges(ranges);
            Assert.Equal(1, generated);
            Assert.Equal(2 + 3 + 3, statistics.Results.ReviewedFrames);

            statistics.UnreviewRanges(ranges.Take(2));
            Assert.Equal(2, generated);
            Assert.Equal(3, statistics.Results.ReviewedFrames);

            statistics.ReviewRangesOnly(ranges.Take(2));
            Assert.Equal(3, generated);
            Assert.Equal(2 + 3, statistics.Results.ReviewedFrames);
        }
    }
}
