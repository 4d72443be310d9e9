// Stand-in for the engine's physics: box and sphere colliders, raycasts with layer masks and
// distances (nearest hit first; a ray that starts inside a collider does not hit it, and
// triggers are hit as by default), OverlapSphereNonAlloc, trigger enter/exit messages between
// overlapping colliders when one is a trigger and one side has a Rigidbody (messages reach
// disabled scripts too), and a Rigidbody that AddForce and gravity move. No solver: solid bodies
// pass through each other.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only triggers are simulated, and a body and a trigger are matched by their world-space
    /// bounding boxes; no OnTriggerStay or OnCollision messages are sent. Unity tests the collider
    /// shapes themselves, calls OnTriggerStay on every step of an overlap, and sends OnCollision
    /// messages when solid bodies touch.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public struct Bounds
    {
        public Vector3 min, max;
        /// <summary>
        /// Boxes whose faces only touch do not intersect here, because every test is strict, while
        /// Unity's Bounds.Intersects counts touching boxes as intersecting.
        /// </summary>
        public bool Intersects(Bounds b) =>
            min.x < b.max.x && max.x > b.min.x && min.y < b.max.y && max.y > b.min.y && min.z < b.max.z && max.z > b.min.z;
    }

    public abstract class Collider : Component
    {
        bool enabledFlag = true;
        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        internal bool Live => !destroyed && enabledFlag && owner.activeInHierarchy && !owner.isAsset;
        public abstract Bounds bounds { get; }
        internal abstract bool Contains(Vector3 p);
        internal abstract bool Intersect(Ray ray, out float distance);
        internal abstract Vector3 ClosestPoint(Vector3 p);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        Vector3 ToLocal(Vector3 world) => transform.InverseTransformPoint(world);

        public override Bounds bounds
        {
            get
            {
                var b = new Bounds { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 w = transform.TransformPoint(corner);
                    b.min = new Vector3(Math.Min(b.min.x, w.x), Math.Min(b.min.y, w.y), Math.Min(b.min.z, w.z));
                    b.max = new Vector3(Math.Max(b.max.x, w.x), Math.Max(b.max.y, w.y), Math.Max(b.max.z, w.z));
                }
                return b;
            }
        }

        internal override bool Contains(Vector3 p)
        {
            Vector3 l = ToLocal(p) - center, h = size * 0.5f;
            const float e = 1E-04f;
            return Math.Abs(l.x) <= h.x + e && Math.Abs(l.y) <= h.y + e && Math.Abs(l.z) <= h.z + e;
        }

        internal override bool Intersect(Ray ray, out float distance)
        {
            // The local map is affine, so the ray parameter is the same in both spaces.
            Vector3 o = ToLocal(ray.origin) - center;
            Vector3 d = ToLocal(ray.origin + ray.direction) - center - o;
            Vector3 h = size * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1E-9f)
                {
                    if (o[i] < -h[i] || o[i] > h[i])
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            distance = tmin;
            return tmax >= tmin && tmin >= 0f;
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 l = ToLocal(p) - center, h = size * 0.5f;
            Vector3 c = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return transform.TransformPoint(c + center);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        Vector3 WorldCenter => transform.TransformPoint(center);
        float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 c = WorldCenter, r = Vector3.one * WorldRadius;
                return new Bounds { min = c - r, max = c + r };
            }
        }

        internal override bool Contains(Vector3 p) => (p - WorldCenter).magnitude <= WorldRadius + 1E-04f;

        internal override bool Intersect(Ray ray, out float distance)
        {
            Vector3 oc = ray.origin - WorldCenter;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius;
            float disc = b * b - c;
            distance = disc < 0 ? 0 : -b - (float)Math.Sqrt(disc);
            return disc >= 0 && distance >= 0;
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 d = p - WorldCenter;
            return d.magnitude <= WorldRadius ? p : WorldCenter + d.normalized * WorldRadius;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
                velocity += force * (Time.fixedDeltaTime / mass);
        }

        internal void Integrate(float dt)
        {
            if (isKinematic || !owner.activeInHierarchy)
                return;
            if (useGravity)
                velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> LiveColliders(int layerMask)
        {
            foreach (Component c in Host.components.ToArray())
                if (c is Collider col && col.Live && (layerMask & (1 << col.gameObject.layer)) != 0)
                    yield return col;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            if (direction.sqrMagnitude < 1E-12f)
                return false;
            var ray = new Ray(origin, direction);
            float best = float.PositiveInfinity;
            foreach (Collider c in LiveColliders(layerMask))
            {
                if (c.Contains(origin) || !c.Intersect(ray, out float d) || d > maxDistance || d >= best)
                    continue;
                best = d;
                hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return hitInfo.collider != null;
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
        {
            int n = 0;
            foreach (Collider c in LiveColliders(layerMask))
            {
                if (n >= results.Length)
                    break;
                if ((c.ClosestPoint(position) - position).magnitude <= radius)
                    results[n++] = c;
            }
            return n;
        }

        /// <summary>One physics step: moves bodies, then sends trigger enter/exit messages.</summary>
        internal static void Step()
        {
            foreach (Component c in Host.components.ToArray())
                if (c is Rigidbody rb && !rb.destroyed)
                    rb.Integrate(Time.fixedDeltaTime * Time.timeScale);
            var live = new List<Collider>(LiveColliders(~0));
            var bounds = live.ConvertAll(c => c.bounds);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject)
                        continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null)
                        continue;
                    // Colliders count as touching as soon as their axis-aligned bounding boxes
                    // overlap. So a trigger sphere, or a rotated box, fires OnTriggerEnter near
                    // the corners of its bounding box, where Unity, testing the true shapes, does
                    // not.
                    if (bounds[i].Intersects(bounds[j]))
                        now.Add(a.order < b.order ? (a, b) : (b, a));
                }
            var entered = new List<(Collider, Collider)>();
            foreach (var pair in now)
                if (!touching.Contains(pair))
                    entered.Add(pair);
            var exited = new List<(Collider, Collider)>();
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live)
                    exited.Add(pair);
            touching.Clear();
            touching.UnionWith(now);
            foreach (var (a, b) in entered)
                Send(a, b, "OnTriggerEnter");
            foreach (var (a, b) in exited)
                Send(a, b, "OnTriggerExit");
        }

        static void Send(Collider a, Collider b, string message)
        {
            if (a.Live && b.Live)
                a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (a.Live && b.Live)
                b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Reset() => touching.Clear();
    }
}
