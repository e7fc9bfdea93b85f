using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// Holds header statistics about current capture (i.e. distance, duration, ...)
    /// </summary>
    public class HeaderStamp : MonoBehaviour
    {
        /// <summary>
        /// Icon representing the current stamp.
        /// </summary>
        public Image IconImage;

        /// <summary>
        /// The title of the current stamp
        /// </summary>
        public Text TitleText;

        /// <summary>
        /// The value of the current stamp
        /// </summary>
        public Text ValueText;
        
        /// <summary>
        /// The value type associated with this HeaderStamp.
        /// </summary>
        public StampType Type;
            
        /// <summary>
        /// Sets the value of the current stamp.
        /// </summary>
        public float Value
        {
            set
            {
                switch (Type)
                {
                    case StampType.Decibel:
                        // No unit conversion is applied; the raw float is shown with the unit
                        // appended.
                        ValueText.text = value + " dB";
                        break;
                    case StampType.Distance:
                        ValueText.text = GetFormatedDistance(value);
                        break;
                    case StampType.Duration:
                        ValueText.text = GetFormatedDuration(value);
                        break;
                    case StampType.Temperature:
                        ValueText.text = value + " °C";
                        break;
                    default:
                        ValueText.text = $"{value}";
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the title of the current stamp.
        /// </summary>
        public string Title
        {
            set { TitleText.text = value; }
        }

        /// <summary>
        /// Sets the icon of the current stamp.
        /// </summary>
        public Sprite Sprite
        {
            set { IconImage.sprite = value; }
        }

        /// <summary>
        /// Gets the Distance value and format it accordingly to the provided unit.
        /// </summary>
        /// <param name="value">The distance of the current session in meter.</param>
        /// <returns></returns>
        private string GetFormatedDistance(float value)
        {
            // Values strictly above 1000 m switch to kilometres with three decimals, e.g. 1500
            // gives "1.500 km". Exactly 1000 stays as "1,000.0 m".
            return value > 1000 ? (value / 1000).ToString("N3") + " km" : value.ToString("N1") + " m";
        }

        /// <summary>
        /// Gets the Duration value and format it accordingly to the provided unit.
        /// </summary>
        /// <param name="value">The duration of the current session in seconds.</param>
        /// <returns></returns>
        private string GetFormatedDuration(float value)
        {
            // From 60 s the value is whole minutes, rounded by N0, e.g. 90 s shows "2 Min" and 150
            // s shows "3 Min".
            return value >= 60 ? (value / 60).ToString("N0") + " Min" : value.ToString("N1") + " Sec";
        }
    }
}
