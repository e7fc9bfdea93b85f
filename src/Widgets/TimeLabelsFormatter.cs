namespace CYTATOR.Syverio.Widgets
{
    public class TimeLabelsFormatter : ILabelsFormatter
    {
        public string Format(float value)
        {
            // Truncated to whole units. For example 3725 gives 1:2:5; fields are not zero-padded.
            var ms = (int)value;

            if (ms < 60)
                return $"{ms:F0}";
            else if (ms < 3600)
                return $"{ms / 60:F0}:{ms % 60:F0}";  
            else
                return $"{ms / 3600:F0}:{ms % 3600 / 60:F0}:{ms % 60:F0}";
        }
    }
}
