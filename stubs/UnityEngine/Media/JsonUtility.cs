// Stand-in for Unity's JsonUtility, written for this project (on System.Text.Json).
using System;
using System.Collections;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// Unity's rules: the fields that Unity serializes (public, or marked [SerializeField]; not static,
    /// readonly or [NonSerialized]); nested classes only when [Serializable]; properties never.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions compact = MakeOptions(false);
        static readonly JsonSerializerOptions pretty = MakeOptions(true);

        static JsonSerializerOptions MakeOptions(bool indented)
        {
            var o = new JsonSerializerOptions { WriteIndented = indented, IncludeFields = true };
            if (indented) o.IndentSize = 4;
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UnityFieldsOnly);
            o.TypeInfoResolver = resolver;
            return o;
        }

        static void UnityFieldsOnly(JsonTypeInfo ti)
        {
            if (ti.Kind != JsonTypeInfoKind.Object) return;
            ti.Properties.Clear();
            foreach (var f in ti.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsInitOnly || f.IsNotSerialized) continue;
                if (!f.IsPublic && !HasSerializeField(f)) continue;
                if (!Serializable(f.FieldType)) continue;
                var p = ti.CreateJsonPropertyInfo(f.FieldType, f.Name);
                var field = f;
                if (f.FieldType == typeof(string)) p.Get = o => field.GetValue(o) ?? "";   // Unity writes a null string as ""
                else p.Get = field.GetValue;
                p.Set = field.SetValue;
                ti.Properties.Add(p);
            }
        }

        static bool HasSerializeField(FieldInfo f)
        {
            foreach (var a in f.GetCustomAttributes(true)) if (a.GetType().Name == "SerializeField") return true;
            return false;
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(IEnumerable).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            // Other UnityEngine reference types are dropped from the output here, while Unity
            // writes a field holding a UnityEngine.Object as an object with its instanceID.
            if (t.Namespace == "UnityEngine") return t.IsValueType;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            // Top-level arrays and primitives are read as System.Text.Json reads them here, while
            // Unity's FromJson throws for a type that is not an object.
            return JsonSerializer.Deserialize<T>(json, compact);
        }
    }
}
