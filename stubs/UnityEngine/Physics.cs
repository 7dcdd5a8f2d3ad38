// A stand-in for the Unity engine, not the engine: plain 2D physics of axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        internal Vector2 _force;

        /// <summary>
        /// Force divided by mass, times the frame's length, is added at the next step.
        /// </summary>
        public void AddForce(Vector2 force) => _force += force;
    }

    public abstract class Collider2D : Component
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }
    }

    /// <summary>
    /// A box that does not rotate with its object.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        public override Bounds bounds => new Bounds { center = transform.position + (Vector3)offset, size = size };
    }

    public class Collision2D
    {
        /// <summary>
        /// The other collider.
        /// </summary>
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Bounds
    {
        public Vector3 center, size;

        internal Vector3 min => center - size * 0.5f;
        internal Vector3 max => center + size * 0.5f;
    }

    public static class Physics2D
    {
        /// <summary>
        /// How far boxes may sink into each other before they count as overlapping.
        /// </summary>
        private const float Skin = 1e-4f;
        private static readonly Vector2 _gravity = new Vector2(0f, -9.81f);

        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => BoxCast(origin, Vector2.zero, 0f, direction, distance, layerMask);

        /// <summary>
        /// The nearest collider on a layer of the mask that the box meets moving along the
        /// direction within the distance; a box that starts inside one hits it. Angle 0 only.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;

            foreach (var collider in Object.FindObjectsOfType<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                // The box's centre moves as a ray against the collider grown by half the box.
                Vector3 low = collider.bounds.min - (Vector3)(size * 0.5f), high = collider.bounds.max + (Vector3)(size * 0.5f);
                float enter = 0f, exit = distance;
                Slab(origin.x, direction.x, low.x, high.x, ref enter, ref exit);
                Slab(origin.y, direction.y, low.y, high.y, ref enter, ref exit);

                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = collider;
                }
            }

            return hit;
        }

        private static void Slab(float origin, float direction, float low, float high, ref float enter, ref float exit)
        {
            if (direction == 0f)
            {
                if (origin < low || origin > high)
                {
                    exit = -1f;
                }

                return;
            }

            float a = (low - origin) / direction, b = (high - origin) / direction;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
        }

        /// <summary>
        /// Moves the bodies, axis by axis, stopped by solid colliders of objects without a body,
        /// then tells the scripts of both objects of the contacts that start or end.
        /// </summary>
        internal static void Step()
        {
            var colliders = Object.FindObjectsOfType<Collider2D>();
            var solids = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() is null).ToList();

            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity += (body._force * (1f / body.mass) + _gravity * body.gravityScale) * Time.deltaTime;
                body._force = Vector2.zero;
                var box = body.GetComponent<Collider2D>();
                Move(body, box, solids, new Vector3(1f, 0f, 0f));
                Move(body, box, solids, new Vector3(0f, 1f, 0f));
            }

            var now = new HashSet<(Collider2D, Collider2D)>();

            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    bool trigger = a.isTrigger || b.isTrigger;

                    if ((a.GetComponent<Rigidbody2D>() is not null || b.GetComponent<Rigidbody2D>() is not null) && Overlap(a.bounds, b.bounds, trigger ? -Skin : Skin))
                    {
                        now.Add((a, b));
                    }
                }
            }

            var started = now.Except(contacts).ToList();
            var ended = contacts.Except(now).ToList();
            contacts = now;
            started.ForEach(pair => Tell(pair.Item1, pair.Item2, true));
            ended.ForEach(pair => Tell(pair.Item1, pair.Item2, false));
        }

        private static void Move(Rigidbody2D body, Collider2D box, List<Collider2D> solids, Vector3 axis)
        {
            float Along(Vector3 v) => v.x * axis.x + v.y * axis.y;
            float step = Along(body.velocity) * Time.deltaTime;
            body.transform.position += axis * step;

            foreach (var solid in box is null || box.isTrigger ? new List<Collider2D>() : solids)
            {
                Bounds a = box.bounds, s = solid.bounds;

                if (Overlap(a, s, -Skin))
                {
                    body.transform.position += axis * Along(step > 0f ? s.min - a.max : s.max - a.min);
                    body.velocity += (Vector2)(axis * -Along(body.velocity));
                }
            }
        }

        private static bool Overlap(Bounds a, Bounds b, float margin) => a.min.x < b.max.x + margin && b.min.x < a.max.x + margin && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;

        private static void Tell(Collider2D a, Collider2D b, bool enter)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                foreach (var script in self.gameObject._components.OfType<MonoBehaviour>())
                {
                    if (a.isTrigger || b.isTrigger)
                    {
                        script.Send(enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", other);
                    }
                    else if (enter)
                    {
                        script.Send("OnCollisionEnter2D", new Collision2D { collider = other });
                    }
                }
            }
        }
    }
}
