// Stand-in for Unity's inspector attributes and JsonUtility (Unity can't run here). JsonUtility reads and writes the
// fields Unity serializes (public or [SerializeField], not [NonSerialized]) with System.Text.Json underneath;
// references to UnityEngine.Object are left as they are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Declares Unity's inspector attributes as markers and a JsonUtility that turns objects into
    /// JSON and back by reflection. ToJson walks the serialized fields of each class, from base to
    /// derived, and writes them recursively. FromJson and FromJsonOverwrite parse the text and set
    /// only the fields whose names appear in it. Both directions stop nesting after ten levels, and
    /// the field lists are cached per type under a lock.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    /// <summary>
    /// The constructor keeps neither bound, unlike Unity's RangeAttribute, which stores them in
    /// public min and max fields. The Header, Tooltip, Space and TextArea attributes here drop
    /// their arguments in the same way, where Unity keeps them in public fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public static class JsonUtility
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var r)) return r;
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject)
                     && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) chain.Insert(0, t);
                var list = new List<FieldInfo>();
                foreach (var t in chain)
                    foreach (var f in t.GetFields(Flags))
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
                            && Cloner.Serializable(f.FieldType) && !f.Name.Contains("<")) list.Add(f);
                return cache[type] = list.ToArray();
            }
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint }))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (var f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t)) { w.WriteStartObject(); w.WriteNumber("instanceID", (v as Object)?.GetInstanceID() ?? 0); w.WriteEndObject(); return; }
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(float)) { w.WriteNumberValue((float)v); return; }
            if (t == typeof(double)) { w.WriteNumberValue((double)v); return; }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToDecimal(v)); return; }
            Type elem = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (elem != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (var e in (IEnumerable)v) WriteValue(w, e, elem, depth + 1);
                w.WriteEndArray();
                return;
            }
            if (v == null || depth > 10) v = depth > 10 ? null : Activator.CreateInstance(t, true);
            if (v == null) { w.WriteStartObject(); w.WriteEndObject(); return; }
            WriteObject(w, v, depth + 1);
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            // A ScriptableObject type is created through CreateInstance and then filled, unlike
            // Unity, whose FromJson throws for types derived from ScriptableObject or
            // MonoBehaviour and needs FromJsonOverwrite instead.
            object obj = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Activator.CreateInstance(type, true);
            if (string.IsNullOrWhiteSpace(json)) return obj;
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            return ReadObject(doc.RootElement, obj, 0);
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null || string.IsNullOrWhiteSpace(json)) return;
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            ReadObject(doc.RootElement, objectToOverwrite, 0);
        }

        static object ReadObject(JsonElement e, object target, int depth)
        {
            if (e.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            foreach (var f in Fields(target.GetType()))
                if (e.TryGetProperty(f.Name, out var p)) f.SetValue(target, ReadValue(p, f.FieldType, f.GetValue(target), depth));
            return target;
        }

        static object ReadValue(JsonElement e, Type t, object existing, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t)) return existing;
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? existing : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (t.IsPrimitive) return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture) : e.GetDouble(), t);
            if (t == typeof(decimal)) return e.GetDecimal();
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = e.ValueKind == JsonValueKind.Array
                    ? e.EnumerateArray().Select(x => ReadValue(x, elem, elem.IsValueType ? Activator.CreateInstance(elem) : null, depth + 1)).ToList()
                    : new List<object>();
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in items) l.Add(x);
                return l;
            }
            if (depth > 10) return existing;
            object target = existing ?? Activator.CreateInstance(t, true);
            return ReadObject(e, target, depth + 1);
        }
    }
}
