/*
 * JsonUtility cannot take a top-level array, so arrays are wrapped in an object whose Items field
 * holds them; JSON passed to FromJson must therefore look like {"Items": [...]}.
 */
using UnityEngine;

namespace CYTATOR.Syverio.IO
{
    public static class JsonHelper
    {
        [System.Serializable]
        private class Wrapper<T>
        {
            public T[] Items;
        }

        public static T[] FromJson<T>(string json)
        {
            Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
            return wrapper.Items;
        }

        public static string ToJson<T>(T[] array, bool prettyPrint = false)
        {
            Wrapper<T> wrapper = new Wrapper<T>();
            wrapper.Items = array;
            return JsonUtility.ToJson(wrapper, prettyPrint);
        }
    }
}
