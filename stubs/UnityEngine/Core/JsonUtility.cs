// Stand-in for UnityEngine's JsonUtility (no Unity here), on Newtonsoft.Json: Unity's serialization rules (public and [SerializeField]
// fields of the object and of nested [Serializable] classes/structs, lists and arrays of them; no properties, statics, [NonSerialized],
// dictionaries, or UnityEngine.Object references).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            JObject o = WriteObject(obj, 0);
            return o.ToString(prettyPrint ? Formatting.Indented : Formatting.None);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object target = New(type);
            ReadObject(JObject.Parse(json), target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            ReadObject(JObject.Parse(json), objectToOverwrite);
        }

        // ---- which fields ----
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ValueType); t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsLiteral || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!Supported(f.FieldType, true)) continue;
                    yield return f;
                }
        }

        static bool Supported(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && Supported(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && Supported(t.GetGenericArguments()[0], false);
            if (t.IsGenericType || t.Assembly == typeof(object).Assembly) return false;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // ---- write ----
        static JObject WriteObject(object obj, int depth)
        {
            JObject o = new JObject();
            if (depth > 10) return o;
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
                o[f.Name] = WriteValue(f.GetValue(obj), f.FieldType, depth);
            return o;
        }

        static JToken WriteValue(object v, Type t, int depth)
        {
            if (t == typeof(string)) return new JValue((string)v ?? "");
            if (t.IsEnum) return new JValue(Convert.ToInt64(v));
            if (t == typeof(float)) return new JValue(double.Parse(((float)v).ToString("R", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture));
            if (t.IsPrimitive || t == typeof(decimal)) return new JValue(v);
            if (t.IsArray || t.IsGenericType)
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                JArray a = new JArray();
                if (v != null)
                    foreach (object e in (IEnumerable)v) a.Add(WriteValue(e, et, depth));
                return a;
            }
            if (v == null) v = New(t);
            return WriteObject(v, depth + 1);
        }

        // ---- read ----
        static void ReadObject(JObject o, object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                JToken token;
                if (!o.TryGetValue(f.Name, out token)) continue;
                object current = f.GetValue(target);
                f.SetValue(target, ReadValue(token, f.FieldType, current));
            }
        }

        static object ReadValue(JToken token, Type t, object current)
        {
            try
            {
                if (t == typeof(string)) return token.Type == JTokenType.Null ? "" : token.ToObject<string>();
                if (t.IsEnum) return Enum.ToObject(t, token.ToObject<long>());
                if (t.IsPrimitive || t == typeof(decimal)) return token.ToObject(t);
                if (t.IsArray)
                {
                    Type et = t.GetElementType();
                    JArray a = token as JArray;
                    if (a == null) return Array.CreateInstance(et, 0);
                    Array arr = Array.CreateInstance(et, a.Count);
                    for (int i = 0; i < a.Count; i++) arr.SetValue(ReadValue(a[i], et, null), i);
                    return arr;
                }
                if (t.IsGenericType)
                {
                    Type et = t.GetGenericArguments()[0];
                    IList list = (IList)Activator.CreateInstance(t);
                    JArray a = token as JArray;
                    if (a != null)
                        foreach (JToken e in a) list.Add(ReadValue(e, et, null));
                    return list;
                }
                JObject o = token as JObject;
                object target = current ?? New(t);
                if (o != null)
                {
                    if (t.IsValueType)
                    {
                        object boxed = target;
                        ReadObject(o, boxed);
                        return boxed;
                    }
                    ReadObject(o, target);
                }
                return target;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is JsonException || e is InvalidCastException)
            {
                return current ?? (t.IsValueType ? Activator.CreateInstance(t) : null);
            }
        }

        static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
