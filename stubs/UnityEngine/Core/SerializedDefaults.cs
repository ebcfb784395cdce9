// Part of the stand-in for Unity's serialization (no Unity here): as Unity does for a new or loaded component, its serialized fields
// are never null: strings become "", [Serializable] class fields get a fresh instance, lists/arrays an empty one.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedDefaults
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Fills the null serialized fields declared by the game's classes. Lists/arrays of UnityEngine objects are left
        /// alone unless objectCollections (placeholder wiring fills them first).</summary>
        public static void Fill(Component c, bool objectCollections)
        {
            FillObject(c, objectCollections, 0);
        }

        static void FillObject(object target, bool objectCollections, int depth)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                if (t.Assembly == Cloner.stubs || t.Assembly == typeof(object).Assembly) continue;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!Cloner.IsSerializedField(f)) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(target);
                    if (v != null)
                    {
                        if (IsPlainClass(ft)) FillObject(v, objectCollections, depth + 1);
                        continue;
                    }
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray)
                    {
                        if (objectCollections || !typeof(Object).IsAssignableFrom(ft.GetElementType())) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        if (objectCollections || !typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0])) f.SetValue(target, Activator.CreateInstance(ft));
                    }
                    else if (IsPlainClass(ft))
                    {
                        object n;
                        try
                        {
                            n = New(ft);
                        }
                        catch (TargetInvocationException e)
                        {
                            Debug.LogException(e.InnerException ?? e);
                            continue;
                        }
                        f.SetValue(target, n);
                        FillObject(n, objectCollections, depth + 1);
                    }
                }
            }
        }

        static bool IsPlainClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && !t.IsGenericType
                && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object New(Type t)
        {
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
