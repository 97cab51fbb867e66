// Stand-in for UnityEngine.JsonUtility (Unity engine): Unity's field rules on top of System.Text.Json.
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFieldsOnly } }
        };

        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), s_Options);

        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, s_Options);

        // Unity serializes public and [SerializeField] instance fields, inherited ones too, and no properties.
        static void UnityFieldsOnly(JsonTypeInfo info)
        {
            // Non-object kinds keep System.Text.Json's default handling, so a top-level array or
            // number round-trips here, while Unity's JsonUtility rejects JSON that is not an
            // object.
            if (info.Kind != JsonTypeInfoKind.Object) return;
            Type type = info.Type;
            info.Properties.Clear();
            info.CreateObject = () => Create(type);
            // base class fields first; the engine's own classes hold none
            for (Type t = type; t != null && t != typeof(object) && (t.IsValueType || t.Assembly != typeof(JsonUtility).Assembly); t = t.BaseType)
            {
                int at = 0;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsNotSerialized || !Serializable(f.FieldType)) continue;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = o => f.GetValue(o) ?? Blank(f.FieldType);
                    p.Set = (o, v) => f.SetValue(o, v);
                    info.Properties.Insert(at++, p);
                }
            }
        }

        static object Create(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Namespace == "UnityEngine")
                || (t.IsDefined(typeof(SerializableAttribute)) && !typeof(IEnumerable).IsAssignableFrom(t));
        }

        // Unity writes no nulls: an empty string, an empty list, a default object.
        static object Blank(Type t) =>
            t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
            : Create(t);
    }
}
