// Stand-in for the engine's Resources class (UnityEngine): assets read from files under dataPath/Resources, or registered by the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets by path (relative to a Resources folder, with forward slashes, without extension). Host-registered objects come first;
    /// otherwise files under <c>Application.dataPath/Resources</c>: images as Texture2D or Sprite, anything else as TextAsset.
    /// The same path and type give the same object while it is alive.
    /// </summary>
    public static class Resources
    {
        private static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".bmp", ".gif", ".psd", ".tif", ".tiff", ".exr" };
        private static readonly object s_Lock = new object();
        private static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        /// <summary>Loads the asset at the path; null when there is none.</summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>Loads the asset of the type at the path; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>Loads the asset of the type at the path; null when there is none.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            Type type = systemTypeInstance ?? typeof(Object);
            string key = Normalize(path);
            lock (s_Lock)
            {
                if (s_Registered.TryGetValue(key, out Object registered) && registered && type.IsInstanceOfType(registered))
                {
                    return registered;
                }
                string file = FindFile(key, type);
                if (file == null)
                {
                    return null;
                }
                if (s_Cache.TryGetValue((file, type), out Object cached) && cached)
                {
                    return cached;
                }
                Object asset = Create(file, type);
                if (asset != null)
                {
                    s_Cache[(file, type)] = asset;
                }
                return asset;
            }
        }

        internal static void Register(string path, Object asset)
        {
            lock (s_Lock)
            {
                s_Registered[Normalize(path)] = asset;
            }
        }

        internal static void Reset()
        {
            lock (s_Lock)
            {
                s_Registered.Clear();
                s_Cache.Clear();
            }
        }

        private static string Normalize(string path)
        {
            return path.Trim('/');
        }

        private static bool IsImage(string file)
        {
            return Array.IndexOf(s_ImageExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
        }

        private static bool WantsImage(Type type)
        {
            return typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite);
        }

        private static string FindFile(string key, Type type)
        {
            string root = Path.Combine(Application.dataPath, "Resources");
            int slash = key.LastIndexOf('/');
            string directory = slash < 0 ? root : Path.Combine(root, key.Substring(0, slash));
            string baseName = slash < 0 ? key : key.Substring(slash + 1);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            List<string> candidates = new List<string>();
            foreach (string file in Directory.GetFiles(directory))
            {
                if (!file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)
                    && string.Equals(Path.GetFileNameWithoutExtension(file), baseName, StringComparison.OrdinalIgnoreCase))
                {
                    candidates.Add(file);
                }
            }
            candidates.Sort(StringComparer.Ordinal);
            foreach (string file in candidates)
            {
                bool image = IsImage(file);
                if (type == typeof(Object) || (image ? WantsImage(type) : type == typeof(TextAsset)))
                {
                    return file;
                }
            }
            return null;
        }

        private static Object Create(string file, Type type)
        {
            byte[] bytes = File.ReadAllBytes(file);
            string name = Path.GetFileNameWithoutExtension(file);
            if (!IsImage(file))
            {
                return new TextAsset(bytes, name);
            }
            Texture2D texture = new Texture2D(2, 2);
            if (!texture.LoadImage(bytes))
            {
                return null;
            }
            texture.name = name;
            if (type == typeof(Sprite))
            {
                Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                if (sprite != null)
                {
                    sprite.name = name;
                }
                return sprite;
            }
            return texture;
        }
    }
}
