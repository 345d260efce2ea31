// Part of the plain stand-in of the Unity engine: 2D colliders and bodies as state, and the Physics2D queries over the active colliders' bounds (no simulation).
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        protected virtual Vector2 Size => Vector2.zero;

        // An axis-aligned box around the transform's position plus offset, scaled with the object (rotation is ignored).
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale, p = transform.position;
                Vector2 size = Size;
                return new Bounds(new Vector3(p.x + offset.x * scale.x, p.y + offset.y * scale.y, p.z),
                    new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0f));
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            if (!isActiveAndEnabled) return false;
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        protected override Vector2 Size => size;
    }

    // 3D collider: only the parameter of the 3D trigger message.
    public class Collider : Component { }

    public class Rigidbody2D : Component
    {
        [field: System.NonSerialized] public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public RigidbodyType2D bodyType { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }

        // An impulse changes the velocity at once, a force over this frame; nothing moves the body afterwards.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += force * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime);
        }

        public void Sleep() { }
        public void WakeUp() { }
    }

    // What the host hands to OnCollisionEnter2D/Stay2D/Exit2D: collider is the other object's collider.
    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static Collider2D[] Active() => Object.FindObjectsOfType<Collider2D>().Where(c => c.isActiveAndEnabled).ToArray();

        public static Collider2D OverlapPoint(Vector2 point) => Active().FirstOrDefault(c => c.OverlapPoint(point));

        // The first collider whose bounds the segment from start to end enters (a start inside a collider hits it at once).
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            RaycastHit2D best = default;
            float bestT = float.MaxValue;
            Vector2 d = end - start;
            foreach (Collider2D c in Active())
            {
                Bounds b = c.bounds;
                float t0 = 0f, t1 = 1f;
                if (!Slab(start.x, d.x, b.min.x, b.max.x, ref t0, ref t1) || !Slab(start.y, d.y, b.min.y, b.max.y, ref t0, ref t1) || t0 >= bestT) continue;
                bestT = t0;
                best = new RaycastHit2D { collider = c, point = start + d * t0, fraction = t0, distance = d.magnitude * t0 };
            }
            return best;
        }

        static bool Slab(float s, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Mathf.Abs(d) < 1e-9f) return s >= min && s <= max;
            float a = (min - s) / d, b = (max - s) / d;
            if (a > b) (a, b) = (b, a);
            t0 = Mathf.Max(t0, a);
            t1 = Mathf.Min(t1, b);
            return t0 <= t1;
        }
    }
}
