/*
 * Converts between Language values and hyphenated locale names, e.g. fr_FR and "fr-FR"; unknown
 * names map to fr_FR.
 */
using System;
using System.Linq;

namespace CYTATOR.Syverio
{
    public static class LanguageExtensions
    {
        /// <summary>
        /// Every enum value in hyphenated form, which IsAvailable searches.
        /// </summary>
        public static readonly string[] Locales = Array.ConvertAll(EnumExtension.Values<Language>(), ToLanguageName);
        
        public static string ToLanguageName(this Language language)
        {
            return language.ToString().Replace('_', '-');
        }

        public static Language ToLanguageEnum(this string languageName)
        {
            return Enum.TryParse(languageName.Replace('-', '_'), out Language language) ? language : Language.fr_FR;
        }

        public static bool IsAvailable(string locale) => Locales.Contains(locale);
    }
}
