/*
 * Computes per-frame ergonomic scores and aggregated statistics for the take opened by
 * TakeManager. On load, SetUpStatistics keeps the take's animation, builds an analyzer and
 * allocates one score per frame. It then runs the focused avatar's assessment over every frame and
 * builds results over the reviewed frame ranges, or over the whole take when none are reviewed.
 * The review methods edit that range set and regenerate when it changes. An assessment change
 * recomputes scores and results while keeping the current ranges. Unloading clears all of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Array = System.Array;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Animation;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Record;
using UnityEngine;

namespace CYTATOR.Syverio.Statistics
	{
	public class StatisticsController : MonoBehaviourSingleton<StatisticsController>
	{

		public AbstractStatisticResult Results { get; private set; }

		public MocapAnimation MocapAnimation { get; private set; }
		public MocapAnalyzer MocapAnalyzer { get; private set; }
		/// <summary>
		/// One score per frame, typed at runtime to the assessment's score class. Null means no
		/// take is set up, which TotalFrames reports as 0.
		/// </summary>
		public AbstractAssessmentScore[] Scores { get; private set; }

		public int TotalFrames
		{
			get
			{
				if (!IsScoreAvailable)
					return 0;
				return Scores.Length;
			}
		}

		public bool IsScoreAvailable
		{
			get
			{
				return null != Scores;
			}
		}

		public GlobalStatsData StatisticsData { get; private set; } = new GlobalStatsData();

		public OccurrenceStatsData OccurrenceData { get; private set; } = new OccurrenceStatsData();

		/// <summary>
		/// Reviewed ranges in frame units; adding a range equal to one already present leaves the
		/// set unchanged.
		/// </summary>
		private readonly HashSet<FrameRange> m_Reviews = new HashSet<FrameRange>();


		public event Action OnTimeFrameAnalyzeReset;

		public event Action<float> OnTimeFrameAnalyzing;


		public event Action OnStatisticsGenerated;

		public event Action OnStatisticsRefreshed;


		/// <summary>
		/// Because OnTakeLoaded fires at once for an already open take, setup also happens when
		/// this controller wakes after loading.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			if (MonoBehaviourSingleton<TakeManager>.Exists)
			{
				TakeManager takeManager = MonoBehaviourSingleton<TakeManager>.Instance;
				takeManager.OnTakeLoaded += SetUpStatistics;
				takeManager.OnTakeUnloaded += Clear;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (MonoBehaviourSingleton<TakeManager>.Exists)
			{
				TakeManager takeManager = MonoBehaviourSingleton<TakeManager>.Instance;
				takeManager.OnTakeLoaded -= SetUpStatistics;
				takeManager.OnTakeUnloaded -= Clear;
			}
		}

		public void UpdateFromLabel()
		{
			GenerateErgoParameters();
			UpdateStatistics();
		}

		public void GenerateErgoParameters()
		{
			// Without a focused avatar nothing is recomputed and the existing scores stay.
			SyverioAvatar avatar = MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar;
			if (null == avatar)
				return;
			float time = 0;

			var parameters = avatar.AssessmentAvatar.LabelParameters;
			var assessment = avatar.Assessment;
			// Eaws is cleared and sized to the frame count before any frame is computed.
			if (assessment is Eaws eaws)
			{
				eaws.Clear();
				eaws.SetFrameCount(MocapAnimation.Frames);
			}

			// Needed here because of the Eaws class to properly generate statistic data.
			parameters.ClearMeasures();

			OnTimeFrameAnalyzeReset?.Invoke();
			// Time starts at 0 and grows by DeltaTime per frame; with DeltaTime 0.04, frame 5
			// reports 0.2 s.
			for (int i = 0; i < MocapAnimation.Frames; i++)
			{
				OnTimeFrameAnalyzing?.Invoke(time);
				assessment.Compute(MocapAnalyzer.GetRawPostureParameters(i), parameters, MocapAnalyzer.GetAvatar(i));
				// Each slot gets a clone taken right after that frame's Compute, rather than the
				// shared Score object.
				Scores[i] = assessment.Score.Clone();
				time += MocapAnimation.DeltaTime;
			}
		}

		private void UpdateStatistics()
		{
			if (null == Results)
			{
				return;
			}
			Results.GenerateResults(Scores);
			// Duration covers reviewed frames only; for example, 90 reviewed frames at 1/30 s each
			// give 3 s.
			float duration = Results.ReviewedFrames * MocapAnimation.DeltaTime;

			StatisticsData = new GlobalStatsData(Results, duration)
			{
				Distance = MocapAnalyzer.DistanceData.GetDistanceRange(Results.Ranges),
			};

			// Only Rula and Reba build occurrence data. The other listed types keep the previous
			// OccurrenceData, and an unlisted type is logged.
			switch (Results.AssessmentType)
			{
				case RapidAssessment.Rula:
				case RapidAssessment.Reba:
					OccurrenceData = new OccurrenceStatsData()
					{
						Frames = Results.ReviewedFrames,
						Duration = duration,
						Occurrences = ((RulaStatisticResult)Results).GetOccurrenceData()
					};
					break;

				case RapidAssessment.None:
				case RapidAssessment.Eaws:
				case RapidAssessment.ErgoSquare:
				case RapidAssessment.Muri:
				case RapidAssessment.ReachZones:
					break;

				default:
					Debug.LogError($"No handler for {Results.AssessmentType} in {nameof(StatisticsController)}.");
					break;
			}

			OnStatisticsRefreshed?.Invoke();
		}

		private void GenerateStatistics()
		{
			HashSet<FrameRange> ranges;
			if (m_Reviews.Count == 0)
			{
				// With no reviews the whole take is used; for example, 300 frames give the range 0
				// to 299.
				ranges = new HashSet<FrameRange>() { new FrameRange(0, TotalFrames - 1) };
			}
			else
			{
				// The live review set itself is passed to the new result.
				ranges = m_Reviews;
			}
			Results = InitStatisticsComputer(MonoBehaviourSingleton<ErgoController>.Instance.AssessmentType, ranges);
			UpdateStatistics();
			OnStatisticsGenerated?.Invoke();
		}

		public void ReviewRange(TimeRange range)
		{
			// Add returns false for a range already reviewed, which skips regeneration.
			if (m_Reviews.Add(CreateFrameRange(range)))
			{
				GenerateStatistics();
			}
		}

		public void UpdateRange(TimeRange oldRange, TimeRange newRange)
		{
			bool removeResult = m_Reviews.Remove(CreateFrameRange(oldRange));
			bool addResult =  m_Reviews.Add(CreateFrameRange(newRange));
			// Both calls always run. Replacing a range with an equal one gives true for both and
			// still regenerates.
			if(removeResult | addResult)
			{
				GenerateStatistics();
			}
		}

		public void UnreviewRange(TimeRange range)
		{
			if (m_Reviews.Remove(CreateFrameRange(range)))
			{
				GenerateStatistics();
			}
		}

		/// <summary>
		/// Reviews every range not yet reviewed, then regenerates once.
		/// </summary>
		public void ReviewRanges(IEnumerable<TimeRange> ranges)
		{
			var added = false;
			foreach (var range in ranges)
				added |= m_Reviews.Add(CreateFrameRange(range));
			if (added)
			{
				GenerateStatistics();
			}
		}

		/// <summary>
		/// Unreviews every range reviewed, then regenerates once.
		/// </summary>
		public void UnreviewRanges(IEnumerable<TimeRange> ranges)
		{
			var removed = false;
			foreach (var range in ranges)
				removed |= m_Reviews.Remove(CreateFrameRange(range));
			if (removed)
			{
				GenerateStatistics();
			}
		}

		/// <summary>
		/// Reviews these ranges alone, then regenerates.
		/// </summary>
		public void ReviewRangesOnly(IEnumerable<TimeRange> ranges)
		{
			// Regenerates even if the set is unchanged; an empty input falls back to the whole
			// take.
			m_Reviews.Clear();
			m_Reviews.UnionWith(ranges.Select(CreateFrameRange));
			GenerateStatistics();
		}

		public void ClearReviewedRanges()
		{
			if (m_Reviews.Count != 0)
			{
				m_Reviews.Clear();
				GenerateStatistics();
			}
		}

		private FrameRange CreateFrameRange(TimeRange timeRange)
		{
			// Needs a set-up take, because MocapAnimation is null after Clear.
			return new FrameRange(MocapAnimation.TimeToFrame(timeRange.BeginTime),
				MocapAnimation.TimeToFrame(timeRange.EndTime));
		}

		public void SetUpStatistics(Take take)
		{
			SyverioAvatar avatar = MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar;
			// Empty mocaps, or no focused avatar, leave the controller without scores.
			if (take.Mocap.Frames > 0 && avatar != null)
			{
				MocapAnimation = take.Mocap;
				MocapAnalyzer = new MocapAnalyzer(take.Mocap);
				// The array is created with the score's concrete type, so its elements match what
				// Clone returns for this assessment.
				Scores = (AbstractAssessmentScore[])Array.CreateInstance(avatar.Assessment.Score.GetType(), take.Mocap.Frames);
				GenerateErgoParameters();

				GenerateStatistics();
				// Assessment changes are followed only while a take is set up; Clear removes this
				// handler.
				MonoBehaviourSingleton<ErgoController>.Instance.OnAssessmentLoaded += UpdateFromAssessment;
			}
		}

		public void Clear()
		{
			if(MonoBehaviourSingleton<ErgoController>.Exists)
				MonoBehaviourSingleton<ErgoController>.Instance.OnAssessmentLoaded -= UpdateFromAssessment;
			MocapAnimation = null;
			MocapAnalyzer = null;
			Scores = null;
			Results = null;
			m_Reviews.Clear();
		}

		private void UpdateFromAssessment(RapidAssessment assessment)
		{
			SyverioAvatar avatar = MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar;

			// Nothing is redone when the results already use this assessment or no avatar is
			// focused.
			if (CheckAbstractStatisticsResultAssessment(assessment) || avatar == null)
			{
				return;
			}

			Scores = (AbstractAssessmentScore[])Array.CreateInstance(avatar.Assessment.Score.GetType(), MocapAnimation.Frames);
			GenerateErgoParameters();

			// The previous result's ranges are carried over, so reviews survive the assessment
			// change.
			Results = InitStatisticsComputer(assessment, Results.Ranges);
			UpdateStatistics();
			OnStatisticsGenerated?.Invoke();
		}

		private AbstractStatisticResult InitStatisticsComputer(RapidAssessment assessment, HashSet<FrameRange> ranges)
		{
			switch (assessment)
			{
				case RapidAssessment.None:          return new NoneStatisticResult(ranges);
				case RapidAssessment.Rula:          return new RulaStatisticResult(ranges);
				case RapidAssessment.Reba:          return new RebaStatisticResult(ranges);
				case RapidAssessment.Eaws:          return new EawsStatisticResult(ranges);
				case RapidAssessment.ErgoSquare:    return new ErgoSquareStatisticResult(ranges);
				case RapidAssessment.Muri:          return new MuriStatisticResult(ranges);
				case RapidAssessment.ReachZones:    return new ReachZonesStatisticResult(ranges);
				default:
					throw new NotImplementedException($"Missing implementation for {assessment} assessment in statistics result initialization.");
			}
		}

		/// <summary>
		/// True only when results exist and were built for this same assessment.
		/// </summary>
		private bool CheckAbstractStatisticsResultAssessment(RapidAssessment assessment)
		{
			return Results != null && assessment == Results.AssessmentType;
		}
	}
}
