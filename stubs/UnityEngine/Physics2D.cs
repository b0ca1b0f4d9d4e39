// Plain stand-in for the Unity engine: 2D physics with axis-aligned boxes only, written for this
// project from what its scripts call. Raycasts and trigger messages; no forces or collisions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;

        public int value { get { return mask; } }

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(Engine.LayerNames, layerName);
        }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    /// <summary>A box of size, moved by offset, scaled by the transform; rotation does not tilt it.</summary>
    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = new Vector2(1, 1);
        int cachedStamp = -1;
        Vector2 cachedSize, cachedOffset;
        Bounds cached;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                if (cachedStamp != t.stamp || cachedSize.x != m_Size.x || cachedSize.y != m_Size.y || cachedOffset.x != offset.x || cachedOffset.y != offset.y)
                {
                    Vector3 scale = t.lossyScale;
                    cached = new Bounds(t.TransformPoint(offset), new Vector3(Math.Abs(m_Size.x * scale.x), Math.Abs(m_Size.y * scale.y), 0));
                    cachedStamp = t.stamp;
                    cachedSize = m_Size;
                    cachedOffset = offset;
                }
                return cached;
            }
        }
    }

    /// <summary>A marker: trigger messages need one on at least one of the two objects.</summary>
    public class Rigidbody2D : Component { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static readonly bool[,] ignored = new bool[32, 32];
        static HashSet<long> touching = new HashSet<long>();
        static readonly Dictionary<long, KeyValuePair<Collider2D, Collider2D>> pairs = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        internal static void Reset()
        {
            Array.Clear(ignored, 0, ignored.Length);
            touching.Clear();
            pairs.Clear();
        }

        static bool Usable(Collider2D c)
        {
            return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// The nearest enabled box on a layer in layerMask along the ray; a box that holds the origin
        /// is hit at distance 0.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (Collider2D c in Engine.colliders)
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !Usable(c)) continue;
                Bounds b = c.bounds;
                float tMin = 0, tMax = distance;
                if (Slab(origin.x, d.x, b.min.x, b.max.x, ref tMin, ref tMax) && Slab(origin.y, d.y, b.min.y, b.max.y, ref tMin, ref tMax) && tMin < bestT)
                {
                    bestT = tMin;
                    best = new RaycastHit2D { collider = c, distance = tMin };
                }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-7f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
            tMin = Math.Max(tMin, t1);
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }

        /// <summary>
        /// OnTriggerEnter2D and OnTriggerExit2D to both objects when a pair starts or stops overlapping;
        /// one of the two must be a trigger and one must have a Rigidbody2D.
        /// </summary>
        internal static void SendTriggerMessages()
        {
            List<Collider2D> live = new List<Collider2D>();
            foreach (Collider2D c in Engine.colliders)
            {
                if (Usable(c) && !IgnoresAll(c.gameObject.layer)) live.Add(c);
            }
            bool[] body = new bool[live.Count];
            Bounds[] box = new Bounds[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                body[i] = live[i].GetComponentInParent<Rigidbody2D>() != null;
                box[i] = live[i].bounds;
            }
            HashSet<long> now = new HashSet<long>();
            List<long> entered = new List<long>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if ((!a.isTrigger && !b.isTrigger) || (!body[i] && !body[j]) || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    if (!Overlap(box[i], box[j])) continue;
                    long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                    now.Add(key);
                    if (!touching.Contains(key))
                    {
                        entered.Add(key);
                        pairs[key] = new KeyValuePair<Collider2D, Collider2D>(a, b);
                    }
                }
            }
            HashSet<long> before = touching;
            touching = now;
            // No OnTriggerStay2D is ever sent here, unlike Unity, which sends it each physics step
            // while a pair keeps overlapping; only the enter and exit messages are produced.
            foreach (long key in before)
            {
                if (now.Contains(key)) continue;
                Send(pairs[key].Key, pairs[key].Value, "OnTriggerExit2D");
                pairs.Remove(key);
            }
            foreach (long key in entered)
            {
                Send(pairs[key].Key, pairs[key].Value, "OnTriggerEnter2D");
            }
        }

        static bool IgnoresAll(int layer)
        {
            for (int other = 0; other < 32; other++)
            {
                if (!ignored[layer, other]) return false;
            }
            return true;
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            Deliver(a, b, message);
            Deliver(b, a, message);
        }

        static void Deliver(Collider2D to, Collider2D other, string message)
        {
            if (to.destroyed) return;
            foreach (Component c in to.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed) Engine.Call(b, message, other);
            }
        }
    }
}
