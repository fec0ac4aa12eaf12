// Stand-in for UnityEngine (engine core, AI): colliders, rigidbodies, raycasts and the navigation agent, written from the game's calls; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    // What the physics step needs from a 3D or 2D collider.
    internal interface ITriggerShape
    {
        bool Live { get; }
        bool Trigger { get; }
        bool HasBody { get; }
        Bounds WorldBounds { get; }
    }

    public class Collider : Component, ITriggerShape
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The world-space box that raycasts and triggers test (rotation is not applied).
        internal virtual Bounds WorldBounds => new Bounds(transform.position, Vector3.zero);

        bool ITriggerShape.Live => enabled;
        bool ITriggerShape.Trigger => isTrigger;
        bool ITriggerShape.HasBody => GetComponentInParent<Rigidbody>() != null;
        Bounds ITriggerShape.WorldBounds => WorldBounds;

        internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = Vector3.Scale(size, t.lossyScale);
            return new Bounds(t.TransformPoint(center), new Vector3(MathF.Abs(s.x), MathF.Abs(s.y), MathF.Abs(s.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds WorldBounds => Box(transform, center, size);
    }

    // Upright capsule along the object's Y axis.
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override Bounds WorldBounds => Box(transform, center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f));
    }

    // 2D shapes overlap whatever their depth.
    public class Collider2D : Behaviour, ITriggerShape
    {
        public bool isTrigger { get; set; }

        internal virtual Bounds WorldBounds => new Bounds(transform.position, new Vector3(0f, 0f, float.MaxValue));

        bool ITriggerShape.Live => enabled;
        bool ITriggerShape.Trigger => isTrigger;
        bool ITriggerShape.HasBody => GetComponentInParent<Rigidbody2D>() != null;
        Bounds ITriggerShape.WorldBounds => WorldBounds;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset { get; set; }
        public Vector2 size { get; set; } = Vector2.one;

        internal override Bounds WorldBounds
        {
            get
            {
                Bounds b = Collider.Box(transform, offset, size);
                b.size = new Vector3(b.size.x, b.size.y, float.MaxValue);
                return b;
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        private float fallSpeed;

        // One physics step of falling: gravity (while useGravity) speeds the body up, and it keeps its speed until the
        // bottom of its collider's box rests on the top of a solid (enabled, non-trigger) collider under it; it is not
        // pushed out of one it already overlaps.
        internal void Fall(float deltaTime)
        {
            if (!useGravity && fallSpeed == 0f)
            {
                return;
            }
            Collider own = GetComponent<Collider>();
            float bottom = own != null ? own.WorldBounds.min.y : transform.position.y;
            fallSpeed += useGravity ? 9.81f * deltaTime : 0f;
            float drop = fallSpeed * deltaTime;
            Vector3 p = transform.position;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Bounds b = c.WorldBounds;
                // Support is tested at the body's pivot x and z, not across its box, so a body
                // whose pivot is past an edge keeps falling even when its box overhangs the
                // collider; Unity's physics uses the whole collider shape.
                if (c.enabled && !c.isTrigger && c.gameObject != gameObject && p.x >= b.min.x && p.x <= b.max.x
                    && p.z >= b.min.z && p.z <= b.max.z && b.min.y <= bottom && b.max.y >= bottom - drop)
                {
                    drop = MathF.Max(0f, bottom - b.max.y);
                    fallSpeed = 0f;
                }
            }
            transform.position = p + Vector3.down * drop;
        }
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collision
    {
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);

        // Tests the enabled colliders on active objects in layerMask; the nearest hit wins.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                // A ray that starts inside a box hits it at distance 0 in this stub, while Unity's
                // raycasts do not detect colliders that the ray starts inside.
                if (c.WorldBounds.IntersectRay(ray, out float d) && d <= maxDistance && (hitInfo.collider == null || d < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d };
                }
            }
            return hitInfo.collider != null;
        }

        private static List<(Component a, Component b)> touching = new List<(Component, Component)>();

        // The physics step (the loop runs it after FixedUpdate): the bodies fall, then trigger messages (…2D for 2D colliders) for pairs of
        // enabled colliders whose boxes start, keep or stop overlapping, when one is a trigger and one side has a body.
        internal static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Fall(Time.deltaTime);
            }
            var all = new List<Component>(Object.FindObjectsOfType<Collider>());
            all.AddRange(Object.FindObjectsOfType<Collider2D>());
            var now = new List<(Component a, Component b)>();
            var events = new List<(string message, Component a, Component b)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Component a = all[i], b = all[j];
                    ITriggerShape sa = (ITriggerShape)a, sb = (ITriggerShape)b;
                    // Pairs where neither collider is a trigger get no message here, while Unity
                    // sends OnCollisionEnter, OnCollisionStay and OnCollisionExit for them.
                    if (!sa.Live || !sb.Live || a.gameObject == b.gameObject || a is Collider != b is Collider
                        || !sa.Trigger && !sb.Trigger || !sa.HasBody && !sb.HasBody)
                    {
                        continue;
                    }
                    Bounds x = sa.WorldBounds, y = sb.WorldBounds;
                    Vector3 d = x.center - y.center, e = x.extents + y.extents;
                    if (MathF.Abs(d.x) > e.x || MathF.Abs(d.y) > e.y || MathF.Abs(d.z) > e.z)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    events.Add((Has(touching, a, b) ? "OnTriggerStay" : "OnTriggerEnter", a, b));
                }
            }
            foreach ((Component a, Component b) in touching)
            {
                if (!Has(now, a, b) && a && b && ((ITriggerShape)a).Live && ((ITriggerShape)b).Live
                    && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    events.Add(("OnTriggerExit", a, b));
                }
            }
            touching = now;
            foreach ((string message, Component a, Component b) in events)
            {
                string m = a is Collider2D ? message + "2D" : message;
                Send(a.gameObject, m, b);
                Send(b.gameObject, m, a);
            }
        }

        private static bool Has(List<(Component a, Component b)> pairs, Component a, Component b) =>
            pairs.Exists(p => ReferenceEquals(p.a, a) && ReferenceEquals(p.b, b) || ReferenceEquals(p.a, b) && ReferenceEquals(p.b, a));

        // Sent to every MonoBehaviour on the object, enabled or not, as Unity does.
        private static void Send(GameObject go, string message, Component other)
        {
            if (!go)
            {
                return;
            }
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = EngineLoop.FindMethod(mb.GetType(), message, 1);
                if (m == null || !mb)
                {
                    continue;
                }
                try
                {
                    if (m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, new object[] { other }, null) is IEnumerator e)
                    {
                        mb.StartCoroutine(e);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
    }

    // No mesh data here: every point is on the mesh.
    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // maxDistance and areaMask are ignored, and the hit is the source point itself, while
            // Unity returns the nearest point on the mesh within maxDistance, or false when there
            // is none.
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public Vector3 center { get; set; }
    }

    // Walks straight to the destination at its speed.
    public class NavMeshAgent : Behaviour
    {
        private Vector3 pos, dest;
        private bool placed, hasPath;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public bool isStopped { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool updateUpAxis { get; set; } = true;

        public Vector3 nextPosition => placed ? pos : transform.position;
        public float remainingDistance => hasPath ? Vector3.Distance(nextPosition, dest) : 0f;

        public Vector3 destination
        {
            get => hasPath ? dest : nextPosition;
            set
            {
                dest = value;
                hasPath = true;
            }
        }

        public void ResetPath() => hasPath = false;

        private void Update()
        {
            if (!placed || updatePosition)
            {
                pos = transform.position;
                placed = true;
            }
            if (!hasPath || isStopped)
            {
                return;
            }
            // The agent moves at full speed from its first frame until it arrives, ignoring
            // acceleration, while Unity's agent speeds up by acceleration and by default slows
            // down near its destination.
            Vector3 step = Vector3.MoveTowards(pos, dest, speed * Time.deltaTime) - pos;
            pos += step;
            if (updatePosition)
            {
                transform.position = pos;
            }
            if (updateRotation && (step.x != 0f || step.z != 0f))
            {
                // The turn to face the step happens at once, ignoring angularSpeed, while Unity's
                // agent turns at no more than angularSpeed degrees per second.
                transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(step.x, step.z) * Mathf.Rad2Deg, 0f);
            }
        }
    }
}
