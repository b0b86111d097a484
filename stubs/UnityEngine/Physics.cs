// A stand-in for the Unity engine, not Unity: 2D colliders taken as boxes, trigger overlaps and raycasts.
using System;

namespace UnityEngine {
    public abstract class Collider2D : Behaviour {
        public bool isTrigger;

        internal abstract Vector2 half_size { get; }

        internal bool overlaps(Collider2D other) {
            Vector2 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) < half_size.x + other.half_size.x && Math.Abs(a.y - b.y) < half_size.y + other.half_size.y;
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 half_size {
            get {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * scale.x) / 2f, Math.Abs(size.y * scale.y) / 2f);
            }
        }
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;

        internal override Vector2 half_size {
            get {
                Vector3 scale = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
                return new Vector2(r, r);
            }
        }
    }

    /// <summary>
    /// Carries only the collider, null on a miss; Unity's hit also has point, normal, distance and
    /// fraction, and converts to bool.
    /// </summary>
    public struct RaycastHit2D {
        public Collider2D collider;
    }

    public static class Physics2D {
        // The nearest enabled collider that the segment meets; one that holds the origin is met at once.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) {
            RaycastHit2D hit = default;
            float nearest = float.MaxValue;
            foreach (Collider2D c in Engine.live<Collider2D>()) {
                if (!c.enabled) continue;
                Vector2 centre = c.transform.position, half = c.half_size;
                float[] from = { origin.x, origin.y }, way = { direction.x, direction.y };
                float[] low = { centre.x - half.x, centre.y - half.y }, high = { centre.x + half.x, centre.y + half.y };
                // Distance counts in lengths of direction as given, while Unity normalises
                // direction first, so a non-unit direction covers a different span here.
                float enter = 0f, leave = distance;
                for (int axis = 0; axis < 2; axis++) {
                    if (way[axis] == 0f) {
                        if (from[axis] < low[axis] || from[axis] > high[axis]) enter = float.MaxValue;
                        continue;
                    }
                    float t1 = (low[axis] - from[axis]) / way[axis], t2 = (high[axis] - from[axis]) / way[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    leave = Math.Min(leave, Math.Max(t1, t2));
                }
                if (enter <= leave && enter < nearest) {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }
    }
}
