using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// An instance of <see cref="AbstractStampGUI"/>. Displays the value of the specific <see cref="Sticker"/> in percent with a simple percentage sign (100%).
    /// </summary>
    public class StatisticStampGui : AbstractStampGUI
    {
        public void RefreshValue(int value = -1)
        {
            // Any negative value, including the default, shows N/A instead of a percentage.
            Value = (value < 0) ? "N/A" : string.Format("{0:N0}%", value);
        }
    }
}
