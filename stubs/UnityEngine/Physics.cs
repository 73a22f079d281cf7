// Stand-in for the Unity engine: colliders, bodies, physics queries (no simulation) and the camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public abstract Bounds bounds { get; }

        /// <summary>Where a sphere of the given radius moving along the ray first touches this collider.</summary>
        internal abstract bool Cast(Ray ray, float radius, out float distance, out Vector3 point);

        protected static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            if (a > b) (a, b) = (b, a);
            t0 = Math.Max(t0, a);
            t1 = Math.Min(t1, b);
            return t0 <= t1;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        Vector3 s { get { return transform.lossyScale; } }
        internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
        internal float worldRadius { get { return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        public override Bounds bounds { get { return new Bounds(worldCenter, Vector3.one * 2 * worldRadius); } }

        internal override bool Cast(Ray ray, float r, out float distance, out Vector3 point)
        {
            distance = 0;
            point = Vector3.zero;
            Vector3 c = worldCenter, oc = ray.origin - c;
            float R = worldRadius + r;
            float b = Vector3.Dot(oc, ray.direction), k = oc.sqrMagnitude - R * R;
            if (k <= 0) return false;
            float disc = b * b - k;
            if (disc < 0 || b > 0) return false;
            distance = -b - (float)Math.Sqrt(disc);
            point = c + (ray.GetPoint(distance) - c).normalized * worldRadius;
            return true;
        }
    }

    /// <summary>Axis-aligned: the object's rotation is not applied to the box.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override bool Cast(Ray ray, float r, out float distance, out Vector3 point)
        {
            Bounds b = bounds;
            Vector3 min = b.min - Vector3.one * r, max = b.max + Vector3.one * r;
            Vector3 o = ray.origin, d = ray.direction;
            distance = 0;
            point = Vector3.zero;
            if (o.x > min.x && o.x < max.x && o.y > min.y && o.y < max.y && o.z > min.z && o.z < max.z) return false;
            float t0 = 0, t1 = float.MaxValue;
            if (!Slab(o.x, d.x, min.x, max.x, ref t0, ref t1) || !Slab(o.y, d.y, min.y, max.y, ref t0, ref t1) || !Slab(o.z, d.z, min.z, max.z, ref t0, ref t1))
                return false;
            distance = t0;
            Vector3 p = ray.GetPoint(t0);
            point = new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
            return true;
        }
    }

    public class Collider2D : Behaviour { }

    public class Collision
    {
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public Collision(Collider other) { collider = other; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    /// <summary>Bodies don't move: a velocity given to one dies away over about a second of game time.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1, drag, angularDrag = 0.05f;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        /// <summary>
        /// Asleep here just means both velocities are exactly zero, unlike Unity, which reports the
        /// sleep state its physics gives a body after it stays below the sleep threshold.
        /// </summary>
        public bool IsSleeping() { return velocity == Vector3.zero && angularVelocity == Vector3.zero; }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.Find(typeof(Rigidbody)))
            {
                float keep = Math.Max(0, 1 - 5 * dt);
                body.velocity *= keep;
                body.angularVelocity *= keep;
                if (body.velocity.magnitude < 0.05f) body.velocity = Vector3.zero;
                if (body.angularVelocity.magnitude < 0.05f) body.angularVelocity = Vector3.zero;
            }
        }

        /// <summary>Sweeps the body's own sphere along the direction; its own colliders are left out.</summary>
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            var sphere = GetComponentInChildren<SphereCollider>();
            var own = GetComponentsInChildren<Collider>(true);
            // Only the first SphereCollider under the body is swept, and a body without one fails
            // here with a null reference, unlike Unity, which sweeps every collider attached to
            // the body, whatever its shape.
            hitInfo = Physics.Cast(new Ray(sphere.worldCenter, direction), sphere.worldRadius, maxDistance, ~0, own).FirstOrDefault();
            return hitInfo.collider != null;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static float maxAngularVelocity = 7f;

        internal static IEnumerable<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask, Collider[] skip = null)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Engine.Find(typeof(Collider)))
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || (skip != null && skip.Contains(c))) continue;
                if (c.Cast(ray, radius, out float d, out Vector3 p) && d <= maxDistance)
                {
                    Vector3 n = (ray.GetPoint(d) - p).normalized;
                    hits.Add(new RaycastHit { point = p, normal = n, distance = d, collider = c });
                }
            }
            // The sort by distance makes SphereCastAll and RaycastAll give the nearest hit first,
            // unlike Unity, whose All queries give hits in no set order.
            return hits.OrderBy(h => h.distance);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = Cast(ray, radius, maxDistance, layerMask).FirstOrDefault();
            return hitInfo.collider != null;
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray, radius, maxDistance, layerMask).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray, 0, maxDistance, layerMask).ToArray();
        }
    }

    /// <summary>An orthographic camera looking along its forward axis.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f, depth, nearClipPlane = 0.3f;
        public bool orthographic = true;
        public static Camera main { get { return Engine.Find(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
        /// <summary>
        /// Outside rendering this gives the camera with the highest depth, unlike Unity, where
        /// Camera.current is the camera rendering at that moment and is null at other times.
        /// </summary>
        public static Camera current { get { return Engine.Find(typeof(Camera)).Cast<Camera>().OrderByDescending(c => c.depth).FirstOrDefault(); } }
        float aspect { get { return Screen.width / (float)Screen.height; } }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 v = ScreenToViewportPoint(p);
            return transform.position + transform.right * ((v.x - 0.5f) * 2 * orthographicSize * aspect)
                + transform.up * ((v.y - 0.5f) * 2 * orthographicSize) + transform.forward * p.z;
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 d = w - transform.position;
            return new Vector3(Vector3.Dot(d, transform.right) / (2 * orthographicSize * aspect) + 0.5f,
                Vector3.Dot(d, transform.up) / (2 * orthographicSize) + 0.5f, Vector3.Dot(d, transform.forward));
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 v = WorldToViewportPoint(w);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
        }
    }
}
