// Stand-in for UnityEngine (engine core): SceneManagement, AsyncOperation and UnityEngine.Events, written from the game's calls; not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> m_Completed;

        public bool isDone { get; private set; }
        /// <summary>
        /// Progress here stays 0 until the load runs and then becomes 1. Unity also reports values
        /// in between while a load is under way.
        /// </summary>
        public float progress => isDone ? 1f : 0f;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                    value(this);
                else
                    m_Completed += value;
            }
            remove => m_Completed -= value;
        }

        internal void Finish()
        {
            isDone = true;
            Action<AsyncOperation> c = m_Completed;
            m_Completed = null;
            EngineLoop.Raise(c == null ? null : () => c(this));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        private static Scene active = new Scene("");
        private static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add((sceneName, mode, null));

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        /// <summary>
        /// Any name is accepted and queued here. Unity logs an error for a scene that is not in the
        /// build and returns null instead of an operation.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }

        // Called at the start of a frame: loads the scenes asked for before it; later requests wait for the next frame.
        internal static void ProcessPending()
        {
            for (int n = pending.Count; n > 0; n--)
            {
                var (name, mode, op) = pending[0];
                pending.RemoveAt(0);
                Load(name, mode);
                op?.Finish();
            }
        }

        private static void Load(string name, LoadSceneMode mode)
        {
            var scene = new Scene(name);
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in EngineLoop.LiveObjects().ToArray())
                    if (go.transform.parent == null && !go.dontDestroy)
                        EngineLoop.DestroyNow(go);
                active = scene;
            }
            // A name with no builder still loads here as an empty scene, and in Single mode it
            // clears the old one. Unity refuses to load such a scene.
            if (EngineLoop.sceneBuilders.TryGetValue(name, out Action build))
                EngineLoop.Raise(build);
            UnityAction<Scene, LoadSceneMode> loaded = sceneLoaded;
            if (loaded != null)
                foreach (UnityAction<Scene, LoadSceneMode> h in loaded.GetInvocationList())
                    EngineLoop.Raise(() => h(scene, mode));
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        private protected readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() => listeners.Clear();

        private protected Delegate[] Snapshot() => listeners.ToArray();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (Delegate d in Snapshot())
                ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot())
                ((UnityAction<T0>)d)(arg0);
        }
    }
}
