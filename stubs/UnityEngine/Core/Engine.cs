// Stand-in for Unity's player loop (no Unity here; not a Unity API): the frame loop on a virtual clock, scene roots, deferred destroys and scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Unscaled seconds per frame.</summary>
        public static float frameStep = 0.02f;

        /// <summary>Set by Application.Quit; the host reads it.</summary>
        public static bool quitRequested;

        /// <summary>Raised each frame after Update and coroutines, before LateUpdate (DOTween and Spine stand-ins tick here).</summary>
        public static event Action onUpdate;

        internal static readonly List<GameObject> rootList = new List<GameObject>();

        /// <summary>The scene's root objects in sibling order.</summary>
        public static IReadOnlyList<GameObject> roots { get { return rootList; } }

        internal static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly List<Behaviour> fixedUpdaters = new List<Behaviour>();
        static readonly List<Behaviour> updaters = new List<Behaviour>();
        static readonly List<Behaviour> lateUpdaters = new List<Behaviour>();
        static readonly List<Behaviour> quitters = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static int building;
        static readonly List<Component> buildQueue = new List<Component>();
        internal static string pendingScene;
        internal static readonly List<AsyncOperation> sceneOps = new List<AsyncOperation>();
        static bool inStep;

        internal static void AddRoot(GameObject go)
        {
            if (!rootList.Contains(go)) rootList.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { rootList.Remove(go); }

        // ---------------- life cycle entry points ----------------

        /// <summary>Runs the action (scene building) with Awake/OnEnable held back: afterwards placeholders are wired,
        /// then every active scene object not yet awake gets Awake and OnEnable, in tree order.</summary>
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building > 0) return;
            Component[] queued = buildQueue.ToArray();
            buildQueue.Clear();
            foreach (Component c in queued)
            {
                if (c.destroyed || c.owner == null) continue;
                if (c.owner.isPlaceholder) Placeholder.Wire(c);
                SerializedDefaults.Fill(c, true);
            }
            foreach (GameObject root in rootList.ToArray()) ActivateTree(root);
            // As in Unity, the scene's own objects start first, then the ones that their Awake made.
            List<Behaviour> made = pendingStart.FindAll(b => !queued.Contains(b));
            pendingStart.RemoveAll(made.Contains);
            pendingStart.AddRange(made);
        }

        internal static void ComponentAdded(Component c, bool runAwake)
        {
            Behaviour b = c as Behaviour;
            if (b != null) Register(b);
            if (building > 0)
            {
                SerializedDefaults.Fill(c, false);
                buildQueue.Add(c);
                return;
            }
            if (c.owner.isPlaceholder) Placeholder.Wire(c);
            SerializedDefaults.Fill(c, true);
            if (runAwake && b != null) LifeCycle.AwakeAndEnable(b);
        }

        internal static void Register(Behaviour b)
        {
            Messages m = LifeCycle.Of(b.GetType());
            if (m.FixedUpdate != null) fixedUpdaters.Add(b);
            if (m.Update != null) updaters.Add(b);
            if (m.LateUpdate != null) lateUpdaters.Add(b);
            if (m.OnApplicationQuit != null) quitters.Add(b);
        }

        /// <summary>After Instantiate: wire placeholders, then Awake/OnEnable through the active part of the new tree.</summary>
        internal static void TreeCloned(GameObject root, List<Component> added)
        {
            foreach (Component c in added)
            {
                Behaviour b = c as Behaviour;
                if (b != null) Register(b);
            }
            if (building > 0)
            {
                foreach (Component c in added) SerializedDefaults.Fill(c, false);
                buildQueue.AddRange(added);
                return;
            }
            foreach (Component c in added)
            {
                if (c.owner.isPlaceholder) Placeholder.Wire(c);
                SerializedDefaults.Fill(c, true);
            }
            WakeClone(root);
        }

        internal static void HierarchyActivityChanged(GameObject go, bool nowActive)
        {
            if (nowActive)
            {
                if (building == 0) ActivateTree(go);
            }
            else DeactivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b.destroyed) LifeCycle.AwakeAndEnable(b);
            }
            foreach (Transform child in go.transform.children.ToArray()) ActivateTree(child.gameObject);
        }

        /// <summary>Unity's Script Execution Order (a project setting, set by the host): a script of a lower number wakes first; 0 by default.</summary>
        public static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();

        // A new copy of a prefab wakes by the script execution order, then its inner parts before the objects above them.
        static void WakeClone(GameObject root)
        {
            List<Behaviour> wake = new List<Behaviour>();
            InnerFirst(root, wake);
            foreach (Behaviour b in wake.OrderBy(b => executionOrder.GetValueOrDefault(b.GetType())).ToArray()) LifeCycle.AwakeAndEnable(b);
        }

        static void InnerFirst(GameObject go, List<Behaviour> into)
        {
            if (!go.activeInHierarchy) return;
            foreach (Transform child in go.transform.children) InnerFirst(child.gameObject, into);
            foreach (Component c in go.components)
                if (c is Behaviour) into.Add((Behaviour)c);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.destroyed) continue;
                LifeCycle.Disable(b);
                if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b);
            }
            foreach (Transform child in go.transform.children.ToArray()) DeactivateTree(child.gameObject);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, owner)) co.finished = true;
        }

        // ---------------- destroy ----------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + Math.Max(0f, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                DestroyComponent(c);
                if (c.owner != null) c.owner.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> nodes = new List<GameObject>();
            CollectTree(go, nodes);
            foreach (GameObject n in nodes)
                foreach (Component c in n.components.ToArray())
                    if (c is Behaviour && !c.destroyed) LifeCycle.Disable((Behaviour)c);
            foreach (GameObject n in nodes)
                foreach (Component c in n.components.ToArray())
                    DestroyComponent(c);
            foreach (GameObject n in nodes) n.destroyed = true;
            Transform p = go.transform.parentTransform;
            if (p != null) p.children.Remove(go.transform);
            else rootList.Remove(go);
        }

        static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) CollectTree(child.gameObject, into);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                LifeCycle.Disable(b);
                if (b.awoken) LifeCycle.Call(b, LifeCycle.Of(b.GetType()).OnDestroy);
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb);
                    foreach (InvokeEntry e in invokes)
                        if (ReferenceEquals(e.target, mb)) e.cancelled = true;
                }
            }
            c.destroyed = true;
        }

        // ---------------- the frame ----------------

        /// <summary>One frame on the virtual clock.</summary>
        public static void Step()
        {
            if (inStep) throw new InvalidOperationException("Engine.Step is not re-entrant");
            inStep = true;
            try
            {
                Time.Advance(frameStep);
                RunStarts();
                while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-6)
                {
                    Time.BeginFixed();
                    foreach (Behaviour b in fixedUpdaters.ToArray())
                        if (Runs(b)) LifeCycle.Call(b, LifeCycle.Of(b.GetType()).FixedUpdate);
                    ResumeCoroutines(Phase.Fixed);
                    Time.EndFixed();
                }
                RunStarts();
                foreach (Behaviour b in updaters.ToArray())
                    if (Runs(b)) LifeCycle.Call(b, LifeCycle.Of(b.GetType()).Update);
                ResumeCoroutines(Phase.Update);
                RunInvokes();
                Action tick = onUpdate;
                if (tick != null)
                {
                    try { tick(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                foreach (Behaviour b in lateUpdaters.ToArray())
                    if (Runs(b)) LifeCycle.Call(b, LifeCycle.Of(b.GetType()).LateUpdate);
                ResumeCoroutines(Phase.EndOfFrame);
                RunDestroys();
                RunSceneLoads();
                Input.EndFrame();
                Compact();
            }
            finally
            {
                inStep = false;
            }
        }

        /// <summary>Steps until that many unscaled seconds have passed.</summary>
        public static void Run(float seconds)
        {
            double end = Time.unscaledTimeD + seconds - 1e-6;
            while (Time.unscaledTimeD < end && !quitRequested) Step();
        }

        static bool Runs(Behaviour b)
        {
            return !b.destroyed && b.started && b.enableCalled;
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                Behaviour[] now = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (Behaviour b in now)
                    if (!b.destroyed && !b.started && b.enableCalled) LifeCycle.RunStart(b);
            }
        }

        internal enum Phase { Fixed, Update, EndOfFrame }

        static void ResumeCoroutines(Phase phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.finished && co.Ready(phase)) co.Resume();
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled) continue;
                if (e.target.destroyed) { e.cancelled = true; continue; }
                if (Time.timeD + 1e-6 < e.due) continue;
                if (e.repeat > 0f) e.due += e.repeat;
                else e.cancelled = true;
                LifeCycle.CallByName(e.target, e.method, null);
            }
            invokes.RemoveAll(x => x.cancelled);
        }

        static void RunDestroys()
        {
            if (destroyQueue.Count == 0) return;
            List<KeyValuePair<Object, double>> due = new List<KeyValuePair<Object, double>>();
            foreach (KeyValuePair<Object, double> p in destroyQueue)
                if (p.Value <= Time.timeD + 1e-6) due.Add(p);
            foreach (KeyValuePair<Object, double> p in due)
            {
                destroyQueue.Remove(p);
                DestroyNow(p.Key);
            }
        }

        static void RunSceneLoads()
        {
            foreach (AsyncOperation op in sceneOps.ToArray())
            {
                if (op.progressValue < 0.9f) op.progressValue = Math.Min(0.9f, op.progressValue + 0.45f);
                else if (op.allowSceneActivation)
                {
                    sceneOps.Remove(op);
                    LoadSceneNow(op.sceneName);
                    op.progressValue = 1f;
                    op.done = true;
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        /// <summary>Unloads the scene (every root not marked DontDestroyOnLoad) and builds the named one through SceneManager.sceneBuilder.</summary>
        public static void LoadSceneNow(string sceneName)
        {
            foreach (GameObject root in rootList.ToArray())
                if (!root.dontDestroyOnLoad) DestroyNow(root);
            destroyQueue.RemoveAll(p => p.Key.destroyed);
            Action<string> builder = SceneManager.sceneBuilder;
            Build(delegate
            {
                if (builder != null) builder(sceneName);
            });
        }

        static void Compact()
        {
            if (Time.frameCount % 50 != 0) return;
            fixedUpdaters.RemoveAll(b => b.destroyed);
            updaters.RemoveAll(b => b.destroyed);
            lateUpdaters.RemoveAll(b => b.destroyed);
            quitters.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.finished);
        }

        /// <summary>Sends OnApplicationQuit to the live behaviours that declare it.</summary>
        public static void SendApplicationQuit()
        {
            foreach (Behaviour b in quitters.ToArray())
                if (!b.destroyed && b.awoken) LifeCycle.Call(b, LifeCycle.Of(b.GetType()).OnApplicationQuit);
        }

        /// <summary>For tests: destroys everything and clears the clock, caches and the stand-in's statics
        /// (keeps the host's settings: SceneManager.sceneBuilder/buildScenes, onUpdate and logMessageReceived subscribers).</summary>
        public static void Reset()
        {
            foreach (GameObject root in rootList.ToArray())
            {
                try { DestroyNow(root); }
                catch (Exception e) { Debug.LogException(e); }
            }
            rootList.Clear();
            pendingStart.Clear();
            fixedUpdaters.Clear();
            updaters.Clear();
            lateUpdaters.Clear();
            quitters.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            buildQueue.Clear();
            building = 0;
            sceneOps.Clear();
            pendingScene = null;
            quitRequested = false;
            frameStep = 0.02f;
            Time.Reset();
            Resources.ClearCache();
            Input.ResetAll();
            Application.ResetState();
            Screen.ResetState();
            Placeholder.arrayLength = 12;
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
