/*
 * Field-only attribute, allowed once per field, carrying a text string exposed through Text.
 */
using System;

namespace CYTATOR.Syverio
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class TranslationAttribute : Attribute
    {
        public readonly string Text;

        public TranslationAttribute(string text)
        {
            Text = text;
        }
    }
}
