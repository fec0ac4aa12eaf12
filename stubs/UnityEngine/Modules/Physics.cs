// Stand-in for UnityEngine (engine core, AI): colliders, rigidbodies, raycasts and the navigation agent, written from the game's calls; not Unity's code.
using UnityEngine.AI;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // The world-space box that raycasts test.
        internal virtual Bounds WorldBounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds WorldBounds =>
            new Bounds(transform.position + Vector3.Scale(center, transform.localScale), Vector3.Scale(size, transform.localScale));
    }

    // Upright capsule along the object's Y axis.
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override Bounds WorldBounds => new Bounds(transform.position + Vector3.Scale(center, transform.localScale),
            Vector3.Scale(new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f), transform.localScale));
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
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
                if (c.WorldBounds.IntersectRay(ray, out float d) && d <= maxDistance && (hitInfo.collider == null || d < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d };
                }
            }
            return hitInfo.collider != null;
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
            Vector3 step = Vector3.MoveTowards(pos, dest, speed * Time.deltaTime) - pos;
            pos += step;
            if (updatePosition)
            {
                transform.position = pos;
            }
            if (updateRotation && (step.x != 0f || step.z != 0f))
            {
                transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(step.x, step.z) * Mathf.Rad2Deg, 0f);
            }
        }
    }
}
