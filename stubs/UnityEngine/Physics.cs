// Stand-in for Unity's physics, plain: each fixed step moves non-kinematic bodies (with gravity)
// and raises trigger and collision messages for overlapping colliders, sized as boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 velocity;

        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force * Time.fixedDeltaTime / mass;
        }

        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual Vector3 HalfSize { get { return Vector3.one * 0.5f; } }

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            Vector3 ha = Vector3.Scale(HalfSize, Abs(transform.lossyScale)), hb = Vector3.Scale(other.HalfSize, Abs(other.transform.lossyScale));
            return Mathf.Abs(a.x - b.x) <= ha.x + hb.x && Mathf.Abs(a.y - b.y) <= ha.y + hb.y && Mathf.Abs(a.z - b.z) <= ha.z + hb.z;
        }

        private static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 HalfSize { get { return Vector3.one * radius; } }
    }

    // Unity's default capsule: radius 0.5, height 2.
    public class CapsuleCollider : Collider
    {
        internal override Vector3 HalfSize { get { return new Vector3(0.5f, 1f, 0.5f); } }
    }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

        internal static void Reset() { contacts.Clear(); }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in EngineHost.Live<Rigidbody>())
            {
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
            }
            Collider[] colliders = EngineHost.Live<Collider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || !a.Overlaps(b)) continue;
                    var pair = new KeyValuePair<Collider, Collider>(a, b);
                    now.Add(pair);
                    bool entered = !contacts.Contains(pair);
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = entered ? "OnTriggerEnter" : "OnTriggerStay";
                        Send(a, message, b);
                        Send(b, message, a);
                    }
                    else if (entered)
                    {
                        Send(a, "OnCollisionEnter", new Collision(b));
                        Send(b, "OnCollisionEnter", new Collision(a));
                    }
                }
            }
            foreach (var pair in contacts)
            {
                if (now.Contains(pair) || !(pair.Key.isTrigger || pair.Value.isTrigger)) continue;
                if (!Object.Alive(pair.Key) || !Object.Alive(pair.Value)) continue;
                if (!pair.Key.gameObject.activeInHierarchy || !pair.Value.gameObject.activeInHierarchy) continue;
                Send(pair.Key, "OnTriggerExit", pair.Value);
                Send(pair.Value, "OnTriggerExit", pair.Key);
            }
            contacts = now;
        }

        // The message reaches the collider's object and, where it differs, its rigidbody's object.
        private static void Send(Collider to, string message, object arg)
        {
            if (!Object.Alive(to) || !to.gameObject.activeInHierarchy) return;
            EngineHost.SendToBehaviours(to.gameObject, message, arg);
            Rigidbody body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) EngineHost.SendToBehaviours(body.gameObject, message, arg);
        }
    }
}
