// Part of the Unity stand-in (no Unity here; not a Unity API): blank placeholders for the scenes, prefabs and art the repository lacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholder
    {
        /// <summary>Elements given to a null array/List inspector field of a placeholder's component.</summary>
        public static int arrayLength = 12;

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Fills the component's null inspector fields (public or [SerializeField], declared by the game's classes) whose type is
        /// a stand-in Object type: GameObject/Transform/components become blank placeholder children named after the field (arrays and
        /// lists: arrayLength children named field+index), assets (Sprite, AudioClip, ...) become blank instances. Game types stay null.</summary>
        public static void Wire(Component c)
        {
            if (c == null || c.gameObject == null) return;
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                if (t.Assembly == Cloner.stubs) continue;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    WireField(c, f);
                }
            }
        }

        static void WireField(Component c, FieldInfo f)
        {
            Type ft = f.FieldType;
            object v = f.GetValue(c);
            if (ft.IsArray && ft.GetArrayRank() == 1)
            {
                Type et = ft.GetElementType();
                if (!IsStandIn(et)) return;
                Array a = (Array)v;
                if (a == null)
                {
                    a = Array.CreateInstance(et, arrayLength);
                    f.SetValue(c, a);
                }
                for (int i = 0; i < a.Length; i++)
                    if ((a.GetValue(i) as Object) == null) a.SetValue(Make(et, f.Name + i, c), i);
                return;
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = ft.GetGenericArguments()[0];
                if (!IsStandIn(et)) return;
                IList list = (IList)v;
                if (list == null)
                {
                    list = (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < arrayLength; i++) list.Add(null);
                    f.SetValue(c, list);
                }
                for (int i = 0; i < list.Count; i++)
                    if ((list[i] as Object) == null) list[i] = Make(et, f.Name + i, c);
                return;
            }
            if (!IsStandIn(ft) || (v as Object) != null) return;
            object made = Make(ft, f.Name, c);
            if (made != null) f.SetValue(c, made);
        }

        /// <summary>A type of the stand-ins (UnityEngine and the other stand-in libraries) deriving from UnityEngine.Object.</summary>
        static bool IsStandIn(Type t)
        {
            return t.Assembly == Cloner.stubs && typeof(Object).IsAssignableFrom(t);
        }

        static object Make(Type t, string childName, Component owner)
        {
            if (t == typeof(GameObject)) return ChildOf(owner.transform, childName);
            if (t == typeof(Transform) || t == typeof(RectTransform)) return ChildOf(owner.transform, childName).transform;
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (!CanGrow(t)) return null;
                GameObject child = ChildOf(owner.transform, childName);
                Component have = null;
                foreach (Component x in child.components)
                    if (!x.destroyed && t.IsInstanceOfType(x)) { have = x; break; }
                return have ?? child.AddComponent(t);
            }
            return Resources.MakeAsset(t, childName);
        }

        /// <summary>A concrete component type a placeholder may grow (not the bare Component/Behaviour/MonoBehaviour bases).</summary>
        internal static bool CanGrow(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
        }

        static GameObject ChildOf(Transform parent, string childName)
        {
            Transform have = parent.FindChild(childName, false);
            return have != null ? have.gameObject : NewChild(parent, childName);
        }

        /// <summary>A blank placeholder child (used by Transform.Find growth and wiring).</summary>
        internal static GameObject NewChild(Transform parent, string childName)
        {
            GameObject go = new GameObject(childName, true);
            go.isAsset = false;
            go.isPlaceholder = true;
            go.transform.parentTransform = parent;
            parent.children.Add(go.transform);
            return go;
        }
    }
}
