// Stand-in for Unity's 2D physics: box colliders, trigger and collision contacts (found by
// Engine.Step after FixedUpdate) and Physics2D.OverlapPointAll. No forces: the scripts move
// everything themselves.
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal abstract (Vector2 min, Vector2 max) Bounds();

        internal bool Contains(Vector2 p)
        {
            var (min, max) = Bounds();
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            var (a0, a1) = Bounds();
            var (b0, b1) = other.Bounds();
            return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override (Vector2 min, Vector2 max) Bounds()
        {
            Vector2 center = transform.TransformPoint(offset);
            Vector3 scale = transform.lossyScale;
            // The box stays axis-aligned whatever the transform's rotation, unlike Unity, where a
            // BoxCollider2D turns with its transform.
            var half = new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
            return (center - half, center + half);
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { transform = other.transform; }

        public Transform transform { get; }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point) => Engine.Colliders().Where(c => c.Contains(point)).ToArray();
    }
}
