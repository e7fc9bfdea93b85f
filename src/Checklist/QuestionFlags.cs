/*
 * Bit flags for checklist questions, combined with bitwise OR into an int. Default is 1|4 = 5,
 * DefaultMarked adds 8 for 13, DefaultConditional is 2|4 = 6, and All is 15.
 */
namespace CYTATOR.Syverio.Checklist
{
    public static class QuestionFlags
    {
        public const int Evaluated = 1;
        public const int Conditional = 2;
        public const int Numbered = 4;
        public const int Marked = 8;
        public const int None = 0 | 0 | 0 | 0;
        public const int Default = Evaluated | Numbered;
        public const int DefaultMarked = Evaluated | Numbered | Marked;
        public const int DefaultConditional = Conditional | Numbered;
        public const int All = Evaluated | Conditional | Numbered | Marked;
    }
}
