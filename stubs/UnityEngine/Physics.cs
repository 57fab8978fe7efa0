// Stand-in for Unity's 2D physics: bodies pushed by forces, colliders taken as their bounds, contact messages and ray casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, drag;
        internal Vector2 force;

        public void AddForce(Vector2 f) => force += f;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public virtual Bounds bounds => transform.Box(Vector2.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds => transform.Box(size);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float d = 2 * radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                return new Bounds(transform.position, new Vector3(d, d, 0));
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float fraction;
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        private static List<T> All<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        private static bool Static(Collider2D c) => !c.isTrigger && c.attachedRigidbody == null;

        // Moves each body; a move into a solid collider with no body is undone, and so is one nearer the centre of such a collider that it
        // already touched (after it grew). Then new overlaps get their messages.
        internal static void Step()
        {
            float dt = Time.deltaTime;
            List<Collider2D> colliders = All<Collider2D>();
            foreach (Rigidbody2D body in All<Rigidbody2D>())
            {
                // No gravity is applied, unlike Unity, where a body falls by default.
                body.velocity = (body.velocity + body.force / body.mass * dt) * (1 / (1 + body.drag * dt));
                body.force = Vector2.zero;
                Collider2D[] own = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToArray();
                Vector3 from = body.transform.position;
                HashSet<Collider2D> before = colliders.Where(s => Static(s) && own.Any(c => c.bounds.Overlaps(s.bounds))).ToHashSet();
                body.transform.position = from + (Vector3)(body.velocity * dt);
                Vector3 to = body.transform.position;
                if (colliders.Any(s => Static(s) && own.Any(c => c.bounds.Overlaps(s.bounds))
                    && (!before.Contains(s) || (s.bounds.center - to).sqrMagnitude < (s.bounds.center - from).sqrMagnitude)))
                {
                    body.transform.position = from;
                    // The body stops where it was, whereas Unity's solver would push the colliders
                    // apart.
                    body.velocity = Vector2.zero;
                }
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == rb || !a.bounds.Overlaps(b.bounds)) continue;
                    now.Add((a, b));
                    // Only enter messages are sent; Unity also sends stay and exit messages.
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            touching = now;
        }

        // The nearest collider on the ray, triggers too; one that holds the origin is hit at fraction 0.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = 100000f, int layerMask = -1)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D hit = new RaycastHit2D();
            float best = float.MaxValue;
            foreach (Collider2D c in All<Collider2D>())
            {
                // Every layer passes by default here, while Unity's default mask leaves out the
                // Ignore Raycast layer.
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                Bounds b = c.bounds;
                float near = 0, far = distance;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far) || near >= best)
                    continue;
                best = near;
                hit = new RaycastHit2D { collider = c, fraction = near / distance };
            }
            return hit;
        }

        private static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-9f) return min <= o && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
        {
            Bounds area = new Bounds((pointA + pointB) / 2, new Vector3(Math.Abs(pointA.x - pointB.x), Math.Abs(pointA.y - pointB.y), 0));
            return All<Collider2D>().Where(c => c.bounds.Overlaps(area)).ToArray();
        }
    }
}
