/*
 * Holds one frame's Ergo Square result: shoulder and trunk scores, load level and posture. The
 * copy constructor backs Clone, so a stored frame does not change when the reused instance is
 * rewritten.
 */
using CYTATOR.Syverio.Labeling;

namespace CYTATOR.Syverio.Ergo
{
    public class ErgoSquareAssessmentScore : AbstractAssessmentScore
    {
        #region PublicAttributes

        public int ShouldersScore;
        public int TrunkScore;
        public LoadLevel LoadPortScore;
        public ErgoSquarePostureParameters.ErgoSquarePosture Posture;

        #endregion

        #region PublicMethods

        public ErgoSquareAssessmentScore()
        {
            ShouldersScore = 0;
            TrunkScore = 0;
            LoadPortScore = LoadLevel.Low;
            Posture = ErgoSquarePostureParameters.ErgoSquarePosture.Standing;
        }

        /// <summary>
        /// Copies all four value fields, so the copy is independent of the source.
        /// </summary>
        public ErgoSquareAssessmentScore(ErgoSquareAssessmentScore instance)
        {
            ShouldersScore = instance.ShouldersScore;
            TrunkScore = instance.TrunkScore;
            LoadPortScore = instance.LoadPortScore;
            Posture = instance.Posture;
        }
        
        public override AbstractAssessmentScore Clone()
        {
            return new ErgoSquareAssessmentScore(this);
        }

        public override int[] GetScoreArray(RapidResultArray array)
        {
	        // The slot order is fixed, with enums cast to their int values.
	        return new[] { ShouldersScore, TrunkScore, (int)LoadPortScore, (int)Posture };
        }

        #endregion
    }
}
