/*
 * Scores single frames for Ergo Square and aggregates them at two levels. Compute loads raw and
 * label data into ErgoSquareParameters, then writes the shoulder, trunk, load and posture scores
 * into the reused m_Score. The static ComputeFabricationOrderResults overloads feed a range of
 * frame scores into one shared FabricationOrderCalculator. The ComputeErgoSquareResults overloads
 * feed order results into one shared BalanceLineCalculator. Each shared calculator is reset at the
 * start of every call that uses it.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CYTATOR.Syverio.Labeling;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
	public class ErgoSquare : AbstractRapidAssessment
	{

		#region PublicAttributes

		public override int[] Criticalities { get; } = { 1, 2, 3 };

        public override RapidAssessment AssessmentType => RapidAssessment.ErgoSquare;

        public override AbstractAssessmentScore Score => m_Score;

		/// <summary>
		/// A new array is built on each access, with one level of 3 per colored bone.
		/// </summary>
		public override int[] MaxColorLevels => new int[(int)ColoredBone.LastBone].Populate(3); 
		
		public ErgoSquarePostureParameters ErgoSquareParameters { get; private set; } = new ErgoSquarePostureParameters();

		#endregion

		public override void Compute(RawPostureParameters rawPostureParameters, LabelParameters labelParameters, IAssessmentAvatar assessmentAvatar)
		{
			ErgoSquareParameters.UpdateAssessmentParameters(rawPostureParameters);
			ErgoSquareParameters.UpdateAssessmentParameters(labelParameters);		
			// m_Score is overwritten every frame, so a caller keeping per-frame results must store
			// a Clone.
			ComputeFrameAssessmentScore(ErgoSquareParameters, m_Score);
        }

        #region PublicMethods

        public static ErgoSquareEvaluation ComputeErgoSquareResults(IEnumerable<FabricationOrderScore> fabricationOrdersResults)
        {
            var ergoSquareResults = new ErgoSquareEvaluation();
            ComputeErgoSquareResults(fabricationOrdersResults, ergoSquareResults);
            return ergoSquareResults;
        }

        public static void ComputeErgoSquareResults(IEnumerable<FabricationOrderScore> fabricationOrdersResults, ErgoSquareEvaluation ergoSquareResults)
        {
	        m_BalanceLineResultsCalculator.Reset();
			foreach (var orderResults in fabricationOrdersResults)
			{
				m_BalanceLineResultsCalculator.UpdateOccurrence(orderResults);
			}
			m_BalanceLineResultsCalculator.ComputeResults(ergoSquareResults);
		}

        public static FabricationOrderScore ComputeFabricationOrderResults(ErgoSquareAssessmentScore[] assessmentScores)
        {
            // An empty array gives endIndex -1, so no frames are counted before ComputeResults.
            return ComputeFabricationOrderResults(assessmentScores, 0, assessmentScores.Length - 1);
        }

        public static FabricationOrderScore ComputeFabricationOrderResults(ErgoSquareAssessmentScore[] assessmentScores, int startIndex, int endIndex)
        {
            FabricationOrderScore results = new FabricationOrderScore(0);
            ComputeFabricationOrderResults(assessmentScores, startIndex, endIndex, results);
            return results;
        }

        /// <summary>
        /// endIndex is inclusive. The shared calculator's previous state is discarded by Reset.
        /// </summary>
        public static void ComputeFabricationOrderResults(ErgoSquareAssessmentScore[] assessmentScores, int startIndex, int endIndex, FabricationOrderScore results)
        {
            m_FabricationOrderResultsCalculator.Reset();

            for (int i = startIndex; i <= endIndex; ++i)
            {
                m_FabricationOrderResultsCalculator.UpdateOccurrence(assessmentScores[i]);
            }

            m_FabricationOrderResultsCalculator.ComputeResults(results);
        }

        public static ErgoSquareAssessmentScore ComputeFrameAssessmentScore(ErgoSquarePostureParameters postureParameters)
        {
            var assessmentScore = new ErgoSquareAssessmentScore();
            ComputeFrameAssessmentScore(postureParameters, assessmentScore);
			return assessmentScore;
		}

        #endregion

        #region PrivateMethods

        private static void ComputeFrameAssessmentScore(ErgoSquarePostureParameters postureParameters, ErgoSquareAssessmentScore assessmentScore)
        {
	        // The lower of the two side scores is kept. For example, left 30° scores 2 and right
	        // 70° scores 1, giving 1.
	        assessmentScore.ShouldersScore = UnityEngine.Mathf.Min(ComputeShoulderScore(postureParameters.LeftShoulderAbductionAdduction), ComputeShoulderScore(postureParameters.RightShoulderAbductionAdduction));
	        assessmentScore.TrunkScore = ComputeTrunkScore(postureParameters.TrunkFlexionExtension, postureParameters.TrunkLateralBending, postureParameters.TrunkAxialRotation);
	        // A lifting effort overrides the measured load with Extrem.
	        assessmentScore.LoadPortScore = postureParameters.LiftingEffort ? LoadLevel.Extrem : postureParameters.Load;
	        assessmentScore.Posture = postureParameters.Posture;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int ComputeShoulderScore(float shoulderAngle)
        {
            // The scale runs from 3 below 20°, to 2 for 20–60°, to 1 for 60–90°, to 0 for 90° and
            // up or for negative angles.
            if (shoulderAngle < 0 || shoulderAngle >= 90)
            {
                return 0;
            }
            if (shoulderAngle >= 60)
            {
                return 1;
            }

            if (shoulderAngle >= 20)
            {
                return 2;
            }
            return 3;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int ComputeTrunkScore(float trunkFlexion, float trunkLateralFlexion, float trunkTorsion)
        {
            // Flexion outside [0, 60) scores 0. Otherwise, flexion of 20° or more, or lateral
            // bending or torsion of 10° or more either way, scores 1. For example, flexion 10°
            // with torsion -12° gives 1.
            if (trunkFlexion < 0 || trunkFlexion >= 60)
            {
                return 0;
            }

            if (trunkFlexion >= 20 ||
                trunkLateralFlexion <= -10 || trunkLateralFlexion >= 10 ||
                trunkTorsion <= -10 || trunkTorsion >= 10)
            {
                return 1;
            }
            return 2;
        }

        #endregion

        #region PrivateAttributes

        private readonly ErgoSquareAssessmentScore m_Score = new ErgoSquareAssessmentScore();

		/// <summary>
		/// Static, so every caller shares one instance of each calculator.
		/// </summary>
		private static readonly FabricationOrderCalculator m_FabricationOrderResultsCalculator = new FabricationOrderCalculator();
		private static readonly BalanceLineCalculator m_BalanceLineResultsCalculator = new BalanceLineCalculator();
		#endregion
	}
}
