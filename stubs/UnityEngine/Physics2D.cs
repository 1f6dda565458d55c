// Stand-in for Unity's 2D physics, plain: box and circle colliders on layers, ray and circle queries, Enter
// messages when two colliders start to overlap, and Rigidbody2D integrating velocity, forces, impulses and gravity.
// Dynamic bodies are only kept out of static scenery (colliders with no moving body); there is no other response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector2 velocity;
        /// <summary>Degrees per second about z.</summary>
        public float angularVelocity;
        Vector2 force;
        float torque;

        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }

        public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);
        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        public void AddTorque(float t) => AddTorque(t, ForceMode2D.Force);
        public void AddTorque(float t, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            // Angular impulse here, like torque in Integrate, is divided by mass, whereas Unity
            // divides by the body's rotational inertia, so the same call gives a different spin
            // than the engine would.
            if (mode == ForceMode2D.Impulse) angularVelocity += t / mass * Mathf.Rad2Deg;
            else torque += t;
        }

        internal void Integrate(float dt)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
                velocity *= 1f / (1f + drag * dt);
                angularVelocity += torque / mass * Mathf.Rad2Deg * dt;
                angularVelocity *= 1f / (1f + angularDrag * dt);
            }
            force = Vector2.zero;
            torque = 0;
            if (bodyType == RigidbodyType2D.Static) return;
            if (velocity.sqrMagnitude > 0) transform.position = transform.position + (Vector3)(velocity * dt);
            if (angularVelocity != 0) transform.Rotate(new Vector3(0, 0, angularVelocity * dt), Space.World);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

        internal virtual Shape GetShape() => default;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Shape GetShape()
        {
            Vector3 s = transform.lossyScale;
            Quaternion r = transform.rotation;
            Vector2 ax = ((Vector2)(r * Vector3.right)).normalized, ay = new Vector2(-ax.y, ax.x);
            return new Shape
            {
                circle = false,
                center = transform.TransformPoint(offset),
                half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2),
                ax = ax,
                ay = ay,
            };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape GetShape()
        {
            Vector3 s = transform.lossyScale;
            return new Shape { circle = true, center = transform.TransformPoint(offset), radius = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
        }
    }

    /// <summary>A collider's outline in world space: a circle, or a box with its axes.</summary>
    internal struct Shape
    {
        public bool circle;
        public Vector2 center, half, ax, ay;
        public float radius;

        public Vector2 Min => circle ? center - Vector2.one * radius : center - Extent;
        public Vector2 Max => circle ? center + Vector2.one * radius : center + Extent;
        Vector2 Extent => new Vector2(Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y, Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y);

        Vector2 ToLocal(Vector2 p) { Vector2 d = p - center; return new Vector2(Vector2.Dot(d, ax), Vector2.Dot(d, ay)); }
        Vector2 ToWorld(Vector2 l) => center + ax * l.x + ay * l.y;

        public bool Contains(Vector2 p)
        {
            if (circle) return (p - center).sqrMagnitude <= radius * radius;
            Vector2 l = ToLocal(p);
            return Math.Abs(l.x) <= half.x && Math.Abs(l.y) <= half.y;
        }

        public Vector2 Closest(Vector2 p)
        {
            if (circle)
            {
                Vector2 d = p - center;
                return d.magnitude <= radius ? p : center + d.normalized * radius;
            }
            Vector2 l = ToLocal(p);
            return ToWorld(new Vector2(Mathf.Clamp(l.x, -half.x, half.x), Mathf.Clamp(l.y, -half.y, half.y)));
        }

        /// <summary>Whether two outlines overlap, and the shortest move of this one out of the other.</summary>
        public bool Overlap(Shape o, out Vector2 push)
        {
            push = Vector2.zero;
            if (circle && o.circle)
            {
                Vector2 d = center - o.center;
                float m = d.magnitude, depth = radius + o.radius - m;
                if (depth <= 0) return false;
                push = (m > 1e-6f ? d / m : Vector2.up) * depth;
                return true;
            }
            if (circle || o.circle)
            {
                Shape c = circle ? this : o, b = circle ? o : this;
                Vector2 l = b.ToLocal(c.center);
                Vector2 clamped = new Vector2(Mathf.Clamp(l.x, -b.half.x, b.half.x), Mathf.Clamp(l.y, -b.half.y, b.half.y));
                Vector2 n;
                float depth;
                if (clamped == l)
                {
                    float dx = b.half.x - Math.Abs(l.x), dy = b.half.y - Math.Abs(l.y);
                    if (dx < dy) { n = b.ax * (l.x >= 0 ? 1 : -1); depth = dx + c.radius; }
                    else { n = b.ay * (l.y >= 0 ? 1 : -1); depth = dy + c.radius; }
                }
                else
                {
                    Vector2 d = c.center - b.ToWorld(clamped);
                    float m = d.magnitude;
                    depth = c.radius - m;
                    if (depth <= 0) return false;
                    n = d / m;
                }
                push = circle ? n * depth : -n * depth;
                return true;
            }
            float best = float.MaxValue;
            foreach (Vector2 axis in new[] { ax, ay, o.ax, o.ay })
            {
                float p1 = Project(axis, out float c1), p2 = o.Project(axis, out float c2);
                float depth = p1 + p2 - Math.Abs(c1 - c2);
                if (depth <= 0) return false;
                if (depth < best) { best = depth; push = axis * (c1 >= c2 ? depth : -depth); }
            }
            return true;
        }

        float Project(Vector2 axis, out float c)
        {
            c = Vector2.Dot(center, axis);
            return half.x * Math.Abs(Vector2.Dot(ax, axis)) + half.y * Math.Abs(Vector2.Dot(ay, axis));
        }

        /// <summary>Where a ray first meets the outline, as a distance along it; 0 when it starts inside.</summary>
        public bool Ray(Vector2 origin, Vector2 dir, out float t)
        {
            t = 0;
            if (Contains(origin)) return true;
            if (circle)
            {
                Vector2 d = origin - center;
                float b = Vector2.Dot(d, dir), c = d.sqrMagnitude - radius * radius, disc = b * b - c;
                if (disc < 0) return false;
                t = -b - (float)Math.Sqrt(disc);
                return t >= 0;
            }
            Vector2 lo = ToLocal(origin), ld = new Vector2(Vector2.Dot(dir, ax), Vector2.Dot(dir, ay));
            float tmin = 0, tmax = float.MaxValue;
            for (int i = 0; i < 2; i++)
            {
                float o = i == 0 ? lo.x : lo.y, dd = i == 0 ? ld.x : ld.y, h = i == 0 ? half.x : half.y;
                if (Math.Abs(dd) < 1e-8f) { if (Math.Abs(o) > h) return false; continue; }
                float t1 = (-h - o) / dd, t2 = (h - o) / dd;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }
    }

    /// <summary>
    /// Unity's Collision2D also carries contact points and relative velocity, which this one lacks.
    /// </summary>
    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
    }

    /// <summary>
    /// Unlike Unity's hit, there is no normal or fraction here; only collider, point and distance
    /// are filled in.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct Ray2D
    {
        public Vector2 origin { get; set; }
        public Vector2 direction { get; set; }
        public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static HashSet<long> contacts = new HashSet<long>();

        internal static void Reset()
        {
            colliders.Clear();
            bodies.Clear();
            contacts = new HashSet<long>();
            gravity = new Vector2(0, -9.81f);
        }

        static bool Moving(Rigidbody2D rb) => rb != null && rb.bodyType != RigidbodyType2D.Static;

        /// <summary>
        /// Only Enter messages come out of a step; Unity also sends Stay and Exit messages, which
        /// never arrive here.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in bodies.ToArray())
                if (!rb.destroyed && rb.gameObject.activeInHierarchy) rb.Integrate(dt);

            var live = new List<(Collider2D col, Shape shape, Rigidbody2D body)>();
            foreach (Collider2D c in colliders)
                if (c.Live) live.Add((c, c.GetShape(), c.attachedRigidbody));
            live.Sort((a, b) => a.shape.Min.x.CompareTo(b.shape.Min.x));

            KeepOutOfScenery(live);

            var now = new HashSet<long>();
            var enters = new List<(Collider2D, Collider2D, Rigidbody2D, Rigidbody2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                var a = live[i];
                Vector2 aMax = a.shape.Max, aMin = a.shape.Min;
                for (int j = i + 1; j < live.Count && live[j].shape.Min.x <= aMax.x; j++)
                {
                    var b = live[j];
                    if (!Moving(a.body) && !Moving(b.body)) continue;
                    if (a.body != null && ReferenceEquals(a.body, b.body)) continue;
                    Vector2 bMin = b.shape.Min, bMax = b.shape.Max;
                    if (bMin.y > aMax.y || bMax.y < aMin.y) continue;
                    if (!a.shape.Overlap(b.shape, out _)) continue;
                    long key = a.col.id < b.col.id ? ((long)a.col.id << 32) | (uint)b.col.id : ((long)b.col.id << 32) | (uint)a.col.id;
                    now.Add(key);
                    if (!contacts.Contains(key)) enters.Add((a.col, b.col, a.body, b.body));
                }
            }
            contacts = now;
            foreach (var (a, b, ra, rb) in enters)
            {
                SendEnter(a, b, ra, rb);
                SendEnter(b, a, rb, ra);
            }
        }

        static void SendEnter(Collider2D self, Collider2D other, Rigidbody2D selfBody, Rigidbody2D otherBody)
        {
            if (!self.Live && !other.Live) return;
            bool trigger = self.isTrigger || other.isTrigger;
            object arg = trigger ? other : (object)new Collision2D { gameObject = other.gameObject, collider = other, rigidbody = otherBody };
            string message = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
            Send(self.gameObject, message, arg);
            if (selfBody != null && selfBody.gameObject != self.gameObject) Send(selfBody.gameObject, message, arg);
        }

        /// <summary>
        /// Disabled MonoBehaviours are skipped here, whereas Unity also delivers collision and
        /// trigger messages to disabled scripts.
        /// </summary>
        static void Send(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) Engine.Call(mb, message, arg);
        }

        /// <summary>Moves each dynamic body out of the solid colliders that have no moving body, and takes away
        /// its speed into them.</summary>
        static void KeepOutOfScenery(List<(Collider2D col, Shape shape, Rigidbody2D body)> live)
        {
            var solid = live.FindAll(l => !l.col.isTrigger && !Moving(l.body));
            if (solid.Count == 0) return;
            var pushes = new Dictionary<Rigidbody2D, Vector2>();
            foreach (var m in live)
            {
                if (m.col.isTrigger || m.body == null || m.body.bodyType != RigidbodyType2D.Dynamic) continue;
                foreach (var s in solid)
                {
                    if (!m.shape.Overlap(s.shape, out Vector2 push)) continue;
                    pushes.TryGetValue(m.body, out Vector2 sum);
                    if (Math.Abs(push.x) > Math.Abs(sum.x)) sum.x = push.x;
                    if (Math.Abs(push.y) > Math.Abs(sum.y)) sum.y = push.y;
                    pushes[m.body] = sum;
                }
            }
            foreach (var p in pushes)
            {
                Rigidbody2D rb = p.Key;
                Vector2 n = p.Value.normalized, v = rb.velocity;
                // A skin of 0.01 stays inside, so a resting body keeps touching what holds it.
                float move = Math.Max(0f, p.Value.magnitude - 0.01f);
                rb.transform.position = rb.transform.position + (Vector3)(n * move);
                float into = Vector2.Dot(v, n);
                if (into < 0) rb.velocity = v - n * into;
                rb.angularVelocity *= 0.9f;
            }
            if (pushes.Count == 0) return;
            for (int i = 0; i < live.Count; i++)
                if (live[i].body != null && pushes.ContainsKey(live[i].body))
                    live[i] = (live[i].col, live[i].col.GetShape(), live[i].body);
            live.Sort((a, b) => a.shape.Min.x.CompareTo(b.shape.Min.x));
        }

        static IEnumerable<Collider2D> Query(int layerMask)
        {
            foreach (Collider2D c in colliders)
                if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }

        /// <summary>Every collider the ray meets, nearest first. A zero-length or zero-direction ray is a point test.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            bool point = distance == 0 || direction.sqrMagnitude == 0;
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Query(layerMask))
            {
                Shape s = c.GetShape();
                if (point)
                {
                    if (s.Contains(origin)) hits.Add(new RaycastHit2D { collider = c, point = origin });
                }
                else if (s.Ray(origin, dir, out float t) && t <= distance)
                    hits.Add(new RaycastHit2D { collider = c, point = origin + dir * t, distance = t });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>Every collider a circle meets; with a zero direction it is the circle's overlap at the origin.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            var circle = new Shape { circle = true, center = origin, radius = radius };
            foreach (Collider2D c in Query(layerMask))
            {
                Shape s = c.GetShape();
                if (s.Contains(origin) || circle.Overlap(s, out _))
                    hits.Add(new RaycastHit2D { collider = c, point = s.Closest(origin), distance = 0 });
            }
            return hits.ToArray();
        }
    }
}
