using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Statistics;

namespace CYTATOR.Syverio.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Dynamically generates the Statistics text describing which period we are reviewing (i.e. /Reviewing X step periods/ or /Overall capture review/ or /Reviewing periods .../ or /Reviewing one period/).
    /// Requires a Text Component.
    /// To configure according to the localization defined in the application current language file.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class ReviewedPeriodText : MonoBehaviour
    {
        /// <summary>
        /// Sets the displayed text on request.
        /// </summary>
        string PeriodTitleText
        {
            set
            {
                GetComponent<Text>().text = value;
            }
        }

        private void OnEnable()
        {
            if(MonoBehaviourSingleton<StatisticsController>.Exists)
            {
                // Subscribes and then refreshes at once, so the label is correct even when
                // statistics were generated while disabled.
                MonoBehaviourSingleton<StatisticsController>.Instance.OnStatisticsGenerated += UpdatePeriodLabel;
                UpdatePeriodLabel();
            }
        }

        private void OnDisable()
        {
            if (MonoBehaviourSingleton<StatisticsController>.Exists)
            {
                MonoBehaviourSingleton<StatisticsController>.Instance.OnStatisticsGenerated -= UpdatePeriodLabel;
            }
        }

        /// <summary>
        /// Updates the displayed text on statistics update.
        /// </summary>
        private void UpdatePeriodLabel()
        {
            StatisticsController ctrl = MonoBehaviourSingleton<StatisticsController>.Instance;
            // Without an available score the previous label is left as is.
            if (ctrl.IsScoreAvailable)
            {
                int nbRanges = ctrl.Results.Ranges.Count;

                // Several ranges take priority. With one range or none, comparing frame counts
                // decides between the whole capture and a single period.
                if (nbRanges > 1)
                {
                    PeriodTitleText = I18n.Tr("Reviewing {0} step periods", nbRanges);
                }
                else if (ctrl.TotalFrames == ctrl.Results.ReviewedFrames)
                {
                    PeriodTitleText = I18n.Tr("Overall capture review");
                }
                else
                {
                    PeriodTitleText = I18n.Tr("Reviewing one period");
                }
            }
        }
    }
}
