using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
    public abstract class AbstractAssessmentCompute
    {
        /// <summary>
        /// Flattens a 1-based major/minor pair into a 0-based index with n minor entries per major
        /// row. For example n=3, major=2, minor=1 gives 3.
        /// </summary>
        protected int Subrow(int n, int major, int minor)
        {
            return n * (major - 1) + minor - 1;
        }
    }

	/// <summary>
	/// Abstract implementation of a syverioAssessment.
	/// </summary>
	public abstract class AbstractRapidAssessment : IRapidAssessment
    {
        public readonly AvatarColorLevels ColorLevels;

        /// <summary>
        /// The score for each limb
        /// </summary>
        public abstract AbstractAssessmentScore Score { get; }

        /// <summary>
        /// The <see cref="RapidAssessment"/> of the script.
        /// </summary>
        public abstract RapidAssessment AssessmentType { get; }

        /// <summary>
        /// Gets maximum colored levels for each colored bone.
        /// </summary>
        public abstract int[] MaxColorLevels { get; }

        /// <summary>
        /// Gets score -> criticality lookup table.
        /// </summary>
        public abstract int[] Criticalities { get; }

        public AbstractRapidAssessment()
        {
            // ColorLevels reads MaxColorLevels through a virtual call during base construction, so
            // subclass overrides must not depend on fields their own constructor sets.
            ColorLevels = new AvatarColorLevels(this);
        }

        /// <summary>
        /// Cast the current score to the type.
        /// </summary>
        /// <typeparam name="T">The type of syverioAssessment.</typeparam>
        /// <returns>The type of syverioAssessment.</returns>
        public T GetScore<T>() where T : AbstractAssessmentScore
        {
            return Score as T;
        }

        /// <summary>
        /// Compute the whole body score via the PostureParameters
        /// </summary>
        /// <param name="rawPostureParameters">The avatar's posture parameters.</param>
		/// <param name="labelParameters">The avatar's label parameters.</param>
		/// <param name="assessmentAvatar">The currently computed avatar's label parameters.</param>
		public abstract void Compute(RawPostureParameters rawPostureParameters, LabelParameters labelParameters, IAssessmentAvatar assessmentAvatar);

        public virtual void UpdateColorLevels() { }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected bool IsAboveForearmTolerance(float forearmPronosupinationAngle)
        {
	        // The limit is strict, so exactly 20 degrees either way is still within tolerance.
	        return Math.Abs(forearmPronosupinationAngle) > AnglesTolerance.FOREARM_TOLERANCE;
        }

        /// <summary>
        /// Get the criticality level associated to the score. Uses the score -> criticality lookup table.
        /// </summary>
        /// <returns>The criticality level.</returns>
        public ErgonomicsCriticality GetCriticality(int score)
        {
            // Maps a score onto the lookup table. With Eaws thresholds {0, 25, 50}, the index
            // found for the score becomes the criticality level.
            return (ErgonomicsCriticality) Maths.MathMisc.LowerNearIndex(Criticalities, score);
        }
    }

    /// <summary>
    /// Known scalar result range and distribution.
    /// </summary>
    public abstract class AbstractScorableRapidAssessment : AbstractRapidAssessment
    {
        /// <summary>
        /// Tick count of painter
        /// </summary>
        public abstract int ScoreTicks { get; }

        /// <summary>
        /// The max score for each limb
        /// </summary>
        public abstract int[] LimbsMaxScores { get; }

        /// <summary>
        /// The minimum total score.
        /// </summary>
        public abstract int MinScore { get; }

        /// <summary>
        /// The maximum total score.
        /// </summary>
        public abstract int MaxScore { get; }
    }

	public static class RapidAssessmentExtension
    {
        /// <summary>
        /// Get whether the assessment fills the limb array.
        /// </summary>
        /// <param name="assessment">The <see cref="RapidAssessment"/> to check.</param>
        /// <returns>Whether limb array is filled.</returns>
        public static bool IsLimbDependent(this RapidAssessment assessment)
        {
            // Only these two assessments fill per-limb scores; other types leave the limb array
            // unused.
            return assessment == RapidAssessment.Rula || assessment == RapidAssessment.Reba;
        }
    }

    /// <summary>
    /// Retrieve an evaluator from an enum of applications.
    /// </summary>
    public static class AssessmentFactory
    {
        /// <summary>
        /// Create a syverioAssessment of the provided type.
        /// </summary>
        /// <param name="assessment">The assessment to create.</param>
        /// <returns>The created assessment.</returns>
        public static AbstractRapidAssessment Create(RapidAssessment assessment)
        {
            switch (assessment)
            {
                case RapidAssessment.None:
                    // None still returns a real object, so callers always get an instance for it;
                    // only unmapped values give null.
                    return new NoneAssessment();
                case RapidAssessment.Rula:
                    return new Rula();
                case RapidAssessment.Reba:
                    return new Reba();
                case RapidAssessment.Eaws:
                    return new Eaws();
                case RapidAssessment.ErgoSquare:
                    return new ErgoSquare();
                case RapidAssessment.Muri:
                    return new Muri();
                case RapidAssessment.ReachZones:
                    return new ReachZones.ReachZonesAssessment();
                default:
                    Debug.LogError($"{nameof(AssessmentFactory)}: {assessment} is missing assessment factory implementation.");
                    return null;
            }
        }
    }

    /// <summary>
    /// Base result of computing body parts.
    /// </summary>
    public abstract class AbstractAssessmentScore
    {
        /// <summary>
        /// Get the score from the provided enum
        /// </summary>
        /// <param name="array">The array enum</param>
        /// <returns>The returned score, can be null.</returns>
        public abstract int[] GetScoreArray(RapidResultArray array);

        /// <summary>
        /// Cast to a <see cref="AbstractAssessmentScore"/>.
        /// </summary>
        /// <returns>Created result.</returns>
        public abstract AbstractAssessmentScore Clone();

        /// <summary>
        /// Reads the result array directly, so the index must lie within the size given at
        /// construction.
        /// </summary>
        public int GetResult(int index)
        {
            return GetScoreArray(RapidResultArray.ResultArray)[index];
        }
    }

    /// <summary>
    /// Simple version of score result
    /// </summary>
    public class BasicAssessmentScore : AbstractAssessmentScore
    {
        public int[] Result { get; protected set; }

        public int[] MiddleSideTab { get; protected set; }

        public BasicAssessmentScore(int resultSize, int middleSideTabSize)
        {
            // Every slot starts at 1 rather than 0.
            Result = new int[resultSize].Populate(1);
            MiddleSideTab = new int[middleSideTabSize].Populate(1);
        }

        public BasicAssessmentScore(BasicAssessmentScore data)
        {
            // Copies the arrays so a clone does not change when the source score is later
            // recomputed in place.
            Result = data.Result.ShallowClone();
            MiddleSideTab = data.MiddleSideTab.ShallowClone();
        }

        public override int[] GetScoreArray(RapidResultArray array)
        {
            switch (array)
            {
                case RapidResultArray.ResultArray:
                    return Result;
                case RapidResultArray.MiddleArray:
                    return MiddleSideTab;
                default:
                    return null;
            }
        }

        public override AbstractAssessmentScore Clone()
        {
            return new BasicAssessmentScore(this);
        }
    }

    /// <summary>
    /// Contains post info like bool for side tab points to add.
    /// </summary>
    public class SideAssessmentScore : BasicAssessmentScore
    {
        public int[] LeftSideTab { get; protected set; }

        public int[] RightSideTab { get; protected set; }

        public SideAssessmentScore(int result, int middleSideTab, int leftSideTab, int rightSideTab) :
            base(result, middleSideTab)
        {
            LeftSideTab = new int[leftSideTab].Populate(1);
            RightSideTab = new int[rightSideTab].Populate(1);
        }

        public SideAssessmentScore(SideAssessmentScore data) : base(data)
        {
            LeftSideTab = data.LeftSideTab.ShallowClone();
            RightSideTab = data.RightSideTab.ShallowClone();
        }

        public override int[] GetScoreArray(RapidResultArray array)
        {
            switch (array)
            {
                case RapidResultArray.ResultArray:
                    return Result;
                case RapidResultArray.LeftSideArray:
                    return LeftSideTab;
                case RapidResultArray.RightSideArray:
                    return RightSideTab;
                case RapidResultArray.MiddleArray:
                    return MiddleSideTab;
                default:
                    return null;
            }
        }

        public override AbstractAssessmentScore Clone()
        {
            return new SideAssessmentScore(this);
        }
    }
}
