// Part of the stand-in for UnityEngine.Object.Instantiate (no Unity here): copies a GameObject tree and its components' fields, remapping references inside the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Skip = new object();
        internal static readonly Assembly stubs = typeof(Object).Assembly;

        internal static Component NewComponent(Type type)
        {
            return (Component)Activator.CreateInstance(type, true);
        }

        public static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null && srcComp == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            if (srcGo == null) srcGo = srcComp.gameObject;

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneNode(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));

            if (parent != null && !parent.destroyed)
            {
                root.transform.parentTransform = parent;
                parent.children.Add(root.transform);
            }
            else Engine.AddRoot(root);
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation.Value;
            }
            else if (parent == null || worldPositionStays) root.transform.position = srcGo.transform.position;

            List<Component> added = new List<Component>();
            foreach (KeyValuePair<Component, Component> p in pairs) added.Add(p.Value);
            Engine.TreeCloned(root, added);
            return srcComp == null ? (Object)root : (Object)map[srcComp];
        }

        static GameObject CloneNode(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, true);
            dst.isAsset = false;
            dst.activeSelfFlag = src.activeSelfFlag;
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.isPlaceholder = src.isPlaceholder;
            RectTransform st = (RectTransform)src.transform, dt = (RectTransform)dst.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            dt.anchorMin = st.anchorMin;
            dt.anchorMax = st.anchorMax;
            dt.pivot = st.pivot;
            dt.sizeDelta = st.sizeDelta;
            map[src] = dst;
            map[st] = dt;
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = NewComponent(c.GetType());
                dst.Attach(copy);
                if (c is Behaviour) ((Behaviour)copy).enabledFlag = ((Behaviour)c).enabledFlag;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                if (child.destroyed) continue;
                GameObject cc = CloneNode(child.gameObject, map, pairs);
                cc.transform.parentTransform = dt;
                dt.children.Add(cc.transform);
            }
            return dst;
        }

        static bool IsBase(Type t)
        {
            return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        /// <summary>Copies what Unity would serialize: for the game's types, public/[SerializeField] fields of serializable types;
        /// for the stand-ins' own types, all their fields (their state is the engine's serialized state).</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map, Dictionary<object, object> seen)
        {
            for (Type t = src.GetType(); !IsBase(t); t = t.BaseType)
            {
                bool stub = t.Assembly == stubs;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!stub && !IsSerializedField(f)) continue;
                    object v = CloneValue(f.GetValue(src), map, seen, stub);
                    if (ReferenceEquals(v, Skip)) continue;
                    f.SetValue(dst, v);
                }
            }
        }

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsLiteral) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            if (t.IsGenericType || t.IsAbstract) return false;
            if (t.Assembly == typeof(object).Assembly) return false;
            if (t.IsValueType && t.Assembly == stubs) return true;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsSerializableElement(Type e)
        {
            if (e.IsArray || (e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>))) return false;
            return IsSerializableType(e);
        }

        static object CloneValue(object v, Dictionary<object, object> map, Dictionary<object, object> seen, bool stub)
        {
            if (v == null) return null;
            Object uo = v as Object;
            if (uo != null)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Type) return v;
            // A prefab asset's listener is a call its inspector joins (a persistent call): the copy's listener calls the target's copy.
            Delegate call = v as Delegate;
            Component target = call == null ? null : call.Target as Component;
            object copy;
            if (call != null) return target != null && !target.gameObject.inScene && map.TryGetValue(target, out copy) ? Delegate.CreateDelegate(t, copy, call.Method) : Skip;
            object done;
            if (seen.TryGetValue(v, out done)) return done;
            Array a = v as Array;
            if (a != null)
            {
                if (a.Rank != 1) return stub ? v : Skip;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                seen[v] = na;
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CloneValue(a.GetValue(i), map, seen, stub);
                    na.SetValue(ReferenceEquals(e, Skip) ? null : e, i);
                }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                seen[v] = nl;
                foreach (object e in (IList)v)
                {
                    object ce = CloneValue(e, map, seen, stub);
                    if (!ReferenceEquals(ce, Skip)) nl.Add(ce);
                }
                return nl;
            }
            if (stub && v is IDictionary && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary nd = (IDictionary)Activator.CreateInstance(t);
                seen[v] = nd;
                foreach (DictionaryEntry e in (IDictionary)v)
                {
                    object ce = CloneValue(e.Value, map, seen, stub);
                    nd[e.Key] = ReferenceEquals(ce, Skip) ? null : ce;
                }
                return nd;
            }
            bool ownType = t.Assembly == stubs || (t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false));
            if (!ownType) return stub ? v : Skip;
            object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            seen[v] = n;
            CopyFields(v, n, map, seen);
            return n;
        }
    }
}
