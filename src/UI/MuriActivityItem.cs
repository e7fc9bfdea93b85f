using CYTATOR.Syverio.Ergo;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// Holder of SYVERIO MURI score statistics.
    /// </summary>
    public class MuriActivityItem : MonoBehaviour
    {
        public Text Number;

        public Text Description;

        public Text MuriScore;

        public MuriCriteriaExposition[] Criterias;

        void Start()
        {
            // Each MuriScore value needs one criterion, because Expose indexes Criterias by
            // (int)criteria.
            if (Criterias == null || Criterias.Length != System.Enum.GetNames(typeof(MuriScore)).Length)
            {
                // Only logs the mismatch; a later Expose call can still index past the end.
                Debug.LogError($"{nameof(MuriActivityItem)}: Given criterias do not match the {System.Enum.GetNames(typeof(MuriScore)).Length} MuriScore");
            }
        }

        /// <summary>
        /// Sets MURI score item description.
        /// </summary>
        /// <param name="number">The index of the associated MURI score.</param>
        /// <param name="description">The name of the associated MURI score.</param>
        public void Describe(int number, string description)
        {
            Number.text = number.ToString();
            Description.text = description;
        }

        /// <summary>
        /// Sets exposition value for each score criterion.
        /// </summary>
        /// <param name="criteria">The current MRUI score criterion index.</param>
        /// <param name="expositions">Exposition value for each element of the given MURI score.</param>
        public void Expose(MuriScore criteria, int[] expositions)
        {
            Criterias[(int)criteria].Expose(expositions);
        }
    }
}
