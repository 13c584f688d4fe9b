// Stand-in for Unity's 2D physics (BoxCollider2D, Collision2D, Physics2D.RaycastAll, LayerMask): boxes
// without rotation; the frame loop in Engine.cs reports their contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        internal Vector3 Center => transform.position + new Vector3(offset.x * transform.localScale.x, offset.y * transform.localScale.y, 0);
        internal Vector3 Half => new Vector3(size.x * transform.localScale.x / 2, size.y * transform.localScale.y / 2, 0);

        internal bool Overlaps(BoxCollider2D other) =>
            Math.Abs(Center.x - other.Center.x) < Half.x + other.Half.x && Math.Abs(Center.y - other.Center.y) < Half.y + other.Half.y;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        /// <summary>
        /// Internal here, so scripts cannot read the distance, which Unity's RaycastHit2D makes
        /// public along with point and normal.
        /// </summary>
        internal float distance;
    }

    public static class Physics2D
    {
        internal static IEnumerable<BoxCollider2D> Boxes() =>
            GameObject.world.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(b => b.enabled);

        /// <summary>Every box on the mask's layers that the ray meets within distance, nearest first; a box around the origin is hit at 0.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            float length = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float[] from = { origin.x, origin.y }, way = { direction.x / length, direction.y / length };
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (BoxCollider2D box in Boxes().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
            {
                float[] low = { box.Center.x - box.Half.x, box.Center.y - box.Half.y }, high = { box.Center.x + box.Half.x, box.Center.y + box.Half.y };
                float near = 0, far = distance;
                for (int axis = 0; axis < 2; axis++)
                {
                    if (way[axis] == 0)
                    {
                        far = from[axis] < low[axis] || from[axis] > high[axis] ? -1 : far;
                        continue;
                    }
                    float t1 = (low[axis] - from[axis]) / way[axis], t2 = (high[axis] - from[axis]) / way[axis];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    hits.Add(new RaycastHit2D { collider = box, distance = near });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public static class LayerMask
    {
        /// <summary>
        /// The layer names are fixed here, and any other name gives -1, while in Unity the
        /// project's own layer list decides.
        /// </summary>
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Enemy" };
        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
    }
}
