/*
 * Formats axis values with a composite format string. The default "{0:N1}" gives one decimal place
 * with group separators. An invalid format falls back to the default.
 */
namespace CYTATOR.Syverio.Widgets
{
    public class BasicLabelsFormatter : ILabelsFormatter
    {
        public const string DEFAULT_LABELS_FORMAT = "{0:N1}";

        private string labelsFormat;
        public string LabelsFormat
        {
            get => labelsFormat;
            set
            {
                try
                {
                    // The format is tried on 0f, and a FormatException selects the default
                    // instead.
                    string.Format(value, 0f);
                    labelsFormat = value;
                }
                catch (System.FormatException)
                {
                    labelsFormat = DEFAULT_LABELS_FORMAT;
                }
            }
        }

        public BasicLabelsFormatter(string labelsFormat = DEFAULT_LABELS_FORMAT) => LabelsFormat = labelsFormat;

        public string Format(float value) => string.Format(LabelsFormat, value);
    }
}
