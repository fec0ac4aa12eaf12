// Stand-in for UnityEngine (engine core): assets (TextAsset, Resources, AssetBundle, host-registered assets) and Instantiate's cloning, written from the game's calls; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private byte[] m_Bytes = Array.Empty<byte>();

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        public byte[] bytes => m_Bytes;

        public string text
        {
            get
            {
                int bom = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, bom, m_Bytes.Length - bom);
            }
        }

        public override string ToString() => text;
    }

    internal static class AssetRegistry
    {
        private static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Object> built = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static void Register(string path, Func<Object> build)
        {
            string key = Key(path);
            builders[key] = build;
            built.Remove(key);
        }

        // "Assets/AssetBundle/x/Foo.prefab" -> "x/Foo"; matching ignores case.
        internal static string Key(string path)
        {
            string p = path.Replace('\\', '/').TrimStart('/');
            const string prefix = "Assets/AssetBundle/";
            if (p.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                p = p.Substring(prefix.Length);
            int dot = p.LastIndexOf('.');
            if (dot > p.LastIndexOf('/'))
                p = p.Substring(0, dot);
            return p;
        }

        internal static IEnumerable<string> Keys => builders.Keys;

        internal static Object Get(string path, Type type)
        {
            string key = Key(path);
            Object o = Build(key);
            int slash = key.IndexOf('/');
            if (o == null && slash > 0)
                o = Build(key.Substring(slash + 1));
            return As(o, type);
        }

        internal static Object Build(string key)
        {
            if (built.TryGetValue(key, out Object o) && Object.Alive(o))
                return o;
            if (!builders.TryGetValue(key, out Func<Object> build))
                return null;
            EngineLoop.buildingAsset++;
            try
            {
                o = build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                o = null;
            }
            finally
            {
                EngineLoop.buildingAsset--;
            }
            built[key] = o;
            return o;
        }

        internal static Object As(Object o, Type type)
        {
            if (!Object.Alive(o))
                return null;
            if (type.IsInstanceOfType(o))
                return o;
            if (o is GameObject g && typeof(Component).IsAssignableFrom(type))
                return g.GetComponent(type);
            if (o is Component c && type == typeof(GameObject))
                return c.gameObject;
            return null;
        }
    }

    public static class Resources
    {
        private static readonly HashSet<string> TextExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        private static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
        private static readonly AssetBundle art = new AssetBundle();

        private static string Root => Path.Combine(Application.dataPath, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            // Art (not a prefab, not text) gives a blank placeholder, as the bundles do; prefabs are the host's to register.
            if (systemTypeInstance != typeof(GameObject) && !typeof(Component).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                return art.LoadAsset(path, systemTypeInstance);
            Object o = AssetRegistry.Get(path, systemTypeInstance);
            if (o != null || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                return o;
            // Text comes from loose files under Application.dataPath/Resources, where Unity reads
            // assets packed into the build. A file whose name matches and whose extension is in
            // TextExtensions is read once, and its TextAsset is reused while it is alive.
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full) && TextExtensions.Contains(Path.GetExtension(file)))
                    return Text(file);
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string folder = AssetRegistry.Key(path).TrimEnd('/');
            foreach (string key in new List<string>(AssetRegistry.Keys))
                if (folder.Length == 0 || key.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase))
                    if (AssetRegistry.As(AssetRegistry.Build(key), typeof(T)) is T t)
                        list.Add(t);
            string dir = Path.Combine(Root, path);
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                    if (TextExtensions.Contains(Path.GetExtension(file)))
                        list.Add((T)(Object)Text(file));
            }
            return list.ToArray();
        }

        private static TextAsset Text(string file)
        {
            if (!texts.TryGetValue(file, out TextAsset t) || !Object.Alive(t))
                texts[file] = t = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
            return t;
        }
    }

    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        // The game's bundles are not made here: the stream is read to its end and the bundle hands out
        // host-registered assets or blank placeholders.
        public static AssetBundle LoadFromStream(Stream stream)
        {
            // Unlike Unity, which gives null for a stream that holds no valid bundle, this returns
            // a bundle for any stream.
            stream.CopyTo(Stream.Null);
            return new AssetBundle { name = stream is FileStream fs ? Path.GetFileName(fs.Name) : "" };
        }

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));

        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));

        public Object LoadAsset(string name, Type type)
        {
            Object o = AssetRegistry.Get(name, type);
            if (o != null)
                return o;
            string key = AssetRegistry.Key(name) + "|" + type.FullName;
            if (placeholders.TryGetValue(key, out o) && Alive(o))
                return o;
            // Where Unity's LoadAsset returns null for a name the bundle does not contain, this
            // creates a blank placeholder named after the file and keeps it per name and type.
            // Only an abstract type other than Object gives null.
            if (type.IsAbstract && type != typeof(Object))
                return null;
            string shortName = Path.GetFileNameWithoutExtension(name);
            EngineLoop.buildingAsset++;
            try
            {
                if (type == typeof(GameObject) || type == typeof(Object))
                    o = new GameObject(shortName);
                else if (typeof(Component).IsAssignableFrom(type))
                    o = new GameObject(shortName).AddComponent(type);
                else
                {
                    o = (Object)Activator.CreateInstance(type, true);
                    o.name = shortName;
                }
            }
            finally
            {
                EngineLoop.buildingAsset--;
            }
            placeholders[key] = o;
            return o;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in placeholders.Values)
                    EngineLoop.DestroyNow(o is Component c ? c.gameObject : o);
            placeholders.Clear();
        }
    }

    // Instantiate: copies a GameObject hierarchy with its components and the fields Unity would serialize.
    internal static class Cloner
    {
        private static readonly object Skip = new object();

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion rotation) where T : Object
        {
            if (!Object.Alive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = Build(src, map, null);
            root.name = src.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component c && c is not Transform)
                    CopyFields(c, kv.Value, c.GetType(), map, 0);
            foreach (Object o in map.Values)
                if (o is Component c)
                    EngineLoop.Register(c);
            Transform t = root.transform;
            if (position.HasValue)
            {
                t.SetParent(parent, false);
                t.position = position.Value;
                t.rotation = rotation;
            }
            else
            {
                if (parent == null || worldPositionStays)
                {
                    t.position = src.transform.position;
                    t.rotation = src.transform.rotation;
                }
                t.SetParent(parent, worldPositionStays);
            }
            if (root.activeInHierarchy)
                EngineLoop.Activate(root, true);
            return (T)map[original];
        }

        private static GameObject Build(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.m_Active = src.m_Active;
            if (src.transform is RectTransform)
                go.m_Transform.ToRect();
            go.transform.CopyLocal(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component n = Component.Create(c.GetType(), go);
                if (c is Behaviour b)
                    ((Behaviour)n).enabled = b.enabled;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform ch in src.transform.children)
                Build(ch.gameObject, map, go.transform);
            return go;
        }

        // Game types: public and [SerializeField] fields, as Unity serializes. Stand-in types: all their state.
        private static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Object).Assembly && t != typeof(MonoBehaviour);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f, standIn))
                        continue;
                    object v = Copy(f.GetValue(src), map, depth);
                    if (v != Skip)
                        f.SetValue(dst, v);
                }
            }
        }

        private static bool Serialized(FieldInfo f, bool standIn) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && (standIn || f.IsPublic || f.IsDefined(typeof(SerializeField)));

        private static bool PlainSerializable(Type type) =>
            type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type) && !(type.Namespace ?? "").StartsWith("System");

        // As Unity's deserializer does for a new component: a game type's serialized List, array or
        // [Serializable] class field left null by the constructor gets an empty instance.
        internal static void Fill(object o, Type type, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f, false) && f.GetValue(o) == null && Empty(f.FieldType, depth) is object v)
                        f.SetValue(o, v);
        }

        private static object Empty(Type type, int depth)
        {
            if (type.IsArray)
                return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (depth > 6 || type.IsAbstract || !type.IsClass || !(PlainSerializable(type) || typeof(Events.UnityEventBase).IsAssignableFrom(type)))
                return null;
            object v = New(type);
            Fill(v, type, depth + 1);
            return v;
        }

        private static object New(Type type) => type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);

        private static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string)
                return v;
            if (v is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = v.GetType();
            if (type.IsValueType)
                return v;
            if (depth > 8)
                return Skip;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e = Copy(arr.GetValue(i), map, depth + 1);
                    if (e == Skip)
                        return Skip;
                    copy.SetValue(e, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v)
                {
                    object e = Copy(item, map, depth + 1);
                    if (e == Skip)
                        return Skip;
                    list.Add(e);
                }
                return list;
            }
            if (PlainSerializable(type) && !typeof(Events.UnityEventBase).IsAssignableFrom(type))
            {
                object copy = New(type);
                CopyFields(v, copy, type, map, depth + 1);
                return copy;
            }
            return Skip;
        }
    }
}
