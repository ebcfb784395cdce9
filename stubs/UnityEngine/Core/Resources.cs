// Stand-in for UnityEngine's Resources and TextAsset (no Unity here): text assets are real files under <app>/Assets/Resources;
// prefabs and art the repository lacks come back as blank placeholders named after the path's last segment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("") { }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            data = bytes;
        }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public byte[] bytes { get { return (byte[])data.Clone(); } }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>Not a Unity API: called with the path and the blank placeholder when a missing prefab is first loaded,
        /// so that the host can give it what the prefab would hold (its scripts and their inspector values).</summary>
        public static Action<string, GameObject> prefabMade;

        /// <summary>Where the Resources folder is read from: &lt;AppContext.BaseDirectory&gt;/Assets/Resources.</summary>
        public static string root { get { return Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"); } }

        public static Object Load(string path)
        {
            string file = FindFile(path);
            if (file != null) return Load(path, typeof(TextAsset));
            return Load(path, typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type t = systemTypeInstance ?? typeof(Object);
            if (t == typeof(Object)) return Load(path);
            string key = t.FullName + "|" + path;
            Object have;
            if (cache.TryGetValue(key, out have) && have != null) return have;
            Object made = Make(path, t);
            if (made != null) cache[key] = made;
            return made;
        }

        static Object Make(string path, Type t)
        {
            string last = LastSegment(path);
            if (t == typeof(TextAsset))
            {
                string file = FindFile(path);
                return file == null ? null : new TextAsset(last, File.ReadAllBytes(file));
            }
            if (t == typeof(GameObject))
            {
                GameObject prefab = Prefab(last);
                if (prefabMade != null) prefabMade(path, prefab);
                return prefab;
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                GameObject prefab = (GameObject)Load(path, typeof(GameObject));
                return prefab.GetComponent(t);
            }
            return MakeAsset(t, last);
        }

        static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name, true);
            go.isPlaceholder = true;
            return go;
        }

        /// <summary>A blank asset of that type (Sprite, AudioClip, Material, ...); for an abstract type, its concrete stand-in with the shortest name.</summary>
        internal static Object MakeAsset(Type t, string name)
        {
            if (t.IsAbstract)
            {
                Type concrete = t.Assembly.GetTypes()
                    .Where(x => !x.IsAbstract && t.IsAssignableFrom(x) && !typeof(Component).IsAssignableFrom(x) && x.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    .OrderBy(x => x.Name.Length).ThenBy(x => x.Name, StringComparer.Ordinal).FirstOrDefault();
                if (concrete == null) return null;
                t = concrete;
            }
            if (t == typeof(GameObject)) return Prefab(name);
            if (typeof(Component).IsAssignableFrom(t)) return null;
            try
            {
                Object o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                return o;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).OfType<T>().ToArray();
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(TextAsset)); }

        /// <summary>Text assets: every file of the folder (or the one file the path names), name = file name without extension.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> found = new List<Object>();
            if (systemTypeInstance != typeof(TextAsset) && systemTypeInstance != typeof(Object)) return found.ToArray();
            string dir = Path.Combine(root, (path ?? "").Replace('\\', '/').Trim('/'));
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                    if (IsAssetFile(file)) found.Add(new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)));
            }
            else
            {
                string file = FindFile(path);
                if (file != null) found.Add(new TextAsset(LastSegment(path), File.ReadAllBytes(file)));
            }
            return found.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.progressValue = 1f;
            op.done = true;
            return op;
        }

        public static void UnloadAsset(Object assetToUnload) { }

        static bool IsAssetFile(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return ext != ".meta" && ext != ".cs";
        }

        static string LastSegment(string path)
        {
            string p = path.Replace('\\', '/').TrimEnd('/');
            int i = p.LastIndexOf('/');
            return i < 0 ? p : p.Substring(i + 1);
        }

        /// <summary>The file &lt;root&gt;/&lt;path&gt;.&lt;any extension&gt;, or null.</summary>
        static string FindFile(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string p = path.Replace('\\', '/').Trim('/');
            string full = Path.Combine(root, p);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(full);
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                if (Path.GetFileNameWithoutExtension(file) == stem && IsAssetFile(file)) return file;
            return null;
        }

        internal static void ClearCache() { cache.Clear(); }
    }
}
