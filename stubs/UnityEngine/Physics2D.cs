// Stand-in for the Unity engine: plain 2D physics. Bodies move by their velocity; circle and
// polygon colliders are tested for overlap and report enter and exit messages. No collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
    }

    public class Collider2D : Behaviour
    {
        static int nextId;
        internal readonly int id = ++nextId;
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal virtual Vector2[] WorldPoints() { return new Vector2[0]; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// The circle is centred exactly on the transform position. Unity shifts the centre by the
        /// collider's offset, and this stub has no offset.
        /// </summary>
        internal Vector2 Center() { return transform.position; }
        internal float WorldRadius()
        {
            var s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        internal override Vector2[] WorldPoints()
        {
            var m = transform.localToWorldMatrix;
            return points.Select(p => (Vector2)m.MultiplyPoint3x4(p)).ToArray();
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        // The layer collision matrix: pairs of layers whose colliders never meet.
        static HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        internal static void Reset() { contacts.Clear(); ignored.Clear(); }

        /// <summary>
        /// This stub has no third argument, so a layer pair once ignored stays ignored until Reset
        /// clears the set. Unity's IgnoreLayerCollision takes an ignore flag, true by default, and
        /// passing false makes the layers collide again.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        sealed class Shape
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Vector2 center;
            public float radius;
            public Vector2[] points;
            public float minX, maxX, minY, maxY;
        }

        internal static void Step(float dt)
        {
            var live = Engine.Live().ToList();
            foreach (var body in live.SelectMany(g => g.GetComponents<Rigidbody2D>()))
            {
                // Bodies move only by their own velocity here, with no gravity and no drag. In
                // Unity, a dynamic Rigidbody2D is also pulled by gravity scaled by its
                // gravityScale.
                body.transform.position += (Vector3)(body.velocity * dt);
                if (body.angularVelocity != 0)
                    body.transform.rotation = Quaternion.Euler(0, 0, body.angularVelocity * dt) * body.transform.rotation;
            }

            var shapes = live.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).Select(MakeShape)
                .OrderBy(s => s.minX).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                var a = shapes[i];
                for (int j = i + 1; j < shapes.Count && shapes[j].minX <= a.maxX; j++)
                {
                    var b = shapes[j];
                    if (b.minY > a.maxY || a.minY > b.maxY) continue;
                    if (a.body == b.body) continue;
                    if (ignored.Contains((a.collider.gameObject.layer, b.collider.gameObject.layer))) continue;
                    if (Overlap(a, b)) now.Add(a.collider.id < b.collider.id ? (a.collider, b.collider) : (b.collider, a.collider));
                }
            }
            var entered = now.Where(p => !contacts.Contains(p)).ToList();
            var exited = contacts.Where(p => !now.Contains(p) && p.Item1.isTrigger | p.Item2.isTrigger
                && p.Item1 && p.Item2 && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy).ToList();
            contacts = now;
            foreach (var (a, b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Notify(a, "OnTriggerEnter2D", b);
                    Notify(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Notify(a, "OnCollisionEnter2D", MakeCollision(b));
                    Notify(b, "OnCollisionEnter2D", MakeCollision(a));
                }
            }
            // Only trigger exits are reported. OnCollisionExit2D is never sent, and neither Stay
            // message is sent, whereas Unity sends OnCollisionExit2D when solid contacts separate
            // and sends OnTriggerStay2D or OnCollisionStay2D on every step while a pair still
            // touches.
            foreach (var (a, b) in exited)
            {
                Notify(a, "OnTriggerExit2D", b);
                Notify(b, "OnTriggerExit2D", a);
            }
        }

        static Collision2D MakeCollision(Collider2D other)
        {
            var body = other.attachedRigidbody;
            return new Collision2D { gameObject = body != null ? body.gameObject : other.gameObject };
        }

        static void Notify(Collider2D self, string message, object arg)
        {
            if (!self) return;
            var own = self.gameObject;
            Engine.Send(own, message, arg);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != own) Engine.Send(body.gameObject, message, arg);
        }

        static Shape MakeShape(Collider2D c)
        {
            var s = new Shape { collider = c, body = c.attachedRigidbody };
            if (c is CircleCollider2D circle)
            {
                s.center = circle.Center();
                s.radius = circle.WorldRadius();
                s.minX = s.center.x - s.radius; s.maxX = s.center.x + s.radius;
                s.minY = s.center.y - s.radius; s.maxY = s.center.y + s.radius;
            }
            else
            {
                s.points = c.WorldPoints();
                s.minX = s.minY = float.MaxValue; s.maxX = s.maxY = float.MinValue;
                foreach (var p in s.points)
                {
                    s.minX = Mathf.Min(s.minX, p.x); s.maxX = Mathf.Max(s.maxX, p.x);
                    s.minY = Mathf.Min(s.minY, p.y); s.maxY = Mathf.Max(s.maxY, p.y);
                }
            }
            return s;
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.points == null && b.points == null) return (a.center - b.center).magnitude < a.radius + b.radius;
            if (a.points == null) return CirclePolygon(a, b.points);
            if (b.points == null) return CirclePolygon(b, a.points);
            if (a.points.Length == 0 || b.points.Length == 0) return false;
            if (Inside(a.points[0], b.points) || Inside(b.points[0], a.points)) return true;
            for (int i = 0; i < a.points.Length; i++)
                for (int j = 0; j < b.points.Length; j++)
                    if (Cross(a.points[i], a.points[(i + 1) % a.points.Length], b.points[j], b.points[(j + 1) % b.points.Length])) return true;
            return false;
        }

        static bool CirclePolygon(Shape circle, Vector2[] poly)
        {
            if (poly.Length == 0) return false;
            if (Inside(circle.center, poly)) return true;
            for (int i = 0; i < poly.Length; i++)
                if (SegmentDistance(circle.center, poly[i], poly[(i + 1) % poly.Length]) < circle.radius) return true;
            return false;
        }

        static bool Inside(Vector2 p, Vector2[] poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y)
                    && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }

        static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            var ab = b - a;
            float len = Vector2.Dot(ab, ab);
            float t = len == 0 ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, ab) / len);
            return (p - (a + ab * t)).magnitude;
        }

        static float Side(Vector2 a, Vector2 b, Vector2 c) { return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x); }
        static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            return Side(a, b, c) * Side(a, b, d) < 0 && Side(c, d, a) * Side(c, d, b) < 0;
        }
    }
}
