/*
 * Loads local image files through UnityWebRequest by prefixing the full path with a file URL
 * scheme; both methods are coroutine bodies that must be driven, e.g. by CoroutineDispatcher.Run,
 * and report their result through a callback instead of a return value.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace CYTATOR.Syverio.IO
{
    public static class FileLoader
    {
        private const string PROTOCOL = "file:///";

        public static IEnumerator LoadSpriteAsync(string imageFullPath, Action<Sprite> onSpriteLoaded)
        {
            UnityWebRequest request = UnityWebRequestTexture.GetTexture(PROTOCOL + imageFullPath);
            yield return request.SendWebRequest();
            // A failed load, or one that yields no texture, ends here without invoking the callback.
            if (!string.IsNullOrEmpty(request.error))
                yield break;
            var texture = (request.downloadHandler as DownloadHandlerTexture).texture;
            if (texture == null)
                yield break;
            // The sprite covers the whole texture and is pivoted at its centre.
            onSpriteLoaded.Invoke(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        }

        public static IEnumerator LoadTextureAsync(string imageFullPath, Action<Texture2D> onTextureLoaded)
        {
            UnityWebRequest request = UnityWebRequestTexture.GetTexture(PROTOCOL + imageFullPath);
            yield return request.SendWebRequest();
            // The callback runs without checking request.error.
            onTextureLoaded.Invoke((request.downloadHandler as DownloadHandlerTexture).texture);
        }
    }
}
