// A stand-in for the Unity engine's 2D physics: boxes, moving bodies, trigger and collision
// messages and line casts. No forces and no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        public bool isTrigger;

        internal abstract void Bounds(out Vector2 min, out Vector2 max);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector2 center = transform.position;
            min = new Vector2(center.x - size.x / 2f, center.y - size.y / 2f);
            max = new Vector2(center.x + size.x / 2f, center.y + size.y / 2f);
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector2 position)
        {
            // The body moves at once, unlike Unity, where MovePosition takes effect during the
            // next physics step.
            this.position = position;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static readonly bool[,] ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored[layer1, layer2] = true;
            ignored[layer2, layer1] = true;
        }

        // The first collider on a layer of the mask that the segment crosses or starts in
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (Collider2D collider in Colliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                collider.Bounds(out Vector2 min, out Vector2 max);
                float enter = 0f;
                float exit = 1f;
                if (Slab(start.x, end.x - start.x, min.x, max.x, ref enter, ref exit)
                    && Slab(start.y, end.y - start.y, min.y, max.y, ref enter, ref exit)
                    && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        private static bool Slab(float from, float delta, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(delta) < 1e-6f)
            {
                return from >= min && from <= max;
            }
            float t1 = (min - from) / delta;
            float t2 = (max - from) / delta;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        private static List<Collider2D> Colliders()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject gameObject in Host.objects)
            {
                // Only the first Collider2D of each object takes part in casts and contacts,
                // unlike Unity, which uses every collider on the object.
                Collider2D collider = gameObject.GetComponent<Collider2D>();
                if (collider != null && gameObject.activeInHierarchy)
                {
                    colliders.Add(collider);
                }
            }
            return colliders;
        }

        // Moves the bodies, then finds every pair of the step before sending the messages
        internal static void Step()
        {
            foreach (GameObject gameObject in Host.objects)
            {
                Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
                if (body != null && gameObject.activeInHierarchy)
                {
                    body.position += body.velocity * Time.fixedDeltaTime;
                }
            }

            List<Collider2D> colliders = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(GameObject, string, object)> messages = new List<(GameObject, string, object)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    // Every pair of colliders is tested here, even when neither object has a
                    // Rigidbody2D, unlike Unity, which reports contacts only when at least one
                    // side has a body.
                    if (ignored[a.gameObject.layer, b.gameObject.layer] || !Overlap(a, b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    bool was = touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = was ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                        messages.Add((a.gameObject, message, b));
                        messages.Add((b.gameObject, message, a));
                    }
                    else if (!was)
                    {
                        messages.Add((a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b }));
                        messages.Add((b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a }));
                    }
                }
            }
            // Pairs that stopped, or whose partner was destroyed or set inactive
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger))
                {
                    messages.Add((a.gameObject, "OnTriggerExit2D", b));
                    messages.Add((b.gameObject, "OnTriggerExit2D", a));
                }
            }
            touching = now;

            foreach ((GameObject target, string message, object other) in messages)
            {
                Host.Send(target, message, other);
            }
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            a.Bounds(out Vector2 minA, out Vector2 maxA);
            b.Bounds(out Vector2 minB, out Vector2 maxB);
            return minA.x < maxB.x && minB.x < maxA.x && minA.y < maxB.y && minB.y < maxA.y;
        }
    }
}
