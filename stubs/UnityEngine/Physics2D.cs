// Stand-in for Unity's 2D physics, minimal: bodies fall and move by their velocity and rest against solid boxes, circle overlaps by layer, and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 p = transform.position;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }

        /// <summary>Half the width and height of the collider's box (a circle's bounding box).</summary>
        internal virtual Vector2 HalfSize => new Vector2(0, 0);

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal override Vector2 HalfSize => new Vector2(Radius, Radius);
    }

    public static class Physics2D
    {
        /// <summary>
        /// A fixed downward value here; Unity's Physics2D.gravity is a settable Vector2.
        /// </summary>
        public const float gravity = -9.81f;
        const float Skin = 1e-4f;

        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Component c in Engine.components)
                if (c is Collider2D col && col.Live && (layerMask & (1 << col.gameObject.layer)) != 0 && CircleOverlaps(point, radius, col))
                    return col;
            return null;
        }

        static bool CircleOverlaps(Vector2 p, float r, Collider2D col)
        {
            Vector2 c = col.Center;
            if (col is CircleCollider2D circle)
            {
                float dx = p.x - c.x, dy = p.y - c.y;
                return dx * dx + dy * dy < (r + circle.Radius) * (r + circle.Radius);
            }
            Vector2 h = col.HalfSize;
            float nx = Math.Clamp(p.x, c.x - h.x, c.x + h.x) - p.x;
            float ny = Math.Clamp(p.y, c.y - h.y, c.y + h.y) - p.y;
            return nx * nx + ny * ny < r * r;
        }

        static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca) return CircleOverlaps(ca.Center, ca.Radius, b);
            if (b is CircleCollider2D cb) return CircleOverlaps(cb.Center, cb.Radius, a);
            Vector2 pa = a.Center, pb = b.Center, ha = a.HalfSize, hb = b.HalfSize;
            return Math.Abs(pa.x - pb.x) < ha.x + hb.x - Skin && Math.Abs(pa.y - pb.y) < ha.y + hb.y - Skin;
        }

        internal static void Reset() => contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            var colliders = new List<Collider2D>();
            var bodies = new List<Rigidbody2D>();
            foreach (Component c in Engine.components.ToArray())
            {
                if (c is Collider2D col && col.Live) colliders.Add(col);
                if (c is Rigidbody2D rb && !rb.destroyed && rb.gameObject.activeInHierarchy) bodies.Add(rb);
            }

            foreach (Rigidbody2D rb in bodies)
            {
                rb.velocity.y += gravity * rb.gravityScale * dt;
                Collider2D own = Array.Find(rb.GetComponents<Collider2D>(), c => c.Live && !c.isTrigger);
                Move(rb, own, colliders, rb.velocity.x * dt, true);
                Move(rb, own, colliders, rb.velocity.y * dt, false);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D rb in bodies)
                foreach (Collider2D mine in rb.GetComponents<Collider2D>())
                    foreach (Collider2D other in colliders)
                        if (mine.Live && other.Live && other.gameObject != rb.gameObject && (mine.isTrigger || other.isTrigger) && Overlaps(mine, other))
                            now.Add((mine, other));
            foreach (var (mine, other) in now)
            {
                if (!contacts.Contains((mine, other)))
                {
                    Engine.SendTrigger(other.gameObject, "OnTriggerEnter2D", mine);
                    Engine.SendTrigger(mine.gameObject, "OnTriggerEnter2D", other);
                }
                if (mine.Live && other.Live)
                {
                    Engine.SendTrigger(other.gameObject, "OnTriggerStay2D", mine);
                    Engine.SendTrigger(mine.gameObject, "OnTriggerStay2D", other);
                }
            }
            // A pair that stops overlapping is dropped without any message; Unity sends
            // OnTriggerExit2D for it.
            contacts = now;
        }

        /// <summary>Moves a body along one axis and stops it against the solid colliders it runs into.</summary>
        static void Move(Rigidbody2D rb, Collider2D own, List<Collider2D> colliders, float delta, bool horizontal)
        {
            Vector3 p = rb.transform.position;
            if (horizontal) p.x += delta; else p.y += delta;
            rb.transform.position = p;
            if (own == null || delta == 0) return;
            foreach (Collider2D solid in colliders)
            {
                if (solid.isTrigger || solid.gameObject == rb.gameObject || !Overlaps(own, solid)) continue;
                Vector2 c = own.Center, h = own.HalfSize, sc = solid.Center, sh = solid.HalfSize;
                p = rb.transform.position;
                if (horizontal)
                {
                    p.x += delta > 0 ? (sc.x - sh.x) - (c.x + h.x) : (sc.x + sh.x) - (c.x - h.x);
                    rb.velocity.x = 0;
                }
                else
                {
                    p.y += delta > 0 ? (sc.y - sh.y) - (c.y + h.y) : (sc.y + sh.y) - (c.y - h.y);
                    rb.velocity.y = 0;
                }
                // A solid contact only stops the body; no OnCollisionEnter2D or OnCollisionStay2D
                // message is sent, unlike Unity.
                rb.transform.position = p;
            }
        }
    }
}
