/*
 * Part of the plain stand-in of the Unity engine: JsonUtility and the serialized fields that it,
 * Resources.Load and Instantiate use. Serialized, as in Unity: public and [SerializeField] fields
 * (not static, readonly, [NonSerialized] or delegates) of the class and its bases, nested
 * [Serializable] classes and structs, arrays and List<T>, enums as ints; references to
 * UnityEngine.Object are left out of JSON (when read, a string names the Resources asset referred to). The engine's own types keep all their fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions {Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping}))
            {
                WriteObject(writer, obj, 0);
            }

            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) { return (T) FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object target = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, target);
            return target;
        }

        // Fields present in the JSON are set; the others keep their values.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }

            using (doc)
            {
                if (doc.RootElement.ValueKind == JsonValueKind.Object) ReadFields(doc.RootElement, objectToOverwrite, 0);
            }
        }

        private static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
        {
            writer.WriteStartObject();
            foreach (FieldInfo f in SerializedFields.Fields(obj.GetType()))
            {
                object value = f.GetValue(obj);
                // Fields that refer to a UnityEngine.Object are dropped from the output here,
                // whereas Unity's JsonUtility writes such a reference as an object holding its
                // instance ID.
                if (value is Object || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                if (!SerializedFields.IsSupported(f.FieldType)) continue;
                writer.WritePropertyName(f.Name);
                WriteValue(writer, value, f.FieldType, depth + 1);
            }

            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            if (type == typeof(string)) writer.WriteStringValue((string) value ?? "");
            else if (type == typeof(bool)) writer.WriteBooleanValue((bool) value);
            else if (type.IsEnum) writer.WriteNumberValue(Convert.ToInt64(value));
            else if (type == typeof(float)) writer.WriteNumberValue((float) value);
            else if (type == typeof(double)) writer.WriteNumberValue((double) value);
            else if (type.IsPrimitive) writer.WriteNumberValue(Convert.ToDecimal(value));
            else if (SerializedFields.ElementType(type) is Type element)
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable) value)
                    {
                        if (item is Object) continue;
                        WriteValue(writer, item, element, depth);
                    }
                }

                writer.WriteEndArray();
            }
            else if (value == null || depth > SerializedFields.MaxDepth) writer.WriteNullValue();
            else WriteObject(writer, value, depth);
        }

        private static void ReadFields(JsonElement json, object target, int depth)
        {
            foreach (FieldInfo f in SerializedFields.Fields(target.GetType()))
            {
                if (!json.TryGetProperty(f.Name, out JsonElement element)) continue;
                if (typeof(Object).IsAssignableFrom(f.FieldType) && element.ValueKind != JsonValueKind.String || !SerializedFields.IsSupported(f.FieldType)) continue;
                f.SetValue(target, ReadValue(element, f.FieldType, f.GetValue(target), depth + 1));
            }
        }

        private static object ReadValue(JsonElement e, Type type, object existing, int depth)
        {
            if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? existing : null;
            if (typeof(Object).IsAssignableFrom(type)) return e.ValueKind == JsonValueKind.String ? Resources.Load(e.GetString(), type) : existing;
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (type == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (type.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(e.GetDecimal(), type);
            Type element = SerializedFields.ElementType(type);
            if (element != null)
            {
                var items = new List<object>();
                foreach (JsonElement item in e.EnumerateArray()) items.Add(ReadValue(item, element, null, depth));
                return SerializedFields.MakeCollection(type, element, items);
            }

            if (depth > SerializedFields.MaxDepth || e.ValueKind != JsonValueKind.Object) return existing;
            object target = existing ?? SerializedFields.New(type);
            ReadFields(e, target, depth);
            return target;
        }
    }

    // The serialized fields of a type and their copy from an object to its clone (Instantiate).
    internal static class SerializedFields
    {
        internal const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> Cache = new Dictionary<Type, FieldInfo[]>();

        private static bool IsCore(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                   || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(GameObject);
        }

        private static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

        // Base class fields first.
        internal static FieldInfo[] Fields(Type type)
        {
            if (Cache.TryGetValue(type, out FieldInfo[] found)) return found;
            var chain = new List<Type>();
            for (Type t = type; t != null && !IsCore(t); t = t.BaseType) chain.Insert(0, t);
            var fields = new List<FieldInfo>();
            foreach (Type t in chain)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                if (IsEngine(t) || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) fields.Add(f);
            }

            return Cache[type] = fields.ToArray();
        }

        internal static Type ElementType(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return type.GetGenericArguments()[0];
            return null;
        }

        // Values a field can hold in Unity's serialization: primitives, strings, enums, objects,
        // [Serializable] (or engine) classes and structs, and arrays/lists of these.
        internal static bool IsSupported(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray && type.GetArrayRank() > 1) return false; // no multidimensional array
            Type element = ElementType(type);
            if (element != null) return ElementType(element) == null && IsSupported(element);
            if (type.IsAbstract || type.IsInterface || typeof(Delegate).IsAssignableFrom(type) || type.IsGenericType) return false;
            return type.IsDefined(typeof(SerializableAttribute), false) || IsEngine(type);
        }

        internal static object MakeCollection(Type type, Type element, List<object> items)
        {
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }

            var list = (IList) Activator.CreateInstance(type);
            foreach (object item in items) list.Add(item);
            return list;
        }

        internal static object New(Type type)
        {
            return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        // As Unity's serializer leaves them (a scene's object, a loaded or made asset): no serialized
        // string, array, list or [Serializable] class of the game's types is null, also nested.
        internal static void FillNulls(object target, int depth = 0)
        {
            if (depth > MaxDepth) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type type = f.FieldType, element = ElementType(type);
                if (IsEngine(f.DeclaringType) || type.IsValueType || typeof(Object).IsAssignableFrom(type) || !IsSupported(type)) continue;
                object value = f.GetValue(target);
                if (value == null)
                {
                    value = type == typeof(string) ? "" : element != null ? MakeCollection(type, element, new List<object>()) : New(type);
                    f.SetValue(target, value);
                }

                if (element != null && !element.IsValueType && element != typeof(string) && !typeof(Object).IsAssignableFrom(element))
                {
                    foreach (object item in (IEnumerable) value) if (item != null) FillNulls(item, depth + 1);
                }
                else if (element == null && type != typeof(string))
                {
                    FillNulls(value, depth + 1);
                }
            }
        }

        // Copies the serialized fields from original to copy: nested serializable values are copied
        // too, references to objects inside the cloned hierarchy (map) are pointed to their clones.
        internal static void CopyFields(object original, object copy, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in Fields(original.GetType()))
            {
                if (!IsSupported(f.FieldType)) continue;
                f.SetValue(copy, CloneValue(f.GetValue(original), f.FieldType, map, depth + 1));
            }
        }

        private static object CloneValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || type.IsPrimitive || type.IsEnum) return value;
            if (value is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
            Type element = ElementType(type);
            if (element != null)
            {
                var items = new List<object>();
                foreach (object item in (IEnumerable) value) items.Add(CloneValue(item, element, map, depth));
                return MakeCollection(type, element, items);
            }

            if (depth > MaxDepth) return null;
            object copy = type.IsValueType ? value : New(value.GetType());
            CopyFields(value, copy, map, depth);
            return copy;
        }
    }
}
