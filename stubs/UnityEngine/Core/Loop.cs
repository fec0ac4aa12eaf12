// Stand-in for UnityEngine (engine core): the player loop (EngineLoop, host-facing), Time, coroutines and yield instructions, written from the game's calls; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at, repeat;
            public bool cancelled;
        }

        private sealed class LoopContext : SynchronizationContext
        {
            private readonly System.Collections.Concurrent.ConcurrentQueue<(SendOrPostCallback, object)> queue = new System.Collections.Concurrent.ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;

            // Runs what was queued before the drain began; what those post runs in the next drain.
            public void Drain()
            {
                for (int n = queue.Count; n > 0 && queue.TryDequeue(out var work); n--)
                {
                    try
                    {
                        work.Item1(work.Item2);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        private const int Awake = 0, OnEnable = 1, Start = 2, FixedUpdate = 3, Update = 4, LateUpdate = 5, OnDisable = 6, OnDestroy = 7;
        private static readonly string[] MessageNames = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
        private static readonly Dictionary<Type, MethodInfo[]> messageCache = new Dictionary<Type, MethodInfo[]>();
        private static readonly LoopContext context = new LoopContext();

        internal static int buildingAsset;
        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Coroutine> endOfFrame = new List<Coroutine>();
        internal static readonly List<Invocation> invocations = new List<Invocation>();
        internal static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);

        internal static event Action UniTaskStep;
        internal static event Action TweenStep;

        /// <summary>Runs one frame of the player loop; deltaTime is the unscaled frame time.</summary>
        public static void Frame(float deltaTime)
        {
            Install();
            Time.Advance(deltaTime);
            SceneManagement.SceneManager.ProcessPending();
            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame, whatever fixedDeltaTime
            // and the frame time are, and Time.deltaTime keeps the frame's value while they run.
            // Unity instead runs them zero or more times per frame to keep pace with
            // fixedDeltaTime, and reports fixedDeltaTime as deltaTime inside FixedUpdate.
            RunMessage(FixedUpdate);
            Physics.Step();
            RunMessage(Update);
            RunInvokes();
            foreach (Coroutine co in coroutines.ToArray())
                co.Tick();
            coroutines.RemoveAll(c => c.done);
            context.Drain();
            Raise(UniTaskStep);
            Raise(TweenStep);
            RunMessage(LateUpdate);
            List<Coroutine> eof = endOfFrame;
            endOfFrame = new List<Coroutine>();
            foreach (Coroutine co in eof)
                co.Resume();
            RunDestroys();
            Input.EndFrame();
            liveObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>Runs frames until done() or until maxSeconds of simulated (unscaled) time have passed; returns done().</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds, float deltaTime = 1f / 30f)
        {
            double end = Time.unscaled + maxSeconds;
            while (!done())
            {
                if (Time.unscaled >= end - 1e-6)
                    return done();
                Frame(deltaTime);
            }
            return true;
        }

        /// <summary>Registers the code that builds a scene; SceneManager runs it when that scene loads.</summary>
        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;

        /// <summary>Registers an asset the game loads by path (Resources.Load, AssetBundle.LoadAsset).</summary>
        public static void RegisterAsset(string path, Func<Object> build) => AssetRegistry.Register(path, build);

        internal static void Install()
        {
            if (SynchronizationContext.Current != context)
                SynchronizationContext.SetSynchronizationContext(context);
        }

        internal static void Raise(Action handlers)
        {
            if (handlers == null)
                return;
            foreach (Action a in handlers.GetInvocationList())
            {
                try
                {
                    ((Action)a)();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static List<GameObject> LiveObjects()
        {
            liveObjects.RemoveAll(g => g.destroyed);
            return liveObjects;
        }

        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            for (; t != null && t != typeof(Behaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc)
                        return m;
            return null;
        }

        private static MethodInfo[] Messages(Type t)
        {
            if (!messageCache.TryGetValue(t, out MethodInfo[] ms))
            {
                ms = new MethodInfo[MessageNames.Length];
                for (int i = 0; i < ms.Length; i++)
                    ms[i] = FindMethod(t, MessageNames[i], 0);
                messageCache[t] = ms;
            }
            return ms;
        }

        // Calls a method on a component; an IEnumerator result runs as a coroutine; exceptions are logged.
        internal static void Invoke(Component target, MethodInfo m)
        {
            Install();
            try
            {
                object r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (r is IEnumerator e && target is MonoBehaviour mb)
                    mb.StartCoroutine(e);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
            }
        }

        private static void Call(Behaviour b, int message)
        {
            MethodInfo m = b.messages?[message];
            if (m != null)
                Invoke(b, m);
        }

        internal static void Register(Component c)
        {
            if (c is Behaviour b && !c.m_GO.isAsset)
            {
                b.messages = Messages(b.GetType());
                behaviours.Add(b);
            }
        }

        internal static void Added(Component c)
        {
            Register(c);
            if (c is Behaviour b && c.m_GO.activeInHierarchy)
                Wake(b);
        }

        private static void Wake(Behaviour b)
        {
            if (b.messages == null)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                pendingStart.Add(b);
                Call(b, Awake);
            }
            if (b.enabled && !b.destroyed && b.m_GO.activeInHierarchy)
                Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.enableCalled || b.messages == null)
                return;
            b.enableCalled = true;
            if (!b.started && !pendingStart.Contains(b))
                pendingStart.Add(b);
            Call(b, OnEnable);
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.enableCalled)
                return;
            b.enableCalled = false;
            Call(b, OnDisable);
        }

        // Runs Awake/OnEnable (on) or OnDisable (off) down a hierarchy whose activeInHierarchy just changed:
        // a parent is enabled before its children and disabled after them, as the engine does.
        internal static void Activate(GameObject go, bool on)
        {
            if (!on)
                ActivateChildren(go, false);
            foreach (Component c in go.components.ToArray())
            {
                if (c is not Behaviour b || b.destroyed)
                    continue;
                if (on)
                {
                    if (!go.activeInHierarchy)
                        return;
                    Wake(b);
                }
                else
                {
                    (b as MonoBehaviour)?.StopAllCoroutines();
                    Disable(b);
                }
            }
            if (on)
                ActivateChildren(go, true);
        }

        private static void ActivateChildren(GameObject go, bool on)
        {
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.m_Active && !t.destroyed)
                    Activate(t.gameObject, on);
        }

        private static void RunStarts()
        {
            foreach (Behaviour b in pendingStart.ToArray())
            {
                if (b.destroyed)
                    pendingStart.Remove(b);
                else if (b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    pendingStart.Remove(b);
                    Call(b, Start);
                }
            }
        }

        private static void RunMessage(int message)
        {
            // Behaviours added during the pass wait for the next frame; the list is only compacted at the end of a frame.
            for (int i = 0, n = behaviours.Count; i < n; i++)
            {
                Behaviour b = behaviours[i];
                if (b.messages[message] != null && b.started && !b.destroyed && b.isActiveAndEnabled)
                    Call(b, message);
            }
        }

        private static void RunInvokes()
        {
            foreach (Invocation inv in invocations.ToArray())
            {
                if (inv.cancelled || inv.owner.destroyed)
                {
                    inv.cancelled = true;
                    continue;
                }
                if (Time.time < inv.at)
                    continue;
                if (inv.repeat > 0f)
                    inv.at += inv.repeat;
                else
                {
                    inv.cancelled = true;
                    inv.owner.invokes.Remove(inv);
                }
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m == null)
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else
                    Invoke(inv.owner, m);
            }
            invocations.RemoveAll(i => i.cancelled);
        }

        private static void RunDestroys()
        {
            foreach (var (obj, at) in pendingDestroy.ToArray())
            {
                if (at <= Time.time || !Object.Alive(obj))
                {
                    pendingDestroy.Remove((obj, at));
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o))
                return;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                Subtree(go, all);
                all.Reverse(); // children are torn down before their parent
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        Teardown(c);
                foreach (GameObject g in all)
                    g.destroyed = true;
                go.transform.m_Parent?.children.Remove(go.transform);
            }
            else if (o is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component comp)
            {
                Teardown(comp);
                comp.m_GO?.components.Remove(comp);
            }
            else
                o.destroyed = true;
        }

        private static void Subtree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform t in go.transform.children)
                Subtree(t.gameObject, all);
        }

        private static void Teardown(Component c)
        {
            if (c is Behaviour b)
            {
                Disable(b);
                if (b is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    mb.CancelInvoke();
                }
                if (b.awoken)
                    Call(b, OnDestroy);
            }
            c.destroyed = true;
        }
    }

    public static class Time
    {
        internal static double unscaled, scaled;

        public static float time => (float)scaled;
        public static float deltaTime { get; private set; }
        public static float unscaledTime => (float)unscaled;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Unlike Unity, where this is wall-clock time, here it is the sum of the simulated
        /// unscaled frame times, so it stands still between Frame calls.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaled;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaled += dt;
            // The frame time is not clamped to a maximum delta time as Unity does: a long frame is
            // passed on whole and then multiplied by timeScale.
            deltaTime = dt * timeScale;
            scaled += deltaTime;
        }
    }

    public class YieldInstruction
    {
        // A stand-in instruction of another folder (e.g. DOTween's WaitForCompletion) overrides this:
        // the coroutine waits while the returned function says true. null means "one frame".
        internal virtual Func<bool> KeepWaiting() => null;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double until = -1;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                    until = Time.unscaled + waitTime;
                // Measures simulated unscaled time rather than wall-clock time as Unity does, so
                // the wait ends only as Frame calls advance Time.unscaled.
                if (Time.unscaled < until - 1e-6)
                    return true;
                until = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => predicate();
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly IEnumerator root;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Func<bool> wait;
        internal string methodName;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal bool Started(IEnumerator routine) => ReferenceEquals(root, routine);

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal void Tick()
        {
            if (done)
                return;
            if (wait != null)
            {
                try
                {
                    if (wait())
                        return;
                }
                catch (Exception e)
                {
                    Debug.LogException(e, owner);
                    Stop();
                    return;
                }
            }
            Step();
        }

        internal void Resume()
        {
            if (!done)
                Step();
        }

        // Advances the routine until its next wait. As in Unity, a yielded CustomYieldInstruction is first
        // checked in the next frame, and a nested routine that ends without yielding costs its parent a frame.
        internal void Step()
        {
            wait = null;
            int pushedNow = 0;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                object cur;
                int frame = Time.frameCount;
                try
                {
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        if (stack.Count == 0)
                            Stop();
                        else if (pushedNow > 0)
                        {
                            wait = () => Time.frameCount <= frame;
                            return;
                        }
                        continue;
                    }
                    cur = top.Current;
                }
                catch (Exception e)
                {
                    Debug.LogException(e, owner);
                    Stop();
                    return;
                }
                if (done)
                    return;
                switch (cur)
                {
                    case WaitForEndOfFrame _:
                        wait = () => true;
                        EngineLoop.endOfFrame.Add(this);
                        return;
                    case WaitForSeconds w:
                        double until = Time.scaled + w.seconds;
                        wait = () => Time.frameCount <= frame || Time.scaled < until - 1e-6;
                        return;
                    case Coroutine c:
                        wait = () => !c.done;
                        return;
                    case AsyncOperation op:
                        wait = () => !op.isDone;
                        return;
                    case CustomYieldInstruction y:
                        stack.Push(y);
                        wait = () => Time.frameCount <= frame;
                        return;
                    case IEnumerator e:
                        stack.Push(e);
                        pushedNow++;
                        continue;
                    case YieldInstruction y:
                        wait = y.KeepWaiting() ?? (() => Time.frameCount <= frame);
                        return;
                    default:
                        wait = () => Time.frameCount <= frame;
                        return;
                }
            }
        }
    }
}
