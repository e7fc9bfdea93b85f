/*
 * Sets its Text to I18n.Tr(TrKey) when play starts; in the editor outside play mode, an empty key
 * takes the current text as the key.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio
{
    [RequireComponent(typeof(Text))]
    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    public class TextTranslate : MonoBehaviour
    {
        [Header("JSON Key")]
        [Tooltip("Key used within JSON file to find the correct translation")]
        public string TrKey = string.Empty;

        #region GetSet

        private string text
        {
            get => GetComponent<Text>().text;
            set => GetComponent<Text>().text = value;
        }
        
        #endregion

        public void Start()
        {
            // Only in the editor and outside play mode, so the authored text becomes the key once.
            if (TrKey.Equals(string.Empty) && Application.isEditor && !Application.isPlaying)
                TrKey = text;

            if (Application.isPlaying)
                UpdateLanguage();
        }

        /// <summary>
        /// Public so the text can be refreshed after a locale change.
        /// </summary>
        public void UpdateLanguage()
        {
            text = I18n.Tr(TrKey);
        }
    }
}
