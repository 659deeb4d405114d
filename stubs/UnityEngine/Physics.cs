// Engine stand-in: colliders, rigidbodies and raycasts with plain geometry. The physics engine is not rebuilt:
// each fixed step bodies move by their velocities, and colliders whose bounds meet get the contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Collider : Component
    {
        bool on = true;
        public bool enabled { get { return on; } set { on = value; } }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        /// <summary>Distance along the ray to this collider's shape, or null when it misses.</summary>
        internal virtual float? Hit(Ray r)
        {
            var b = bounds;
            float tmin = 0, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) return null; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            // A ray that starts inside the box returns 0 here and so hits at its own origin,
            // whereas Unity's raycasts skip colliders they start inside.
            return tmin <= tmax ? tmin : (float?)null;
        }
    }
    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// Rotation is ignored and the box stays axis-aligned, unlike Unity's oriented box.
        /// </summary>
        public override Bounds bounds { get { var s = Vector3.Scale(transform.lossyScale, size); return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))); } }
    }
    public partial class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds { get { float r = radius * Mathf.Max(transform.lossyScale.x, transform.lossyScale.y, transform.lossyScale.z); return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * r); } }
        internal override float? Hit(Ray ray)
        {
            var b = bounds; float r = b.extents.x;
            var oc = ray.origin - b.center;
            float p = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = p * p - q;
            if (disc < 0) return null;
            float t = -p - Mathf.Sqrt(disc);
            // From inside the sphere this returns the far crossing, whereas Unity reports no hit
            // for a ray that starts inside.
            if (t < 0) t = -p + Mathf.Sqrt(disc);
            return t < 0 ? (float?)null : t;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public partial class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        Vector3 angular;
        public Vector3 angularVelocity { get { return angular; } set { angular = value.magnitude > maxAngularVelocity ? value.normalized * maxAngularVelocity : value; } }
        public float maxAngularVelocity { get; set; } = 7;
        public float mass { get; set; } = 1;
        public bool useGravity { get; set; } = true;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        static float Scale(ForceMode m, float mass) { return m == ForceMode.Force ? Time.fixedDeltaTime / mass : m == ForceMode.Acceleration ? Time.fixedDeltaTime : m == ForceMode.Impulse ? 1 / mass : 1; }
        public void AddForce(Vector3 f, ForceMode m = ForceMode.Force) { velocity += f * Scale(m, mass); }
        public void AddTorque(Vector3 t, ForceMode m = ForceMode.Force) { angularVelocity += t * Scale(m, mass); }
        public void AddRelativeTorque(Vector3 t, ForceMode m = ForceMode.Force) { AddTorque(transform.rotation * t, m); }
        public void Sleep() { velocity = Vector3.zero; angular = Vector3.zero; }
    }

    public class Collision
    {
        public Collision(Collider c) { collider = c; }
        public Collider collider { get; }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider?.transform; } }
        public Rigidbody rigidbody { get { return collider?.attachedRigidbody; } }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Target" }; // with the project's user layer
        public static int NameToLayer(string n) { return Array.IndexOf(names, n); }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.MaxValue, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            var hits = RaycastAll(ray, maxDistance, layerMask);
            if (hits.Length == 0) return false;
            hit = hits[0];
            return true;
        }
        public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float maxDistance = float.MaxValue, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, dir), out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 dir, float maxDistance = float.MaxValue, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, dir), out _, maxDistance, layerMask);
        }
        /// <summary>Every enabled collider of an active object that the ray meets, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.MaxValue, int layerMask = DefaultRaycastLayers)
        {
            var list = new List<RaycastHit>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0) continue;
                var d = c.Hit(ray);
                // normal is left zero in these hits, whereas Unity gives the surface normal.
                if (d.HasValue && d.Value <= maxDistance)
                    list.Add(new RaycastHit { collider = c, distance = d.Value, point = ray.GetPoint(d.Value) });
            }
            return list.OrderBy(h => h.distance).ToArray();
        }

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        /// <summary>One fixed step: every body moves by its velocity (gravity added while useGravity is on); two
        /// colliders, one with a body, whose bounds first meet get OnCollisionEnter, or OnTriggerEnter when one is
        /// a trigger, and the Exit message when they part, on their objects and their bodies' objects.</summary>
        internal static void Step(float dt)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.useGravity) body.velocity += gravity * dt;
                // Bodies pass through one another, since contacts only send messages, and there is
                // no push-back, drag or rotation from angularVelocity as there would be under
                // Unity's solver.
                body.position += body.velocity * dt;
            }
            var cs = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cs.Length; i++)
                for (int j = i + 1; j < cs.Length; j++)
                {
                    Rigidbody ra = cs[i].attachedRigidbody, rb = cs[j].attachedRigidbody;
                    if (ra == rb) continue; // both static, or parts of one body
                    Bounds a = cs[i].bounds, b = cs[j].bounds;
                    if (Enumerable.Range(0, 3).All(k => a.min[k] < b.max[k] && b.min[k] < a.max[k])) now.Add((cs[i], cs[j]));
                }
            var ended = touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2 && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy).ToList();
            var begun = now.Where(p => !touching.Contains(p)).ToList();
            touching = now;
            foreach (var p in begun) Contact(p, "Enter");
            foreach (var p in ended) Contact(p, "Exit");
        }
        static void Contact((Collider, Collider) p, string phase)
        {
            bool trigger = p.Item1.isTrigger || p.Item2.isTrigger;
            foreach (var (self, other) in new[] { p, (p.Item2, p.Item1) })
            {
                object arg = trigger ? (object)other : new Collision(other);
                foreach (var go in new[] { self.gameObject, self.attachedRigidbody?.gameObject }.Where(g => g != null).Distinct().ToList())
                    go.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase, arg);
            }
        }
    }
}
