// Stand-in for UnityEngine (the Unity engine, a host that is not rebuilt here): a plain physics step.
// Bodies fall, move and stop on the ground plane y = 0; box colliders (no rotation) meet and are raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotationY = 32
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 centerOfMass;
        public float mass = 1f;

        public Quaternion rotation
        {
            get { return transform.rotation; }
        }

        // an impulse spread over one fixed step of 0.02 s
        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
                velocity += force / mass * 0.02f;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 Min { get { return WorldCenter - HalfSize; } }
        internal Vector3 Max { get { return WorldCenter + HalfSize; } }

        private Vector3 WorldCenter
        {
            get { return transform.position + Vector3.Scale(center, transform.lossyScale); }
        }

        private Vector3 HalfSize
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }
    }

    public class WheelCollider : Collider
    {
        public float steerAngle;

        // true while its body rests on the ground
        public bool isGrounded
        {
            get
            {
                Rigidbody body = attachedRigidbody;
                return body != null && body.transform.position.y <= Physics.GroundContact;
            }
        }
    }

    public class Collision
    {
        public Collider collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public static class Physics
    {
        private const float Gravity = -9.81f;
        internal const float GroundContact = 0.05f;
        private static HashSet<long> s_contacts = new HashSet<long>();

        internal static void Reset()
        {
            s_contacts = new HashSet<long>();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!body.isKinematic)
                    Move(body, dt);
            }
            Meet(EnabledBoxes());
        }

        private static void Move(Rigidbody body, float dt)
        {
            Transform t = body.transform;
            body.velocity.y += Gravity * dt;
            WheelCollider wheel = body.GetComponentInChildren<WheelCollider>();
            // steered wheels on the ground turn the forward speed sideways
            if (wheel != null && wheel.isGrounded)
                body.velocity.x = body.velocity.z * Mathf.Sin(wheel.steerAngle * Mathf.Deg2Rad);
            Vector3 position = t.position + body.velocity * dt;
            if (position.y < 0)
            {
                position.y = 0;
                if (body.velocity.y < 0)
                    body.velocity.y = 0;
            }
            t.position = position;
            // The constraints field is never read, so FreezeRotationY does not stop turning about
            // y here, unlike Unity.
            t.rotation = Quaternion.Euler(t.rotation.eulerAngles + body.angularVelocity * (Mathf.Rad2Deg * dt));
        }

        private static bool Solid(BoxCollider box)
        {
            Vector3 s = box.Max - box.Min;
            return s.x > 0 && s.y > 0 && s.z > 0;
        }

        // boxes that start to overlap, one of them on a body, tell both objects
        private static void Meet(List<BoxCollider> colliders)
        {
            HashSet<long> contacts = new HashSet<long>();
            List<BoxCollider[]> met = new List<BoxCollider[]>();
            Dictionary<BoxCollider, Rigidbody> bodies = new Dictionary<BoxCollider, Rigidbody>();
            foreach (BoxCollider box in colliders)
                bodies[box] = box.attachedRigidbody;
            foreach (BoxCollider a in colliders)
            {
                if (bodies[a] == null)
                    continue;
                foreach (BoxCollider b in colliders)
                {
                    if (a == b || ReferenceEquals(bodies[a], bodies[b]) || !Overlap(a.Min, a.Max, b.Min, b.Max))
                        continue;
                    long key = a.m_id < b.m_id ? ((long)a.m_id << 32) | (uint)b.m_id : ((long)b.m_id << 32) | (uint)a.m_id;
                    if (contacts.Add(key) && !s_contacts.Contains(key))
                        met.Add(new BoxCollider[] { a, b });
                }
            }
            s_contacts = contacts;
            foreach (BoxCollider[] pair in met)
            {
                if (pair[0].isTrigger || pair[1].isTrigger)
                {
                    EngineHost.SendMessage(pair[0].gameObject, "OnTriggerEnter", pair[1]);
                    EngineHost.SendMessage(pair[1].gameObject, "OnTriggerEnter", pair[0]);
                }
                else
                {
                    // Kinematic bodies count here, so two boxes whose only bodies are kinematic
                    // still get OnCollisionEnter, while Unity sends collision messages only when a
                    // non-kinematic body takes part.
                    EngineHost.SendMessage(pair[0].gameObject, "OnCollisionEnter", new Collision { collider = pair[1] });
                    EngineHost.SendMessage(pair[1].gameObject, "OnCollisionEnter", new Collision { collider = pair[0] });
                }
            }
        }

        private static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
        }

        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, float radius)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            Vector3 grow = Vector3.one * radius;
            foreach (BoxCollider box in EnabledBoxes())
            {
                float distance;
                // A box that holds the origin is hit at distance 0 here, while Unity's raycasts do
                // not report colliders that contain their start.
                if (RayBox(origin, d, box.Min - grow, box.Max + grow, out distance) && distance <= maxDistance)
                    hits.Add(new RaycastHit { collider = box, distance = distance });
            }
            return hits;
        }

        private static List<BoxCollider> EnabledBoxes()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (box.enabled && Solid(box))
                    boxes.Add(box);
            }
            return boxes;
        }

        // slab test: the distance along the ray to where it enters the box (0 when it starts inside)
        private static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float distance)
        {
            float near = 0f, far = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i])
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            List<RaycastHit> hits = Cast(ray.origin, ray.direction, maxDistance, 0f);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            return Cast(origin, direction, distance, 0f).ToArray();
        }

        // layers are not kept: every box answers
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            return RaycastAll(origin, direction, distance);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance)
        {
            // The box is grown by the radius on every axis, so this sweeps a cube and also hits
            // near box corners that Unity's sphere would miss.
            return Cast(origin, direction, distance, radius).ToArray();
        }
    }
}
