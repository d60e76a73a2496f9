// Plain stand-in for the Unity engine: colliders, rigidbodies and contact messages (overlap checks, no dynamics).
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // World-space axis-aligned bounds.
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // The box's 8 corners through the transform; empty at the origin while the collider is disabled or its
        // object inactive.
        public override Bounds bounds
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                Vector3[] corners = new Vector3[8];
                for (int i = 0; i < 8; i++)
                {
                    Vector3 offset = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    corners[i] = transform.TransformPoint(center + Vector3.Scale(size, offset));
                }
                return Bounds.Around(corners);
            }
        }
    }

    public class WheelCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class Collision
    {
        private readonly GameObject m_GameObject;

        internal Collision(GameObject other)
        {
            m_GameObject = other;
        }

        public GameObject gameObject => m_GameObject;
    }

    public static class Physics
    {
        // Nothing is simulated, so a ray meets nothing.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => false;
    }

    // Once per fixed step: overlapping enabled box colliders get OnTrigger*/OnCollision* messages, as the engine sends
    // them (at least one side needs a Rigidbody on its object or a parent; colliders of one Rigidbody never pair).
    internal static class ContactSystem
    {
        private sealed class Contact
        {
            public Collider a, b;
            public bool trigger;
        }

        private static readonly Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();

        public static void Clear()
        {
            s_Contacts.Clear();
        }

        private static bool Usable(Collider c)
        {
            // Only box colliders take part here; Unity also reports contacts for sphere, capsule,
            // mesh and its other colliders.
            return !c.m_Destroyed && c.enabled && c is BoxCollider && c.m_GameObject.IsLiveActive;
        }

        private static Rigidbody BodyOf(Collider c)
        {
            for (Transform t = c.m_GameObject.m_Transform; !(t is null); t = t.m_Parent)
            {
                foreach (Component comp in t.m_GameObject.m_Components)
                {
                    if (comp is Rigidbody body)
                    {
                        return body;
                    }
                }
            }
            return null;
        }

        private static bool Overlap(Bounds p, Bounds q)
        {
            Vector3 pMin = p.min, pMax = p.max, qMin = q.min, qMax = q.max;
            return pMin.x < qMax.x && qMin.x < pMax.x && pMin.y < qMax.y && qMin.y < pMax.y && pMin.z < qMax.z && qMin.z < pMax.z;
        }

        private static long PairKey(Collider a, Collider b)
        {
            int lo = a.m_InstanceID < b.m_InstanceID ? a.m_InstanceID : b.m_InstanceID;
            int hi = a.m_InstanceID < b.m_InstanceID ? b.m_InstanceID : a.m_InstanceID;
            return ((long)lo << 32) | (uint)hi;
        }

        public static void Step()
        {
            List<Collider> live = EngineCore.Colliders.FindAll(Usable);
            Bounds[] boxes = new Bounds[live.Count];
            Rigidbody[] bodies = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                boxes[i] = live[i].bounds;
                bodies[i] = BodyOf(live[i]);
            }
            Dictionary<long, Contact> touching = new Dictionary<long, Contact>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    // Any Rigidbody counts here, kinematic or not, while Unity sends OnCollision*
                    // messages only when at least one side has a non-kinematic Rigidbody and gives
                    // pairs without one trigger messages only.
                    if ((bodies[i] is null && bodies[j] is null) || ReferenceEquals(bodies[i], bodies[j]) || !Overlap(boxes[i], boxes[j]))
                    {
                        continue;
                    }
                    touching[PairKey(live[i], live[j])] = new Contact { a = live[i], b = live[j], trigger = live[i].isTrigger || live[j].isTrigger };
                }
            }
            foreach (KeyValuePair<long, Contact> pair in new List<KeyValuePair<long, Contact>>(s_Contacts))
            {
                if (touching.ContainsKey(pair.Key))
                {
                    continue;
                }
                s_Contacts.Remove(pair.Key);
                Contact c = pair.Value;
                if (Usable(c.a) && Usable(c.b))
                {
                    Exchange(c.a, c.b, c.trigger ? "OnTriggerExit" : "OnCollisionExit", c.trigger);
                }
            }
            foreach (KeyValuePair<long, Contact> pair in touching)
            {
                Contact c = pair.Value;
                if (!Usable(c.a) || !Usable(c.b))
                {
                    continue;
                }
                if (s_Contacts.TryGetValue(pair.Key, out Contact known))
                {
                    // Only trigger pairs get a Stay message here; Unity also sends OnCollisionStay
                    // on each step while two colliders keep touching.
                    if (known.trigger)
                    {
                        Exchange(c.a, c.b, "OnTriggerStay", true);
                    }
                    continue;
                }
                s_Contacts[pair.Key] = c;
                Exchange(c.a, c.b, c.trigger ? "OnTriggerEnter" : "OnCollisionEnter", c.trigger);
            }
        }

        private static void Exchange(Collider a, Collider b, string message, bool trigger)
        {
            Deliver(a, b, message, trigger);
            Deliver(b, a, message, trigger);
        }

        // To the collider's own object and, if different, the object of its Rigidbody; the argument is the other side.
        private static void Deliver(Collider self, Collider other, string message, bool trigger)
        {
            if (self.m_Destroyed || other.m_Destroyed)
            {
                return;
            }
            // The Collision passed here carries only the other object, without the contact points,
            // impulse or relative velocity that Unity fills in.
            object arg = trigger ? (object)other : new Collision(other.m_GameObject);
            DeliverTo(self.m_GameObject, message, arg);
            Rigidbody body = BodyOf(self);
            if (!(body is null) && !ReferenceEquals(body.m_GameObject, self.m_GameObject))
            {
                DeliverTo(body.m_GameObject, message, arg);
            }
        }

        private static void DeliverTo(GameObject go, string message, object arg)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                {
                    System.Reflection.MethodInfo m = EngineCore.FindMethod(mb.GetType(), message, arg.GetType());
                    if (m != null)
                    {
                        EngineCore.Call(mb, m, arg);
                    }
                }
            }
        }
    }
}
