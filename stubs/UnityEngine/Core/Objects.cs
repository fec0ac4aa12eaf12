// Stand-in for UnityEngine (engine core): Object, GameObject, Component, Behaviour, MonoBehaviour, written from the game's calls; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model. Object keeps a destroyed flag that makes == and the bool
    /// conversion treat a destroyed object like null. Destroy, DestroyImmediate, the Find calls and
    /// Instantiate hand their work to EngineLoop and Cloner. A GameObject owns its component list
    /// and Transform, and while it builds one it sets the static Component.constructing so the
    /// component's constructor picks up its owner. The component lookups share one recursive walk
    /// over the transform tree. A MonoBehaviour keeps its coroutines and Invoke records in lists
    /// that are mirrored into EngineLoop.
    /// </summary>
    public class Object
    {
        private string m_Name = "";
        internal bool destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xa = Alive(x), ya = Alive(y);
            return xa && ya ? ReferenceEquals(x, y) : xa == ya;
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => Alive(exists);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (Alive(obj))
                EngineLoop.pendingDestroy.Add((obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is GameObject go ? go.transform : (target as Component)?.transform;
            if (t == null)
                return;
            // Given an object that is not a root, this climbs to its root and keeps the whole
            // tree, unlike Unity, which only warns and keeps nothing.
            while (t.parent != null)
                t = t.parent;
            t.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type, true);
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);

        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);

        private static Object[] FindObjectsOfType(Type type, bool first)
        {
            var list = new List<Object>();
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    list.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                        list.Add(c);
                if (first && list.Count > 0)
                    break;
            }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, false, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, false, null, default);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Cloner.Clone(original, parent, worldPositionStays, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Cloner.Clone(original, parent, true, position, rotation);

        internal Object ShallowCopy() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true;
        internal bool isAsset;
        internal bool dontDestroy;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = EngineLoop.buildingAsset > 0;
            Component.constructing = this;
            m_Transform = new Transform();
            Component.constructing = null;
            components.Add(m_Transform);
            if (!isAsset)
                EngineLoop.liveObjects.Add(this);
        }

        /// <summary>
        /// Any string is accepted as a tag, unlike Unity, whose setter throws for a tag that is not
        /// defined in the project and whose CompareTag logs an error for one.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && !isAsset && !destroyed && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (m_Active == value)
                return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy)
                EngineLoop.Activate(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null)
                    AddComponent(rc.m_Type0);
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
                return componentType == typeof(Transform) || m_Transform is RectTransform ? m_Transform : m_Transform.ToRect();
            Component c = Component.Create(componentType, this);
            components.Add(c);
            EngineLoop.Added(c);
            return c;
        }

        public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default;

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => Collect<T>(this, false, 0, false).ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => First(Collect<T>(this, includeInactive, 1, true));
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect<T>(this, includeInactive, 1, false).ToArray();
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => First(Collect<T>(this, includeInactive, -1, true));

        private static T First<T>(List<T> list) => list.Count > 0 ? list[0] : default;

        // dir 0: this object only; 1: this and its children depth-first; -1: this and its parents.
        private static List<T> Collect<T>(GameObject go, bool includeInactive, int dir, bool first)
        {
            var list = new List<T>();
            Walk(go, includeInactive, dir, first, list);
            return list;
        }

        private static void Walk<T>(GameObject go, bool includeInactive, int dir, bool first, List<T> list)
        {
            if (dir == 0 || includeInactive || go.activeInHierarchy || go.isAsset)
                foreach (Component c in go.components)
                    if (c is T t)
                    {
                        list.Add(t);
                        if (first)
                            return;
                    }
            if (dir > 0)
            {
                foreach (Transform ch in go.transform.children)
                {
                    Walk(ch.gameObject, includeInactive, dir, first, list);
                    if (first && list.Count > 0)
                        return;
                }
            }
            else if (dir < 0 && go.transform.parent != null)
                Walk(go.transform.parent.gameObject, includeInactive, dir, first, list);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            bool rooted = name[0] == '/';
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
                    continue;
                Transform t = go.transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.parent;
                    if (t == null || t.name != parts[i])
                        break;
                }
                if (i < 0 && (!rooted || t.parent == null))
                    return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal static GameObject constructing;
        internal GameObject m_GO;

        public Component()
        {
            m_GO = constructing;
        }

        internal static Component Create(Type type, GameObject go)
        {
            GameObject prev = constructing;
            constructing = go;
            try
            {
                var c = (Component)Activator.CreateInstance(type, true);
                c.m_GO = go;
                Cloner.Fill(c, type, 0);
                return c;
            }
            finally
            {
                constructing = prev;
            }
        }

        public GameObject gameObject => m_GO;
        public Transform transform => m_GO?.transform;
        public string tag { get => m_GO.tag; set => m_GO.tag = value; }

        public override string name
        {
            get => m_GO != null ? m_GO.name : base.name;
            set
            {
                if (m_GO != null)
                    m_GO.name = value;
                else
                    base.name = value;
            }
        }

        public bool CompareTag(string tag) => m_GO.tag == tag;
        public T GetComponent<T>() => m_GO.GetComponent<T>();
        public Component GetComponent(Type type) => m_GO.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => m_GO.TryGetComponent(out component);
        public T[] GetComponents<T>() => m_GO.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GO.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GO.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GO.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GO.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GO.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;
        internal bool awoken, started, enableCalled;
        internal System.Reflection.MethodInfo[] messages;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (awoken && !destroyed && m_GO != null && m_GO.activeInHierarchy)
                {
                    if (value)
                        EngineLoop.Enable(this);
                    else
                        EngineLoop.Disable(this);
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GO != null && m_GO.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<EngineLoop.Invocation> invokes = new List<EngineLoop.Invocation>();

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (m_GO == null || !m_GO.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            EngineLoop.coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            System.Reflection.MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var co = StartCoroutine((IEnumerator)m.Invoke(this, null));
            if (co != null)
                co.methodName = methodName;
            return co;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.Started(routine))
                    co.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.methodName == methodName)
                    co.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                co.Stop();
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            var inv = new EngineLoop.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate };
            invokes.Add(inv);
            EngineLoop.invocations.Add(inv);
        }

        public void CancelInvoke() => CancelInvoke(null);

        public void CancelInvoke(string methodName)
        {
            foreach (EngineLoop.Invocation inv in invokes)
                if (methodName == null || inv.method == methodName)
                    inv.cancelled = true;
            invokes.RemoveAll(i => i.cancelled);
        }
    }
}
