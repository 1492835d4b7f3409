// Unity engine stand-in: just enough physics for the game. Rigidbodies move by their velocity and fall with gravity;
// colliders are boxes in world space; a rigidbody's collider that starts to overlap another sends OnTriggerEnter (either
// is a trigger) or OnCollisionEnter to both objects, once per contact.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly HashSet<Tuple<Collider, Collider>> s_contacts = new HashSet<Tuple<Collider, Collider>>();

        internal static void Step(float dt)
        {
            var colliders = Engine.s_objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_components)
                .OfType<Collider>().Where(c => !c.m_destroyed && c.enabled).ToList();
            var touching = new HashSet<Tuple<Collider, Collider>>();
            var entered = new List<Tuple<Collider, Collider>>();
            foreach (var body in Engine.s_objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
            {
                Vector3 before = body.transform.position;
                if (!body.isKinematic)
                {
                    if (body.useGravity) body.velocity += gravity * dt;
                    // The body moves straight through other colliders and is never stopped or
                    // pushed apart. Unity resolves the overlap of two non-trigger colliders, while
                    // here only the enter messages are sent.
                    body.transform.position = before + body.velocity * dt;
                }
                Vector3 moved = body.transform.position - before;
                // A kinematic body still reports contacts with colliders that have no rigidbody.
                // Unity sends no collision messages between a kinematic body and a static
                // non-trigger collider.
                foreach (var own in body.GetComponents<Collider>().Where(c => c.enabled))
                {
                    Bounds box = own.WorldBounds();
                    Bounds swept = box.Union(new Bounds(box.min - moved, box.max - moved));
                    foreach (var other in colliders)
                    {
                        if (other.gameObject == body.gameObject || !swept.Intersects(other.WorldBounds())) continue;
                        var key = Tuple.Create(own, other);
                        touching.Add(key);
                        if (s_contacts.Contains(key) || s_contacts.Contains(Tuple.Create(other, own))) continue;
                        s_contacts.Add(key);
                        entered.Add(key);
                    }
                }
            }
            s_contacts.RemoveWhere(k => !touching.Contains(k) && !touching.Contains(Tuple.Create(k.Item2, k.Item1)));
            // Sent once every contact of the step is known, as the engine does after its simulation step, so a handler
            // that moves objects cannot make contacts that were not there.
            foreach (var e in entered) Contact(e.Item1, e.Item2);
        }

        static void Contact(Collider a, Collider b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                if (!b.m_destroyed) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                a.gameObject.SendMessage("OnCollisionEnter", new Collision(b), SendMessageOptions.DontRequireReceiver);
                if (!b.m_destroyed) b.gameObject.SendMessage("OnCollisionEnter", new Collision(a), SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    internal struct Bounds
    {
        public Vector3 min, max;
        public Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
        public static Bounds Around(Vector3 center, Vector3 size)
        {
            Vector3 half = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
            return new Bounds(center - half, center + half);
        }
        public Bounds Union(Bounds o)
        {
            return new Bounds(new Vector3(Math.Min(min.x, o.min.x), Math.Min(min.y, o.min.y), Math.Min(min.z, o.min.z)),
                              new Vector3(Math.Max(max.x, o.max.x), Math.Max(max.y, o.max.y), Math.Max(max.z, o.max.z)));
        }
        public bool Intersects(Bounds o)
        {
            return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal Bounds WorldBounds() { return Bounds.Around(transform.TransformPoint(LocalCenter), Vector3.Scale(transform.lossyScale, LocalSize)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize { get { return size; } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 LocalSize { get { return Vector3.one * (2f * radius); } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        internal override Vector3 LocalSize
        {
            get
            {
                float d = 2f * radius, h = Math.Max(height, d);
                return direction == 0 ? new Vector3(h, d, d) : direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d);
            }
        }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        /// <summary>
        /// Only the collider's own game object is searched. Unity's collision rigidbody is also
        /// found when it sits on a parent of the collider.
        /// </summary>
        public Rigidbody rigidbody { get { return collider.GetComponent<Rigidbody>(); } }
    }
}
