// Part of the stand-in for Unity's player loop (no Unity here): finds the life-cycle messages a Behaviour declares and calls them as Unity orders them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Messages
    {
        public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit;
    }

    internal static class LifeCycle
    {
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Messages Of(Type type)
        {
            Messages m;
            if (cache.TryGetValue(type, out m)) return m;
            m = new Messages();
            m.Awake = Find(type, "Awake");
            m.OnEnable = Find(type, "OnEnable");
            m.Start = Find(type, "Start");
            m.FixedUpdate = Find(type, "FixedUpdate");
            m.Update = Find(type, "Update");
            m.LateUpdate = Find(type, "LateUpdate");
            m.OnDisable = Find(type, "OnDisable");
            m.OnDestroy = Find(type, "OnDestroy");
            m.OnApplicationQuit = Find(type, "OnApplicationQuit");
            cache[type] = m;
            return m;
        }

        /// <summary>The most derived parameterless instance method of that name (any visibility), below Behaviour.</summary>
        static MethodInfo Find(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(Flags))
                    if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition) return mi;
            }
            return null;
        }

        /// <summary>Calls a message; an exception is logged (as Unity does) and does not stop the caller. Returns the method's result.</summary>
        public static object Call(Component target, MethodInfo mi)
        {
            if (mi == null) return null;
            return Invoke(target, mi, null);
        }

        internal static object Invoke(Component target, MethodInfo mi, object[] args)
        {
            try
            {
                return mi.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
            }
            return null;
        }

        public static MethodInfo FindByName(Type type, string name, int argCount)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(Flags))
                    if (mi.Name == name && mi.GetParameters().Length == argCount && !mi.IsGenericMethodDefinition) return mi;
            return null;
        }

        /// <summary>Calls a method by name (Invoke, SendMessage, StartCoroutine(string)).</summary>
        public static object CallByName(MonoBehaviour target, string name, object value)
        {
            MethodInfo mi = value != null ? FindByName(target.GetType(), name, 1) : null;
            if (mi != null) return Invoke(target, mi, new object[] { value });
            mi = FindByName(target.GetType(), name, 0);
            if (mi == null)
            {
                Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " which does not exist");
                return null;
            }
            return Invoke(target, mi, null);
        }

        public static void AwakeAndEnable(Behaviour b)
        {
            if (b.destroyed || b.owner == null || !b.owner.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, Of(b.GetType()).Awake);
            }
            if (!b.destroyed && b.enabledFlag && !b.enableCalled && b.owner.activeInHierarchy) Enable(b);
        }

        public static void Enable(Behaviour b)
        {
            if (b.enableCalled) return;
            b.enableCalled = true;
            if (!b.started) Engine.pendingStart.Add(b);
            Call(b, Of(b.GetType()).OnEnable);
        }

        public static void Disable(Behaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Call(b, Of(b.GetType()).OnDisable);
        }

        public static void RunStart(Behaviour b)
        {
            b.started = true;
            object r = Call(b, Of(b.GetType()).Start);
            if (r is System.Collections.IEnumerator && b is MonoBehaviour && !b.destroyed)
                ((MonoBehaviour)b).StartCoroutine((System.Collections.IEnumerator)r);
        }
    }
}
