/*
 * Loads the translation JSON for the current locale from each folder in LocalesResources and turns
 * keys into localized strings. Assigning CurrentLocale reloads every part. Tr then scans all
 * loaded parts, and a later part that has the key overrides an earlier one. A translation is
 * either a plain string or an object holding "zero", "one" and "other" forms, picked from the
 * first argument. Arguments are then filled into the placeholders with string.Format.
 */
using System;
using System.Collections.Generic;
using Lib.SimpleJSON;
using UnityEngine;

namespace CYTATOR.Syverio
{
    public sealed class I18n
    {
        private const string ZERO = "zero";
        private const string ONE = "one";
        private const string OTHER = "other";

        /// <summary>
        /// Folder order matters: Tr keeps the last part that has a key, so "InternalLocales/"
        /// entries win over "Locales/" ones.
        /// </summary>
        public static string[] LocalesResources { get; } = new string[2] { "Locales/", "InternalLocales/" };

        /// <summary>
        /// Holds the most recently parsed part; InitConfig writes it just before adding it to the
        /// list.
        /// </summary>
        private static JSONNode m_TranslationPart = null;
        private static readonly List<JSONNode> m_TranslationParts = new List<JSONNode>();
        private static readonly I18n m_Instance = new I18n();
        /// <summary>
        /// fr_FR is also the fallback that ToLanguageEnum returns for unknown names.
        /// </summary>
        private static Language m_CurrentLocale = Language.fr_FR;

        public static Language CurrentLocale
        {
            get => m_CurrentLocale;
            set
            {
                m_CurrentLocale = value;
                // Reloads on every assignment, even when the value is unchanged.
                m_Instance.InitConfig();
            }
        }

        private void InitConfig()
        {
            // Cleared first so parts from the previous locale do not stay in the lookup.
            m_TranslationParts.Clear();
            
            foreach (String directory in LocalesResources)
            {
                // The path is folder plus hyphenated locale, e.g. "Locales/fr-FR"; a folder
                // without such a TextAsset is skipped.
                if (Resources.Load(directory + m_CurrentLocale.ToLanguageName()) is TextAsset resource)
                {
                    m_TranslationPart = JSON.Parse(resource.text);
                    m_TranslationParts.Add(m_TranslationPart);
                }
            }
        }
        
        /// <summary>
        /// Localize with support of pluralization and multiple choice
        /// </summary>
        /// <param name="args">Choice number</param>
        public static string Tr(string key, params object[] args)
        {
            string result = string.Empty;

            if (m_TranslationParts == null)
            {
                m_Instance.InitConfig();
            }
            
            // There is no break, so the last matching part decides the result.
            foreach (JSONNode translationPart in m_TranslationParts)
            {
                if(translationPart[key] != null)
                    result = m_Instance.FindTranslation(translationPart, key, args);
            }

            // An empty translation counts as missing as well, and the key itself is shown instead,
            // with args filled into its placeholders as for a translation.
            if (result == string.Empty)
            {
                Debug.LogWarning("Missing translation for : " + key);
                // A key with placeholders still gets its arguments, e.g. key "{0} items" with 3
                // gives "3 items".
                return args.Length != 0 ? string.Format(key, args) : key;
            }
            
            return result;
        }

        private string FindTranslation(JSONNode translationPart, string key, params object[] args)
        {
            string result;

            // A plain string node has Count 0; a plural object has one child per form.
            if (translationPart[key].Count == 0) //if translation is simple string without pluralization
                result = (string) translationPart[key];
            else
                result = m_Instance.FindSingularOrPlural(translationPart[key].AsObject, args);

            // Formatting happens after the form is chosen, so "{0} files" in the "other" form with
            // 3 gives "3 files".
            if (args.Length != 0)
                result = string.Format(result, args);

            return result;
        }
        
        private string FindSingularOrPlural(JSONClass translationOptions, params object[] args)
        {
            var result = string.Empty;
            string type;

            // Examples: first argument 0 picks "zero", 1 picks "one", and 5 or 1.5 pick "other".
            // If the chosen form is absent, the result stays empty and Tr treats the key as
            // missing.
            switch (GetCountAmount(args))
            {
                case 0: type = ZERO;
                    break;
                case 1: type = ONE;
                    break;
                default: type = OTHER;
                    break;
            }
            
            if(translationOptions[type] != null)
                result = (string) translationOptions[type];
            
            return result;
        }
        
        private int GetCountAmount(params object[] args)
        {
            int result = 0;
                
            // A missing or non-numeric first argument leaves the count at 0, which selects the
            // "zero" form.
            if (args.Length != 0 && IsNumeric(args[0]))
            {
                // Convert.ToInt32 rounds to nearest, so the checks below catch fractions. For
                // example, 1.2 rounds to 1, but 1.2 is not 1, so the count becomes 2; 0.4 rounds
                // to 0 and also becomes 2. A value of -1 counts as 1, and true counts as 1.
                result = Math.Abs(Convert.ToInt32(args[0]));

                if (result == 1 && Math.Abs(Convert.ToDouble(args[0])) != 1)
                    result = 2;
                else if (result == 0 && Math.Abs(Convert.ToDouble(args[0])) != 0)
                    result = 2;
            }

            return result;
        }
        
        /// <summary>
        /// Only Int16, Int32, Int64, Decimal, Single, Double and Boolean count; byte and unsigned
        /// types do not.
        /// </summary>
        private bool IsNumeric(object Expression)
        {
            if (Expression == null || Expression is DateTime)
                return false;
            
            if (Expression is Int16 || Expression is Int32 || Expression is Int64 || Expression is Decimal || Expression is Single || Expression is Double || Expression is Boolean)
                return true;
            
            return false;
        }
    }
}
