// A plain stand-in for the Unity engine, which can't be had on these machines: boxes, bodies moved
// by velocity and gravity, resting on static colliders, and the contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force / mass;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public Bounds bounds
        {
            get { return new Bounds(transform.position + (Vector3)offset, size); }
        }
    }

    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;

        public Bounds(Vector3 center, Vector3 size)
        {
            min = center - size * 0.5f;
            max = center + size * 0.5f;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(Engine.layers, layerName);
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore)
            {
                ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
            }
            else
            {
                ignored.Remove((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
            }
        }

        /// <summary>
        /// The angle is ignored and the box stays axis-aligned, unlike Unity, which rotates the box
        /// by it.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            Bounds area = new Bounds(point, size);
            return Engine.Live<BoxCollider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Touch(c.bounds, area, 0f)).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Engine.Live<BoxCollider2D>().Where(c =>
            {
                Bounds b = c.bounds;
                Vector2 nearest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
                return Vector2.Distance(point, nearest) <= radius;
            }).ToArray();
        }

        static bool Touch(Bounds a, Bounds b, float margin)
        {
            return a.min.x <= b.max.x + margin && b.min.x <= a.max.x + margin && a.min.y <= b.max.y + margin && b.min.y <= a.max.y + margin;
        }

        static bool Collides(Collider2D a, Collider2D b)
        {
            int x = a.gameObject.layer, y = b.gameObject.layer;
            return !ignored.Contains((Math.Min(x, y), Math.Max(x, y)));
        }

        // Moves the bodies, rests them on static colliders below, then sends the messages of the
        // contacts that began in this step.
        internal static void Step(float dt)
        {
            List<BoxCollider2D> colliders = Engine.Live<BoxCollider2D>();
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                BoxCollider2D box = body.GetComponent<BoxCollider2D>();
                body.velocity += gravity * body.gravityScale * dt;
                float bottom = box == null ? 0f : box.bounds.min.y;
                body.transform.position += (Vector3)(body.velocity * dt);
                foreach (BoxCollider2D ground in colliders.Where(c => box != null && !box.isTrigger && !c.isTrigger && c.GetComponent<Rigidbody2D>() == null))
                {
                    Bounds a = box.bounds, g = ground.bounds;
                    // Bodies are only stopped when they land on top of a collider without a body;
                    // they pass through walls from the side and through other bodies, while
                    // Unity's solver blocks every solid contact.
                    if (body.velocity.y <= 0f && bottom >= g.max.y - 0.01f && a.min.y < g.max.y && a.min.x < g.max.x && g.min.x < a.max.x && Collides(box, ground))
                    {
                        body.transform.position.y += g.max.y - a.min.y;
                        body.velocity.y = 0f;
                    }
                }
            }
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Collides(a, b) && Touch(a.bounds, b.bounds, 0.001f))
                    {
                        now.Add((a, b));
                    }
                }
            }
            // Only the Enter messages are sent, when a pair starts touching; Unity also sends Stay
            // and Exit messages.
            foreach ((BoxCollider2D a, BoxCollider2D b) in now.Where(p => !touching.Contains(p)))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            touching = now;
        }
    }
}
