// Stand-in for Unity's JsonUtility: reads the serialised fields of plain objects from JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// This stub only reads JSON. Unity's ToJson is absent.
    /// </summary>
    public static class JsonUtility
    {
        // Nested objects deeper than this are not serialised, which stops recursive types.
        private const int MaxDepth = 10;
        private static readonly object Skip = new object();
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static T FromJson<T>(string json)
        {
            object result = FromJson(json, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        public static object FromJson(string json, Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            if (!IsComposite(type) || IsEngineObject(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            if (string.IsNullOrEmpty(json))
                return null;
            object obj = CreateEmpty(type);
            ReadObject(obj, Parse(json), 0);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
                throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json))
                return;
            ReadObject(objectToOverwrite, Parse(json), 0);
        }

        private static JsonElement Parse(string json)
        {
            try
            {
                var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip };
                using (JsonDocument document = JsonDocument.Parse(json.TrimStart('\uFEFF'), options))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                        throw new ArgumentException("JSON must represent an object type.");
                    return document.RootElement.Clone();
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        // Public fields and [SerializeField] non-public ones, base classes first; never static,
        // const, readonly or [NonSerialized].
        private static FieldInfo[] SerializedFields(Type type)
        {
            lock (fieldCache)
            {
                FieldInfo[] cached;
                if (fieldCache.TryGetValue(type, out cached))
                    return cached;
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    // The engine's own base classes (MonoBehaviour, ScriptableObject, …) add no fields.
                    if (!IsFrameworkType(t) && !(t.Namespace == "UnityEngine" && IsEngineObject(t)))
                        chain.Insert(0, t);
                }
                var fields = new List<FieldInfo>();
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                            continue;
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            fields.Add(f);
                    }
                }
                cached = fields.ToArray();
                fieldCache[type] = cached;
                return cached;
            }
        }

        private static bool IsFrameworkType(Type t)
        {
            return t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
        }

        private static bool IsEngineObject(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.FullName == "UnityEngine.Object")
                    return true;
            }
            return false;
        }

        private static bool IsPrimitive(Type t)
        {
            return t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr);
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static Type ElementType(Type t)
        {
            if (t.IsArray)
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            return IsList(t) ? t.GetGenericArguments()[0] : null;
        }

        // A class or struct whose fields are written as a JSON object.
        private static bool IsComposite(Type t)
        {
            if (IsPrimitive(t) || t == typeof(string) || t.IsEnum || t.IsArray || IsList(t) || t.IsPointer)
                return false;
            if (t.IsInterface || t.IsAbstract || t.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(t))
                return false;
            return !IsFrameworkType(t);
        }

        private static bool IsSerializable(Type t, int depth)
        {
            if (IsPrimitive(t) || t == typeof(string) || t.IsEnum)
                return true;
            Type element = ElementType(t);
            if (element != null)
                return ElementType(element) == null && !element.IsArray && IsSerializable(element, depth);
            if (t.IsArray || !IsComposite(t) || IsEngineObject(t) || depth > MaxDepth)
                return false;
            if (t.IsDefined(typeof(SerializableAttribute), false))
                return true;
            if (!t.IsValueType)
                return false;
            // Here any struct with public instance fields is read even without [Serializable],
            // which Unity requires of custom structs.
            return t.GetFields(BindingFlags.Instance | BindingFlags.Public).Length > 0;
        }

        private static object CreateEmpty(Type t)
        {
            if (t == typeof(string))
                return "";
            if (t.IsArray)
                return Array.CreateInstance(t.GetElementType(), 0);
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        private static void ReadObject(object obj, JsonElement json, int depth)
        {
            foreach (FieldInfo field in SerializedFields(obj.GetType()))
            {
                if (!IsSerializable(field.FieldType, depth + 1))
                    continue;
                object current = field.GetValue(obj);
                object value = Skip;
                JsonElement member;
                if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty(field.Name, out member))
                    value = ReadValue(member, field.FieldType, current, depth + 1);
                else if (current == null && field.FieldType != typeof(string))
                    value = ReadValue(default(JsonElement), field.FieldType, null, depth + 1);
                if (value != Skip)
                    field.SetValue(obj, value);
            }
            var receiver = obj as ISerializationCallbackReceiver;
            if (receiver != null)
                receiver.OnAfterDeserialize();
        }

        // Returns the value for a field of type t, or Skip to leave the field as it is. An undefined
        // element stands for a missing member.
        private static object ReadValue(JsonElement json, Type t, object current, int depth)
        {
            JsonValueKind kind = json.ValueKind;
            if (t == typeof(string))
            {
                if (kind == JsonValueKind.String)
                    return json.GetString();
                return kind == JsonValueKind.Null ? "" : Skip;
            }
            if (t == typeof(bool))
            {
                if (kind == JsonValueKind.True || kind == JsonValueKind.False)
                    return kind == JsonValueKind.True;
                return Skip;
            }
            if (IsPrimitive(t) || t.IsEnum)
            {
                if (kind == JsonValueKind.String)
                {
                    double special;
                    if ((t == typeof(float) || t == typeof(double))
                        && double.TryParse(json.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out special))
                        return t == typeof(float) ? (object)(float)special : special;
                }
                return kind == JsonValueKind.Number ? ReadNumber(json, t) : Skip;
            }
            Type element = ElementType(t);
            if (element != null)
            {
                int count = kind == JsonValueKind.Array ? json.GetArrayLength() : 0;
                if (kind != JsonValueKind.Array && kind != JsonValueKind.Null && kind != JsonValueKind.Undefined)
                    return Skip;
                IList list = t.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(t);
                int index = 0;
                if (kind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in json.EnumerateArray())
                    {
                        object value = ReadValue(item, element, null, depth);
                        if (value == Skip)
                            value = EmptyValue(element, depth);
                        if (t.IsArray)
                            list[index++] = value;
                        else
                            list.Add(value);
                    }
                }
                return list;
            }
            if (kind == JsonValueKind.Object || kind == JsonValueKind.Null || kind == JsonValueKind.Undefined)
            {
                object obj = kind == JsonValueKind.Object && current != null ? current : CreateEmpty(t);
                ReadObject(obj, json, depth);
                return obj;
            }
            return Skip;
        }

        private static object EmptyValue(Type t, int depth)
        {
            if (t == typeof(string))
                return "";
            if (IsPrimitive(t) || t.IsEnum)
                return Activator.CreateInstance(t);
            return ReadValue(default(JsonElement), t, null, depth);
        }

        private static object ReadNumber(JsonElement json, Type t)
        {
            if (t == typeof(float))
                return (float)json.GetDouble();
            if (t == typeof(double))
                return json.GetDouble();
            long l;
            ulong u;
            if (!json.TryGetInt64(out l))
                l = json.TryGetUInt64(out u) ? unchecked((long)u) : (long)json.GetDouble();
            if (t.IsEnum)
                return Enum.ToObject(t, l);
            unchecked
            {
                switch (Type.GetTypeCode(t))
                {
                    case TypeCode.SByte: return (sbyte)l;
                    case TypeCode.Byte: return (byte)l;
                    case TypeCode.Int16: return (short)l;
                    case TypeCode.UInt16: return (ushort)l;
                    case TypeCode.Int32: return (int)l;
                    case TypeCode.UInt32: return (uint)l;
                    case TypeCode.UInt64: return (ulong)l;
                    case TypeCode.Char: return (char)l;
                    default: return l;
                }
            }
        }

    }
}
