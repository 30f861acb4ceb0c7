// Stand-in for Unity's 2D physics, plain: velocities move bodies, and overlaps of the colliders'
// world bounds raise the collision and trigger messages. A body is pushed back out of a solid
// collider of an object without a Rigidbody2D; nothing bounces, and triggers and bodies don't block.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        /// <summary>
        /// Only this field moves a body here. Unlike Unity's Rigidbody2D, there is no gravity, mass
        /// or drag, so a body with zero velocity stays where it is.
        /// </summary>
        public Vector2 velocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>World bounds as min and max corners; false when there is no shape.</summary>
        internal abstract bool GetBounds(out Vector2 min, out Vector2 max);
    }

    /// <summary>One added to an object with a sprite takes the sprite's rectangle as its path.</summary>
    public sealed class PolygonCollider2D : Collider2D
    {
        private List<Vector2[]> paths = new List<Vector2[]>();

        public int pathCount
        {
            get { return paths.Count; }
            set
            {
                while (paths.Count < value)
                    paths.Add(new Vector2[0]);
                paths.RemoveRange(value, paths.Count - value);
            }
        }

        public Vector2[] GetPath(int index) { return (Vector2[])paths[index].Clone(); }
        public void SetPath(int index, Vector2[] points) { paths[index] = (Vector2[])points.Clone(); }

        internal override void OnAttached()
        {
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer == null || spriteRenderer.sprite == null)
                return;
            Sprite sprite = spriteRenderer.sprite;
            float w = sprite.rect.width / sprite.pixelsPerUnit / 2f, h = sprite.rect.height / sprite.pixelsPerUnit / 2f;
            // Unity builds the path from the sprite's physics shape, which by default follows its
            // outline, not this full rectangle.
            paths.Add(new[] { new Vector2(-w, -h), new Vector2(w, -h), new Vector2(w, h), new Vector2(-w, h) });
        }

        internal override bool GetBounds(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale, position = transform.position;
            float angle = transform.eulerAngles.z * Mathf.Deg2Rad, cos = Mathf.Cos(angle), sin = Mathf.Sin(angle);
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector2 p in paths.SelectMany(path => path))
            {
                float x = p.x * scale.x, y = p.y * scale.y;
                Vector2 world = new Vector2(position.x + x * cos - y * sin, position.y + x * sin + y * cos);
                min = new Vector2(Math.Min(min.x, world.x), Math.Min(min.y, world.y));
                max = new Vector2(Math.Max(max.x, world.x), Math.Max(max.y, world.y));
            }
            return min.x <= max.x;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public sealed class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    internal static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Moves every body by its velocity, then sends enter messages for pairs that began to
        /// overlap and trigger exits for pairs that stopped. A pair needs a Rigidbody2D on one side.
        /// Last, a body that still overlaps a non-trigger collider without a Rigidbody2D is moved
        /// out along the axis of least overlap; the pair stays touching, so no second enter comes.
        /// </summary>
        public static void Step(float dt)
        {
            foreach (GameObject go in Engine.gameObjects.ToArray())
            {
                Rigidbody2D body = go.activeInHierarchy ? go.GetComponent<Rigidbody2D>() : null;
                if (body != null)
                    go.transform.position += (Vector3)(body.velocity * dt);
            }

            List<Collider2D> colliders = Engine.gameObjects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D, Vector2)> entered = new List<(Collider2D, Collider2D, Vector2)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null))
                        continue;
                    if (!a.GetBounds(out Vector2 aMin, out Vector2 aMax) || !b.GetBounds(out Vector2 bMin, out Vector2 bMax))
                        continue;
                    Vector2 min = new Vector2(Math.Max(aMin.x, bMin.x), Math.Max(aMin.y, bMin.y));
                    Vector2 max = new Vector2(Math.Min(aMax.x, bMax.x), Math.Min(aMax.y, bMax.y));
                    if (min.x >= max.x || min.y >= max.y)
                        continue;
                    now.Add((a, b));
                    // The single contact point is the centre of the overlap box. Unity reports
                    // points on the shapes' surfaces.
                    if (!touching.Contains((a, b)))
                        entered.Add((a, b, (min + max) / 2f));
                }
            }
            // Only triggers get an exit message. Unity also sends OnCollisionExit2D for solid
            // pairs, and the stay messages of both kinds, which this stub never sends.
            foreach ((Collider2D a, Collider2D b) in touching.Where(pair => !now.Contains(pair)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    if (a.gameObject) Engine.SendToObject(a.gameObject, "OnTriggerExit2D", b);
                    if (b.gameObject) Engine.SendToObject(b.gameObject, "OnTriggerExit2D", a);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
            foreach ((Collider2D a, Collider2D b, Vector2 point) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    ContactPoint2D[] contacts = { new ContactPoint2D { point = point } };
                    Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = contacts });
                    Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = contacts });
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                Collider2D body = b.GetComponent<Rigidbody2D>() == null ? a : a.GetComponent<Rigidbody2D>() == null ? b : null;
                Collider2D solid = body == a ? b : a;
                if (body == null || !solid || a.isTrigger || b.isTrigger || !body.enabled || !solid.enabled
                    || !body.gameObject.activeInHierarchy || !solid.gameObject.activeInHierarchy)
                    continue;
                if (!body.GetBounds(out Vector2 min, out Vector2 max) || !solid.GetBounds(out Vector2 sMin, out Vector2 sMax))
                    continue;
                float left = max.x - sMin.x, right = sMax.x - min.x, down = max.y - sMin.y, up = sMax.y - min.y;
                float x = Math.Min(left, right), y = Math.Min(down, up);
                if (x <= 0f || y <= 0f)
                    continue;
                body.transform.position += x < y ? new Vector3(left < right ? -left : right, 0f, 0f) : new Vector3(0f, down < up ? -down : up, 0f);
            }
        }
    }
}
