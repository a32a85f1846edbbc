// Stand-in for Unity's 2D physics: plain bodies, circle and box colliders, trigger and collision messages (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public sealed class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public bool isKinematic;
        internal Vector2 vel, force;
        internal float angVel, torque;

        public Vector2 velocity { get { return vel; } set { vel = value; } }

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) vel += f / mass; else force += f;
        }
        // Plain model: the body's inertia is taken as its mass.
        public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) angVel += t / mass * Mathf.Rad2Deg; else torque += t;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
        internal Vector2 Center => transform.position;
        internal Vector2 Scale { get { var s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float Radius { get { var s = Scale; return radius * Math.Max(s.x, s.y); } }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// The box stays aligned to the world axes and ignores the transform's rotation, unlike
        /// Unity's BoxCollider2D, which turns with its object.
        /// </summary>
        internal Vector2 Half => Vector2.Scale(size, Scale) / 2;
    }

    /// <summary>
    /// This carries no contact points, other collider or relative velocity, unlike Unity's
    /// Collision2D.
    /// </summary>
    public class Collision2D { }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float ContactOffset = 0.01f;
        // Touching pairs from the last step, and whether each was a trigger contact.
        internal static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Step(float dt)
        {
            var bodies = new List<Rigidbody2D>();
            var colliders = new List<Collider2D>();
            foreach (var g in Engine.objects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.comps)
                {
                    if (c is Rigidbody2D rb) bodies.Add(rb);
                    else if (c is Collider2D col && col.enabledFlag) colliders.Add(col);
                }
            }
            foreach (var rb in bodies)
            {
                if (!rb.isKinematic)
                {
                    rb.vel += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                    rb.angVel += rb.torque / rb.mass * Mathf.Rad2Deg * dt;
                    rb.vel *= 1f / (1f + dt * rb.drag);
                }
                rb.force = Vector2.zero; rb.torque = 0;
                var t = rb.transform;
                t.position += (Vector3)(rb.vel * dt);
                if (rb.angVel != 0) t.rotation = Quaternion.AngleAxis(rb.angVel * dt, Vector3.forward) * t.rotation;
            }

            var touching = new Dictionary<(Collider2D, Collider2D), bool>();
            var bodyOf = new Dictionary<Collider2D, Rigidbody2D>();
            foreach (var c in colliders) bodyOf[c] = c.attachedRigidbody;
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = bodyOf[a], rb = bodyOf[b];
                    if ((ra == null && rb == null) || ReferenceEquals(ra, rb)) continue;
                    if (!Overlap(a, b, ContactOffset, out Vector2 normal, out float depth)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Two bodies that touch are never separated here. Only a dynamic body meeting
                    // a collider that has no body is pushed out, and then only its velocity into
                    // the surface is removed, with no bounce or friction. Unity resolves contacts
                    // between bodies too.
                    if (!trigger && depth > 0)
                    {
                        if (rb == null && ra != null && !ra.isKinematic) PushOut(ra, normal, depth);
                        else if (ra == null && rb != null && !rb.isKinematic) PushOut(rb, -normal, depth);
                    }
                    var key = contacts.ContainsKey((b, a)) ? (b, a) : (a, b);
                    touching[key] = trigger;
                }

            foreach (var p in touching)
            {
                if (contacts.ContainsKey(p.Key)) continue;
                var (a, b) = p.Key;
                if (p.Value) { Tell(a, "OnTriggerEnter2D", b); Tell(b, "OnTriggerEnter2D", a); }
                else
                {
                    Tell(a, "OnCollisionEnter2D", new Collision2D());
                    Tell(b, "OnCollisionEnter2D", new Collision2D());
                }
            }
            foreach (var p in contacts)
            {
                // Only trigger pairs get an exit message. No OnCollisionExit2D and no Stay
                // messages are ever sent, whereas Unity sends both kinds.
                if (touching.ContainsKey(p.Key) || !p.Value) continue;
                var (a, b) = p.Key;
                Tell(a, "OnTriggerExit2D", b); Tell(b, "OnTriggerExit2D", a);
            }
            contacts.Clear();
            foreach (var p in touching) contacts[p.Key] = p.Value;
        }

        // Messages go to the collider's object and, when the body sits on another object, to that one too.
        static void Tell(Collider2D self, string message, object arg)
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var g in targets)
                foreach (var c in g.comps.ToArray())
                    if (c is MonoBehaviour m && m.awoken && !m.destroyed) Engine.Send(m, message, arg);
        }

        static void PushOut(Rigidbody2D body, Vector2 normal, float depth)
        {
            body.transform.position += (Vector3)(normal * depth);
            float into = Vector2.Dot(body.vel, normal);
            if (into < 0) body.vel -= normal * into;
        }

        // Overlap test within slop; normal points from b to a, depth is the true penetration.
        static bool Overlap(Collider2D a, Collider2D b, float slop, out Vector2 normal, out float depth)
        {
            normal = Vector2.up; depth = 0;
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                Vector2 d = ca.Center - cb.Center;
                float dist = d.magnitude, r = ca.Radius + cb.Radius;
                if (dist > r + slop) return false;
                normal = dist > 1e-6f ? d / dist : Vector2.up;
                depth = r - dist;
                return true;
            }
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
            {
                Vector2 d = ba.Center - bb.Center, h = ba.Half + bb.Half;
                float ox = h.x - Math.Abs(d.x), oy = h.y - Math.Abs(d.y);
                if (ox < -slop || oy < -slop) return false;
                if (ox < oy) { normal = new Vector2(d.x < 0 ? -1 : 1, 0); depth = ox; }
                else { normal = new Vector2(0, d.y < 0 ? -1 : 1); depth = oy; }
                return true;
            }
            if (a is BoxCollider2D && b is CircleCollider2D)
            {
                bool hit = Overlap(b, a, slop, out normal, out depth);
                normal = -normal;
                return hit;
            }
            if (a is CircleCollider2D c && b is BoxCollider2D box)
            {
                Vector2 center = c.Center, bc = box.Center, h = box.Half, rel = center - bc;
                float r = c.Radius;
                if (Math.Abs(rel.x) <= h.x && Math.Abs(rel.y) <= h.y)
                {
                    float ox = h.x - Math.Abs(rel.x), oy = h.y - Math.Abs(rel.y);
                    if (ox < oy) { normal = new Vector2(rel.x < 0 ? -1 : 1, 0); depth = ox + r; }
                    else { normal = new Vector2(0, rel.y < 0 ? -1 : 1); depth = oy + r; }
                    return true;
                }
                Vector2 closest = new Vector2(Mathf.Clamp(rel.x, -h.x, h.x), Mathf.Clamp(rel.y, -h.y, h.y));
                Vector2 d = rel - closest;
                float dist = d.magnitude;
                if (dist > r + slop) return false;
                normal = dist > 1e-6f ? d / dist : Vector2.up;
                depth = r - dist;
                return true;
            }
            return false;
        }
    }
}
