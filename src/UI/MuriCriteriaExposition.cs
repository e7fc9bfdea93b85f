using CYTATOR.Syverio.Ergo;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// Holder of SYVERIO MURI score exposition criterion.
    /// </summary>
    public class MuriCriteriaExposition : MonoBehaviour
    {
        public Text[] ExpositionText;

        /// <summary>
        /// Gets the MURI source score.
        /// </summary>
        public int Score { get; private set; }

        void OnEnable()
        {
            if (ExpositionText == null || ExpositionText.Length != Muri.ScoreNumbers)
            {
                Debug.LogError($"{nameof(MuriCriteriaExposition)}: Given text scores do not match the number of {Muri.ScoreNumbers} scores");
            }
        }

        /// <summary>
        /// Sets this MURI score criterion value.
        /// </summary>
        /// <param name="expositions">The exposition value for each score associated with this criterion.</param>
        public void Expose(int[] expositions)
        {
            // One text per score; expositions needs at least ExpositionText.Length entries.
            for (int i = 0; i < ExpositionText.Length; i++)
            {
                ExpositionText[i].text = expositions[i].ToString();
            }
        }
    }
}
