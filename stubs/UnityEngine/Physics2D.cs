// Stand-in for the Unity engine: 2D colliders and rigidbodies. Bodies move by their velocity each
// fixed step (no gravity, no collision response); overlapping pairs get trigger or collision
// messages, and OverlapCircleAll finds colliders in a circle. Shapes are axis-aligned in world x/y.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// Step ignores this flag, so kinematic bodies still pair with everything. Two kinematic
        /// bodies, or a kinematic body and a static collider, get OnCollisionEnter2D here, which
        /// Unity by default does not send.
        /// </summary>
        public bool isKinematic;
        public bool fixedAngle;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center
        {
            get
            {
                Vector3 scale = transform.localScale;
                return (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
            }
        }

        // Half extents of the box around the shape.
        internal virtual Vector2 Extents
        {
            get { return Vector2.zero; }
        }

        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal bool Live
        {
            get { return !destroyed && enabled && owner.activeInHierarchy && !owner.isAsset; }
        }

        internal bool Overlaps(Collider2D other)
        {
            if (other is CircleCollider2D circle)
            {
                return OverlapsCircle(circle.Center, circle.Radius);
            }
            if (this is CircleCollider2D)
            {
                return other.Overlaps(this);
            }
            Vector2 d = Center - other.Center;
            return Math.Abs(d.x) <= Extents.x + other.Extents.x && Math.Abs(d.y) <= Extents.y + other.Extents.y;
        }

        internal bool OverlapsCircle(Vector2 point, float radius)
        {
            Vector2 c = Center;
            Vector2 e = Extents;
            if (this is CircleCollider2D self)
            {
                return (c - point).magnitude <= self.Radius + radius;
            }
            float dx = Math.Max(Math.Abs(point.x - c.x) - e.x, 0);
            float dy = Math.Max(Math.Abs(point.y - c.y) - e.y, 0);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Extents
        {
            get
            {
                // Scale is the object's own localScale, not its world scale. A collider under a
                // scaled parent therefore gets other extents here than in Unity, which uses the
                // lossy scale. The same holds for Center and for the circle's Radius.
                Vector3 scale = transform.localScale;
                return new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
            }
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float Radius
        {
            get
            {
                Vector3 scale = transform.localScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }

        internal override Vector2 Extents
        {
            get { return new Vector2(Radius, Radius); }
        }
    }

    public sealed class Collision2D
    {
        readonly Collider2D _collider;

        internal Collision2D(Collider2D collider)
        {
            _collider = collider;
        }

        public GameObject gameObject
        {
            get { return _collider.gameObject; }
        }
    }

    public static class Physics2D
    {
        static HashSet<Tuple<Collider2D, Collider2D>> _touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in Colliders())
            {
                if (c.OverlapsCircle(point, radius))
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        internal static void Reset()
        {
            _touching.Clear();
        }

        static List<Collider2D> Colliders()
        {
            return new List<Collider2D>(Object.FindObjectsOfType<Collider2D>()).FindAll(c => c.Live);
        }

        // Moves every body by its velocity, then sends enter and exit messages for the pairs whose
        // overlap began or ended.
        internal static void Step()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.transform.position = body.transform.position + (Vector3)(body.velocity * Time.deltaTime);
            }

            List<Collider2D> colliders = Colliders();
            List<Rigidbody2D> bodies = colliders.ConvertAll(c => c.Body);
            HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
            List<Tuple<Collider2D, Collider2D>> entered = new List<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    if ((bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j] || !a.Overlaps(b))
                    {
                        continue;
                    }
                    Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
                    now.Add(pair);
                    if (!_touching.Contains(pair))
                    {
                        entered.Add(pair);
                    }
                }
            }
            HashSet<Tuple<Collider2D, Collider2D>> before = _touching;
            _touching = now;

            foreach (Tuple<Collider2D, Collider2D> pair in entered)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                Deliver(pair.Item1, pair.Item2, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger);
                Deliver(pair.Item2, pair.Item1, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger);
            }
            // Only trigger pairs get an exit message, and no Stay message is ever sent. Unity also
            // sends OnCollisionExit2D and the Stay messages on each step.
            foreach (Tuple<Collider2D, Collider2D> pair in before)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                if (trigger && !now.Contains(pair) && !pair.Item1.owner.destroyed && !pair.Item2.owner.destroyed)
                {
                    Deliver(pair.Item1, pair.Item2, "OnTriggerExit2D", true);
                    Deliver(pair.Item2, pair.Item1, "OnTriggerExit2D", true);
                }
            }
        }

        // The message goes to the collider's object and, if different, its rigidbody's object.
        static void Deliver(Collider2D self, Collider2D other, string message, bool trigger)
        {
            object argument = trigger ? (object)other : new Collision2D(other);
            Rigidbody2D body = self.Body;
            Engine.SendToObject(self.gameObject, message, argument);
            if (body != null && body.gameObject != self.gameObject)
            {
                Engine.SendToObject(body.gameObject, message, argument);
            }
        }
    }
}
