/*
 * Checks translation loading: tables registered as resources under Locales/ and InternalLocales/
 * are used once I18n.CurrentLocale is set, and for a key both hold the internal entry wins. Shown
 * creates a TextTranslate label, lets one frame run and returns the text it displays. Dispose
 * resets the locale after the scene is torn down.
 */
using CYTATOR.Syverio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LanguageTests : EngineScene
    {
        /// <summary>
        /// A key with plural forms: the table maps it to zero, one and other entries.
        /// </summary>
        private const string FRAMES = "{0} frames";

        /// <summary>
        /// Adds a TextTranslate holding the key, steps one frame so it writes its text, and returns
        /// that text.
        /// </summary>
        private static string Shown(string key)
        {
            var label = new GameObject(key).AddComponent<TextTranslate>();
            label.TrKey = key;
            EngineHost.Step();
            return label.GetComponent<Text>().text;
        }

        [Fact]
        public void SettingTheLocaleLoadsBothFoldersAndLabelsShowTheTranslation()
        {
            EngineHost.RegisterResource("Locales/fr-FR", new TextAsset("{\"Takes\": \"Prises\"}"));
            LoadScene();
            EngineHost.Run(10);
            // Nothing in the program sets the locale: the tables stay unloaded.
            Assert.Equal("Takes", Shown("Takes"));

            EngineHost.RegisterResource("Locales/en-US", new TextAsset(
                "{\"Takes\": \"Public takes\", \"Labels\": \"Labels list\", \"" + FRAMES + "\": {\"zero\": \"No frame\", \"one\": \"{0} frame\", \"other\": \"{0} frames shown\"}}"));
            EngineHost.RegisterResource("InternalLocales/en-US", new TextAsset("{\"Takes\": \"Recorded takes\"}"));
            I18n.CurrentLocale = Language.en_US;

            Assert.Equal("Recorded takes", Shown("Takes"));
            Assert.Equal("Labels list", Shown("Labels"));
            Assert.Equal("No frame", I18n.Tr(FRAMES, 0));
            Assert.Equal("1 frame", I18n.Tr(FRAMES, 1));
            // -1 picks the one form, like 1.
            Assert.Equal("-1 frame", I18n.Tr(FRAMES, -1));
            Assert.Equal("12 frames shown", I18n.Tr(FRAMES, 12));
            // A key that no table holds comes back unchanged.
            Assert.Equal("Missing", I18n.Tr("Missing"));
        }

        public override void Dispose()
        {
            base.Dispose();
            // Reloads without the test's tables, so later tests see none.
            I18n.CurrentLocale = Language.fr_FR;
        }
    }
}
