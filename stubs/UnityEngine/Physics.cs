// Stand-in for Unity's physics (Unity can't run here): Box/Sphere/Capsule colliders (scaled and rotated), Rigidbody
// (velocity, gravity, forces, MovePosition), a simple fixed-step solver that pushes dynamic bodies out of static solids,
// trigger/collision messages with Enter/Stay/Exit, and Raycast/RaycastAll/SphereCast queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each fixed step, Simulate moves non-kinematic bodies by their velocity, pending forces and
    /// gravity. It then, up to four times, pushes each such body's solid colliders out of
    /// overlapping static or kinematic solids and cancels the velocity heading into them. Next it
    /// rebuilds the overlapping pairs that involve at least one body, sorts them by instance IDs
    /// and compares them with the previous step's pairs to send Exit, Enter or Stay messages to the
    /// colliders' objects and their rigidbodies' objects. Shape turns each collider into a
    /// world-space capsule or oriented box, which both the solver and the Raycast and SphereCast
    /// queries test against.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Collider thisCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public ContactPoint[] contacts { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        /// <summary>
        /// Stored but never read: bodies here never rotate, unlike Unity, where a Rigidbody can
        /// turn from torque and collisions unless this is set.
        /// </summary>
        public bool freezeRotation { get; set; }
        internal Vector3 accel, deltaV;

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: accel += force / mass; break;
                case ForceMode.Acceleration: accel += force; break;
                case ForceMode.Impulse: deltaV += force / mass; break;
                default: deltaV += force; break;
            }
        }
        // Applied at once (Unity applies it at the next physics step; several calls between steps would lose motion).
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentField)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        public Bounds bounds => GetShape().Bounds();
        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);
        internal virtual Shape GetShape() => Shape.Sphere(transform.position, 0f);
        internal bool Live => enabled && !destroyed && gameObjectField.activeInHierarchy;
        internal static Vector3 AbsScale(Transform t) { var s = t.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Shape GetShape() => Shape.Box(transform.TransformPoint(center), transform.rotation, Vector3.Scale(size, AbsScale(transform)) * 0.5f);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Shape GetShape()
        {
            var s = AbsScale(transform);
            return Shape.Sphere(transform.TransformPoint(center), radius * Math.Max(s.x, Math.Max(s.y, s.z)));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override Shape GetShape()
        {
            var s = AbsScale(transform);
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float hs = s[direction], rs = direction == 0 ? Math.Max(s.y, s.z) : direction == 2 ? Math.Max(s.x, s.y) : Math.Max(s.x, s.z);
            float r = radius * rs, half = Math.Max(0f, height * hs * 0.5f - r);
            Vector3 c = transform.TransformPoint(center), w = transform.rotation * axis * half;
            return Shape.Capsule(c - w, c + w, r);
        }
    }

    // World-space shape: a capsule (segment a-b swept by radius; a sphere when a == b) or an oriented box.
    internal struct Shape
    {
        public bool box;
        public Vector3 a, b, c, h;
        public float r;
        public Quaternion q;

        public static Shape Sphere(Vector3 c, float r) => new Shape { a = c, b = c, c = c, r = r, q = Quaternion.identity };
        public static Shape Capsule(Vector3 a, Vector3 b, float r) => new Shape { a = a, b = b, c = (a + b) * 0.5f, r = r, q = Quaternion.identity };
        public static Shape Box(Vector3 c, Quaternion q, Vector3 h) => new Shape { box = true, c = c, q = q, h = h };

        public Bounds Bounds()
        {
            if (!box) return new Bounds((a + b) * 0.5f, Vector3.Max(a, b) - Vector3.Min(a, b) + Vector3.one * (2f * r));
            Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
            var e = new Vector3(
                Math.Abs(ax.x) * h.x + Math.Abs(ay.x) * h.y + Math.Abs(az.x) * h.z,
                Math.Abs(ax.y) * h.x + Math.Abs(ay.y) * h.y + Math.Abs(az.y) * h.z,
                Math.Abs(ax.z) * h.x + Math.Abs(ay.z) * h.y + Math.Abs(az.z) * h.z);
            return new Bounds(c, e * 2f);
        }

        public static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a; float l = Vector3.Dot(ab, ab);
            return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        // Closest point of the shape to p (p itself when inside), and the distance.
        public Vector3 Closest(Vector3 p, out float dist)
        {
            if (box)
            {
                Vector3 l = Quaternion.Inverse(q) * (p - c);
                var cl = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
                Vector3 w = c + q * cl; dist = (p - w).magnitude; return w;
            }
            Vector3 s = OnSegment(a, b, p), d = p - s; float m = d.magnitude;
            if (m <= r) { dist = 0f; return p; }
            dist = m - r; return s + d / m * r;
        }

        static void SegSeg(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, rr = p1 - p2;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, rr), s, t;
            if (a < 1e-9f && e < 1e-9f) { c1 = p1; c2 = p2; return; }
            if (a < 1e-9f) { s = 0; t = Mathf.Clamp01(f / e); }
            else
            {
                float c = Vector3.Dot(d1, rr);
                if (e < 1e-9f) { t = 0; s = Mathf.Clamp01(-c / a); }
                else
                {
                    float b = Vector3.Dot(d1, d2), den = a * e - b * b;
                    s = den > 1e-9f ? Mathf.Clamp01((b * f - c * e) / den) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0) { t = 0; s = Mathf.Clamp01(-c / a); }
                    else if (t > 1) { t = 1; s = Mathf.Clamp01((b - c) / a); }
                }
            }
            c1 = p1 + d1 * s; c2 = p2 + d2 * t;
        }

        // Signed penetration of A into B (positive = overlap); normal points from B toward A (the way to push A out).
        public static float Penetration(in Shape A, in Shape B, out Vector3 normal, out Vector3 point)
        {
            if (!A.box && !B.box)
            {
                SegSeg(A.a, A.b, B.a, B.b, out var ca, out var cb);
                Vector3 d = ca - cb; float m = d.magnitude;
                normal = m > 1e-6f ? d / m : Vector3.up;
                point = cb + normal * Math.Min(B.r, m);
                return A.r + B.r - m;
            }
            if (A.box && B.box) return BoxBox(A, B, out normal, out point);
            if (A.box)
            {
                float dep = CapsuleBox(B, A, out var n, out point);
                normal = -n; return dep;
            }
            return CapsuleBox(A, B, out normal, out point);
        }

        static float CapsuleBox(in Shape cap, in Shape bx, out Vector3 normal, out Vector3 point)
        {
            // Work in the box's frame: find the segment point nearest the box (squared distance is convex along it).
            Quaternion inv = Quaternion.Inverse(bx.q);
            Vector3 la = inv * (cap.a - bx.c), lb = inv * (cap.b - bx.c), ab = lb - la, h = bx.h;
            Vector3 Clamp(Vector3 v) => new Vector3(Mathf.Clamp(v.x, -h.x, h.x), Mathf.Clamp(v.y, -h.y, h.y), Mathf.Clamp(v.z, -h.z, h.z));
            float lo = 0f, hi = 1f;
            for (int i = 0; i < 30 && ab.sqrMagnitude > 1e-12f; i++)
            {
                float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                Vector3 p1 = la + ab * m1, p2 = la + ab * m2;
                if ((p1 - Clamp(p1)).sqrMagnitude <= (p2 - Clamp(p2)).sqrMagnitude) hi = m2; else lo = m1;
            }
            Vector3 p = la + ab * ((lo + hi) * 0.5f), q = Clamp(p), d = p - q;
            float dist = d.magnitude;
            point = bx.c + bx.q * q;
            if (dist > 1e-6f)
            {
                normal = bx.q * (d / dist);
                return cap.r - dist;
            }
            // The core segment is inside the box: push out along the box axis that needs the least travel.
            float best = float.MaxValue; normal = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                float up = h[i] - (Math.Min(la[i], lb[i]) - cap.r), down = Math.Max(la[i], lb[i]) + cap.r + h[i];
                Vector3 axis = Vector3.zero; axis[i] = 1f;
                if (up < best) { best = up; normal = bx.q * axis; }
                if (down < best) { best = down; normal = bx.q * -axis; }
            }
            return best;
        }

        static float BoxBox(in Shape A, in Shape B, out Vector3 normal, out Vector3 point)
        {
            Vector3[] ua = { A.q * Vector3.right, A.q * Vector3.up, A.q * Vector3.forward };
            Vector3[] ub = { B.q * Vector3.right, B.q * Vector3.up, B.q * Vector3.forward };
            Vector3 d = B.c - A.c;
            var axes = new List<Vector3>(ua.Concat(ub));
            for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) axes.Add(Vector3.Cross(ua[i], ub[j]));
            float best = float.MaxValue; normal = Vector3.up;
            foreach (var ax in axes)
            {
                if (ax.sqrMagnitude < 1e-8f) continue;
                Vector3 L = ax.normalized;
                float ra = 0, rb = 0;
                for (int i = 0; i < 3; i++) { ra += A.h[i] * Math.Abs(Vector3.Dot(ua[i], L)); rb += B.h[i] * Math.Abs(Vector3.Dot(ub[i], L)); }
                float dist = Vector3.Dot(d, L), o = ra + rb - Math.Abs(dist);
                if (o < best) { best = o; normal = dist > 0 ? -L : L; }
            }
            point = B.Closest(A.c, out _);
            return best;
        }

        // Ray (unit dir) against the shape grown by `grow`; misses when the origin starts inside.
        public bool Ray(Vector3 o, Vector3 dir, float grow, out float t, out Vector3 normal, out Vector3 point)
        {
            t = 0; normal = Vector3.zero; point = Vector3.zero;
            if (box)
            {
                Quaternion inv = Quaternion.Inverse(q);
                Vector3 lo = inv * (o - c), ld = inv * dir, hh = h + Vector3.one * grow;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1; float sign = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(ld[i]) < 1e-9f) { if (Math.Abs(lo[i]) > hh[i]) return false; continue; }
                    float t1 = (-hh[i] - lo[i]) / ld[i], t2 = (hh[i] - lo[i]) / ld[i];
                    float s = -1f;
                    if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                    if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                    if (t2 < tmax) tmax = t2;
                    if (tmin > tmax) return false;
                }
                if (axis < 0 || tmin < 0f || tmax < 0f) return false;
                Vector3 ln = Vector3.zero; ln[axis] = sign;
                t = tmin; normal = q * ln; point = o + dir * t - normal * grow;
                return true;
            }
            float rad = r + grow;
            if (!RayCapsule(o, dir, a, b, rad, out t)) return false;
            Vector3 p = o + dir * t;
            normal = (p - OnSegment(a, b, p)).normalized;
            point = p - normal * grow;
            return true;
        }

        static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
        {
            Vector3 oc = o - c; float b = Vector3.Dot(oc, d), cc = Vector3.Dot(oc, oc) - r * r, h = b * b - cc;
            t = -b - (float)Math.Sqrt(Math.Max(h, 0f));
            return h >= 0f && cc > 0f && t >= 0f;
        }

        static bool RayCapsule(Vector3 ro, Vector3 rd, Vector3 pa, Vector3 pb, float r, out float t)
        {
            t = 0f;
            if ((ro - OnSegment(pa, pb, ro)).sqrMagnitude <= r * r) return false;
            Vector3 ba = pb - pa, oa = ro - pa;
            float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, rd), baoa = Vector3.Dot(ba, oa), rdoa = Vector3.Dot(rd, oa), oaoa = Vector3.Dot(oa, oa);
            float A = baba - bard * bard;
            if (baba > 1e-9f && A > 1e-9f)
            {
                float B = baba * rdoa - baoa * bard, C = baba * oaoa - baoa * baoa - r * r * baba, h = B * B - A * C;
                if (h >= 0f)
                {
                    float tt = (-B - (float)Math.Sqrt(h)) / A, y = baoa + tt * bard;
                    if (y > 0f && y < baba && tt >= 0f) { t = tt; return true; }
                }
            }
            bool hit = false; t = float.MaxValue;
            if (RaySphere(ro, rd, pa, r, out float t1)) { t = t1; hit = true; }
            if (RaySphere(ro, rd, pb, r, out float t2) && t2 < t) { t = t2; hit = true; }
            return hit;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        sealed class Entry
        {
            public Collider col; public Shape shape; public Bounds bounds; public Rigidbody rb; public Vector3 lo, hi;
            public void Update() { shape = col.GetShape(); bounds = shape.Bounds(); lo = bounds.min; hi = bounds.max; }
            public bool Near(Entry o, float m) =>
                lo.x - m <= o.hi.x && hi.x + m >= o.lo.x && lo.y - m <= o.hi.y && hi.y + m >= o.lo.y && lo.z - m <= o.hi.z && hi.z + m >= o.lo.z;
        }
        static List<(Collider a, Collider b, bool trigger)> contacts = new List<(Collider, Collider, bool)>();

        internal static void ResetWorld()
        {
            contacts.Clear(); gravity = new Vector3(0f, -9.81f, 0f);
        }

        static List<Entry> LiveColliders()
        {
            var list = new List<Entry>();
            foreach (var c in EngineHost.components)
                if (c is Collider col && col.Live)
                {
                    var e = new Entry { col = col, rb = col.attachedRigidbody };
                    e.Update();
                    list.Add(e);
                }
            return list;
        }

        internal static void Simulate(float dt)
        {
            // 1. Integrate bodies.
            var bodies = EngineHost.components.OfType<Rigidbody>().Where(b => !b.destroyed && b.gameObject.activeInHierarchy).ToList();
            foreach (var rb in bodies)
            {
                if (!rb.isKinematic)
                {
                    Vector3 v = rb.velocity + rb.accel * dt + rb.deltaV;
                    if (rb.useGravity) v += gravity * dt;
                    rb.velocity = v;
                    rb.transform.position += v * dt;
                }
                rb.accel = rb.deltaV = Vector3.zero;
            }

            // 2. Push dynamic bodies out of static (or kinematic) solid colliders.
            var all = LiveColliders();
            var solidStatic = all.Where(e => !e.col.isTrigger && (e.rb == null || e.rb.isKinematic)).ToList();
            // Only dynamic-against-static pushes happen, so two non-kinematic bodies can pass
            // through each other here while still getting collision messages, unlike Unity, which
            // separates them.
            foreach (var rb in bodies)
            {
                if (rb.isKinematic) continue;
                var own = all.Where(e => e.rb == rb && !e.col.isTrigger).ToList();
                if (own.Count == 0) continue;
                for (int iter = 0; iter < 4; iter++)
                {
                    bool moved = false;
                    foreach (var e in own)
                    {
                        e.Update();
                        foreach (var o in solidStatic)
                        {
                            if (o.rb == rb || !e.Near(o, 0f)) continue;
                            float depth = Shape.Penetration(e.shape, o.shape, out Vector3 n, out _);
                            if (depth <= 1e-5f) continue;
                            rb.transform.position += n * depth;
                            float vn = Vector3.Dot(rb.velocity, n);
                            // Only the velocity into the surface is removed and the sliding part
                            // is kept whole, so there is no friction or bounce, unlike Unity,
                            // whose default material applies friction.
                            if (vn < 0f) rb.velocity -= n * vn;
                            e.Update(); moved = true;
                        }
                    }
                    if (!moved) break;
                }
            }

            // 3. Overlaps -> trigger / collision messages.
            foreach (var e in all) if (e.rb != null) e.Update();
            var now = new List<(Collider, Collider, bool)>();
            var info = new Dictionary<(Collider, Collider), (Vector3 n, Vector3 p, float depth)>();
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i].rb == null) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    if (j == i || (all[j].rb != null && j < i)) continue;
                    Entry A = i < j ? all[i] : all[j], B = i < j ? all[j] : all[i];
                    if (A.rb == B.rb) continue;
                    bool trig = A.col.isTrigger || B.col.isTrigger;
                    if (!trig && (A.rb == null || A.rb.isKinematic) && (B.rb == null || B.rb.isKinematic)) continue;
                    const float margin = 0.01f;   // contact offset: touching shapes count as overlapping
                    if (!A.Near(B, margin)) continue;
                    float depth = Shape.Penetration(A.shape, B.shape, out Vector3 n, out Vector3 p);
                    if (depth < -margin) continue;
                    now.Add((A.col, B.col, trig));
                    info[(A.col, B.col)] = (n, p, depth);
                }
            }
            now.Sort((x, y) => Order(x.Item1, x.Item2).CompareTo(Order(y.Item1, y.Item2)));

            var prevSet = new HashSet<(Collider, Collider)>(contacts.Select(c => (c.a, c.b)));
            var nowSet = new HashSet<(Collider, Collider)>(now.Select(c => (c.Item1, c.Item2)));
            var old = contacts;
            contacts = now;
            foreach (var (a, b, trig) in old)
                if (!nowSet.Contains((a, b)) && a.Live && b.Live) Dispatch(a, b, trig, 2, default);
            foreach (var (a, b, trig) in now)
                if (a.Live && b.Live) Dispatch(a, b, trig, prevSet.Contains((a, b)) ? 1 : 0, info[(a, b)]);
        }

        static long Order(Collider a, Collider b) => ((long)a.GetInstanceID() << 32) + b.GetInstanceID();

        static void Dispatch(Collider a, Collider b, bool trig, int phase, (Vector3 n, Vector3 p, float depth) ci)
        {
            if (trig)
            {
                Send(a, phase, b, true);
                Send(b, phase, a, true);
                return;
            }
            Send(a, phase, MakeCollision(a, b, ci.p, ci.depth), false);
            Send(b, phase, MakeCollision(b, a, ci.p, ci.depth), false);
        }

        /// <summary>
        /// Each Collision carries a single contact point, the same one for both sides of the pair,
        /// where Unity can report several contacts per pair.
        /// </summary>
        static Collision MakeCollision(Collider self, Collider other, Vector3 p, float depth)
        {
            return new Collision
            {
                collider = other,
                contacts = new[] { new ContactPoint { point = p, thisCollider = self } }
            };
        }

        static void Send(Collider self, int phase, object arg, bool trig)
        {
            var go = self.gameObject;
            var rb = self.attachedRigidbody;
            SendTo(go, phase, arg, trig);
            if (rb != null && rb.gameObject != go) SendTo(rb.gameObject, phase, arg, trig);
        }

        static void SendTo(GameObject go, int phase, object arg, bool trig)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (var c in go.comps.ToArray())
            {
                if (c.destroyed) continue;
                var m = c.Msgs;
                var mi = trig ? (phase == 0 ? m.TriggerEnter : phase == 1 ? m.TriggerStay : m.TriggerExit)
                              : (phase == 0 ? m.CollisionEnter : phase == 1 ? m.CollisionStay : m.CollisionExit);
                if (mi != null) Messages.Call(mi, c, arg);
            }
        }

        // ---- queries ----
        static bool Accept(Collider c, int mask, QueryTriggerInteraction q) =>
            (mask & (1 << c.gameObject.layer)) != 0 &&
            (!c.isTrigger || q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal);

        static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int mask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits;
            Vector3 dir = direction.normalized;
            foreach (var c in EngineHost.components)
            {
                if (!(c is Collider col) || !col.Live || !Accept(col, mask, q)) continue;
                if (col.GetShape().Ray(origin, dir, radius, out float t, out _, out Vector3 p) && t <= maxDistance)
                    hits.Add(new RaycastHit { collider = col, distance = t, point = p });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            SphereCast(origin, 0f, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        /// <summary>
        /// Hits come back nearest first because Cast sorts them, while Unity's RaycastAll does not
        /// promise any order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Cast(origin, 0f, direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var h = Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = h.Count > 0 ? h[0] : default;
            return h.Count > 0;
        }
    }
}
