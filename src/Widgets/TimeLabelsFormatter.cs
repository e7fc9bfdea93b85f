/*
 * Formats seconds as s, m:s or h:m:s after dropping the fraction, with no zero padding, so 3725
 * gives "1:2:5" and 65 gives "1:5".
 */
namespace CYTATOR.Syverio.Widgets
{
    public class TimeLabelsFormatter : ILabelsFormatter
    {
        public string Format(float value)
        {
            var totalSeconds = (int)value;

            if (totalSeconds < 60)
                return $"{totalSeconds:F0}";
            else if (totalSeconds < 3600)
                return $"{totalSeconds / 60:F0}:{totalSeconds % 60:F0}";  
            else
                return $"{totalSeconds / 3600:F0}:{totalSeconds % 3600 / 60:F0}:{totalSeconds % 60:F0}";
        }
    }
}
