// Stand-in for Unity's engine (UnityEngine): 2D bodies and boxes, contacts between axis-aligned boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        internal Collision2D() { }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        internal Collision() { }
    }

    internal static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            var colliders = new List<Collider2D>();
            foreach (Component c in EngineHost.components)
            {
                if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
                // Bodies move only by their velocity here: no gravity, and overlapping colliders
                // are never pushed apart, unlike Unity.
                if (c is Rigidbody2D rb) c.transform.position += (Vector3)(rb.velocity * dt);
                else if (c is Collider2D col && col.enabled) colliders.Add(col);
            }
            Rigidbody2D[] bodies = colliders.ConvertAll(Body).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var fresh = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (ReferenceEquals(a.gameObject, b.gameObject) || ReferenceEquals(bodies[i], bodies[j]) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b))) fresh.Add((a, b));
                }
            contacts = now;
            // Only enter messages are sent; Unity also sends the Stay and Exit messages for
            // triggers and collisions.
            foreach ((Collider2D a, Collider2D b) in fresh)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Deliver(a, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D { gameObject = b.gameObject });
                Deliver(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? a : new Collision2D { gameObject = a.gameObject });
            }
        }

        internal static void Clear() { contacts.Clear(); }

        // The body a collider belongs to: on its own object or the nearest parent.
        private static Rigidbody2D Body(Collider2D c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                if (rb != null) return rb;
            }
            return null;
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 pa = (Vector2)a.transform.position + a.offset, pb = (Vector2)b.transform.position + b.offset;
            // Colliders other than boxes count as a point, and box overlap ignores rotation and
            // scale, which Unity's colliders follow.
            Vector2 sa = a is BoxCollider2D ba ? ba.size : Vector2.zero, sb = b is BoxCollider2D bb ? bb.size : Vector2.zero;
            return Math.Abs(pa.x - pb.x) * 2 < sa.x + sb.x && Math.Abs(pa.y - pb.y) * 2 < sa.y + sb.y;
        }

        private static void Deliver(Collider2D to, string message, object arg)
        {
            if (to.destroyed || EngineHost.Dying(to) || !to.gameObject.activeInHierarchy) return;
            foreach (Component c in to.gameObject.components.ToArray())
                if (!c.destroyed) EngineHost.Send(c, message, arg);
        }
    }
}
