// Stand-in for UnityEngine's physics, with axis-aligned boxes: BoxCollider, CharacterController,
// Rigidbody, Physics.Raycast and RaycastAll, and trigger messages. Each step, two overlapping
// colliders of different bodies, one a trigger and one with a body, give OnTriggerEnter on the
// first step and OnTriggerStay after, to the scripts on each collider's object and its body's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    public struct Bounds
    {
        public Vector3 min, max;
        /// <summary>
        /// Boxes that only touch do not intersect here, and Contains excludes the faces too.
        /// Unity's Bounds counts points on the boundary as inside.
        /// </summary>
        public bool Intersects(Bounds o) =>
            min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;
        public bool Contains(Vector3 p) =>
            p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The box in its own space, before the transform.</summary>
        protected abstract (Vector3 center, Vector3 size) Box { get; }

        /// <summary>The world box that holds the rotated, scaled local box.</summary>
        public Bounds bounds
        {
            get
            {
                (Vector3 center, Vector3 size) = Box;
                transform.GetWorld(out Vector3 p, out Quaternion r, out Vector3 scale);
                Vector3 half = Vector3.Scale(size * 0.5f, scale);
                Vector3 c = p + r * Vector3.Scale(scale, center);
                Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
                Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds { min = c - e, max = c + e };
            }
        }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>The object that moves it: its own CharacterController, else the nearest Rigidbody up the tree.</summary>
        internal Component body => this is CharacterController ? this : (Component)attachedRigidbody;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        protected override (Vector3, Vector3) Box => (center, size);
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// The controller is treated as an upright box of that height and width, where Unity uses a
        /// capsule.
        /// </summary>
        protected override (Vector3, Vector3) Box => (center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));

        /// <summary>Moves by the given offset; walls are not checked.</summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }

    /// <summary>
    /// There is no mass, drag or sleeping here, unlike Unity's Rigidbody. Velocity changes only
    /// through gravity, AddForce or direct assignment.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
        public CollisionDetectionMode collisionDetectionMode;

        /// <summary>A force over one step, on a mass of 1.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force * Time.fixedDeltaTime;
        }
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<long> touching = new HashSet<long>();

        struct Item { public Collider c; public Bounds b; public Component body; public int id; }

        internal static void Reset() => touching.Clear();

        static int Cell(float v) => (int)Math.Floor(Math.Clamp(v, -1e5f, 1e5f) / 8f);

        static List<Component> Active() => World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
        static List<Collider> Colliders(List<Component> active) => active.OfType<Collider>().Where(c => c.enabled).ToList();

        internal static void Step()
        {
            List<Component> active = Active();
            foreach (Rigidbody rb in active.OfType<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * Time.fixedDeltaTime;
                rb.transform.position += rb.velocity * Time.fixedDeltaTime;
            }

            // Boxes are binned on an 8-unit grid in x and z, and only boxes that share a cell are compared.
            var items = Colliders(active).Select(c => new Item { c = c, b = c.bounds, body = c.body, id = c.GetInstanceID() }).ToList();
            var cells = new Dictionary<(int, int), List<int>>();
            for (int i = 0; i < items.Count; i++)
            {
                Bounds b = items[i].b;
                for (int x = Cell(b.min.x); x <= Cell(b.max.x); x++)
                    for (int z = Cell(b.min.z); z <= Cell(b.max.z); z++)
                    {
                        if (!cells.TryGetValue((x, z), out List<int> list)) cells[(x, z)] = list = new List<int>();
                        list.Add(i);
                    }
            }
            var now = new HashSet<long>();
            var events = new List<(Collider, Collider, bool)>();
            foreach (List<int> list in cells.Values)
                for (int i = 0; i < list.Count; i++)
                    for (int j = i + 1; j < list.Count; j++)
                    {
                        Item a = items[list[i]], b = items[list[j]];
                        // Only trigger pairs are handled. Solid colliders never stop each other,
                        // and no OnCollision messages are sent, though Unity sends them.
                        if (!(a.c.isTrigger || b.c.isTrigger) || (a.body == null && b.body == null)) continue;
                        if (a.body != null && ReferenceEquals(a.body, b.body)) continue;
                        if (!a.b.Intersects(b.b)) continue;
                        long key = a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id;
                        if (now.Add(key)) events.Add((a.c, b.c, touching.Contains(key)));
                    }
            // A pair that stops overlapping just drops out of the set, so OnTriggerExit is never
            // sent, unlike Unity.
            touching = now;
            foreach (var (a, b, stay) in events)
            {
                string message = stay ? "OnTriggerStay" : "OnTriggerEnter";
                Send(a, b, message);
                Send(b, a, message);
            }
        }

        static void Send(Collider to, Collider other, string message)
        {
            if (to.destroyed || other.destroyed) return;
            var args = new object[] { other };
            Component body = to.body;
            SendTo(to.gameObject, message, args);
            if (body != null && body.gameObject != to.gameObject) SendTo(body.gameObject, message, args);
        }

        static void SendTo(GameObject go, string message, object[] args)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) World.Call(m, message, args);
        }

        /// <summary>Distance along the ray to the box, or -1; a ray that starts inside a box does not hit it.</summary>
        static float Hit(Bounds b, Vector3 o, Vector3 d)
        {
            if (b.Contains(o)) return -1;
            double tmin = 0, tmax = double.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return -1;
                    continue;
                }
                double t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1;
            }
            return (float)tmin;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(Active()))
            {
                float t = Hit(c.bounds, origin, d);
                // Every enabled collider, triggers included, can be hit. There is no layer mask
                // argument as in Unity, and the hits are not sorted.
                if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = t, point = origin + d * t });
            }
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, maxDistance);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }
    }
}
