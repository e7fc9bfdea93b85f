// Stand-in for the engine's JsonUtility (UnityEngine): JSON of public and [SerializeField] fields, built on System.Text.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

// The serialization flags ([Serializable], [NonSerialized]) are what the engine's serializer honours.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    /// <summary>
    /// JSON conversion as the engine does it: public fields and private [SerializeField] fields (not [NonSerialized],
    /// not properties), enums as numbers, unknown JSON members ignored.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_Compact = CreateOptions(false);
        private static readonly JsonSerializerOptions s_Pretty = CreateOptions(true);

        /// <summary>The JSON of the object's fields.</summary>
        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        /// <summary>The JSON of the object's fields, indented with 4 spaces when <paramref name="prettyPrint"/>.</summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_Pretty : s_Compact);
        }

        /// <summary>A new object of the type filled from the JSON.</summary>
        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        /// <summary>A new object of the type filled from the JSON.</summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            return JsonSerializer.Deserialize(json, type, s_Compact);
        }

        private static JsonSerializerOptions CreateOptions(bool indented)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UseSerializedFields);
            JsonSerializerOptions options = new JsonSerializerOptions
            {
                TypeInfoResolver = resolver,
                WriteIndented = indented,
                IncludeFields = true,
            };
            if (indented)
            {
                options.IndentSize = 4;
            }
            return options;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type current = type; current != null && current != typeof(object) && current != typeof(Object); current = current.BaseType)
            {
                chain.Insert(0, current);
            }
            foreach (Type current in chain)
            {
                foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static void UseSerializedFields(JsonTypeInfo typeInfo)
        {
            if (typeInfo.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            typeInfo.Properties.Clear();
            foreach (FieldInfo field in SerializedFields(typeInfo.Type))
            {
                JsonPropertyInfo property = typeInfo.CreateJsonPropertyInfo(field.FieldType, field.Name);
                FieldInfo captured = field;
                property.Get = target => captured.GetValue(target);
                property.Set = (target, value) => captured.SetValue(target, value);
                typeInfo.Properties.Add(property);
            }
        }
    }
}
