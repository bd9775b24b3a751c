// Stand-in for the engine's physics, written from what the game calls: a simple physics in which a
// Rigidbody's forces and velocity move it each fixed step and every collider is a sphere around its
// object (a SphereCollider's radius, half a BoxCollider's largest side around its centre, else half
// the object's largest scale) for trigger enter, stay and exit, collision enter of two bodies with
// one contact point, the layer collision matrix, drag, Physics.Raycast and OverlapSphere. Two colliders
// touch in a step where their paths in the step come within reach, as the engine's continuous
// collision detection finds fast projectiles.
// Joints are plain; a character controller stops on the colliders below it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 worldCenter { get { return transform.position; } }

        internal virtual float worldRadius { get { return Largest(transform.lossyScale) * 0.5f; } }

        internal static float Largest(Vector3 s) { return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }

        internal Rigidbody body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float worldRadius { get { return radius * Largest(transform.lossyScale); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 worldCenter { get { return transform.TransformPoint(center); } }
        internal override float worldRadius { get { return Largest(Vector3.Scale(size, transform.lossyScale)) * 0.5f; } }
    }

    public class MeshCollider : Collider
    {
        public bool convex;
        public Mesh sharedMesh;
    }

    // A move stops where the controller's sphere meets a solid collider below it, whose top is
    // then the ground it stands on until the next move.
    public class CharacterController : Collider
    {
        bool grounded;

        public bool isGrounded { get { return grounded; } }

        public void Move(Vector3 motion)
        {
            Vector3 from = transform.position, to = from + motion;
            grounded = false;
            foreach (var c in Physics.OverlapSphere((from + to) * 0.5f, motion.magnitude * 0.5f + worldRadius))
            {
                if (c.gameObject == gameObject || c.isTrigger || c.worldCenter.y >= from.y) continue;
                float reach = worldRadius + c.worldRadius, dx = to.x - c.worldCenter.x, dz = to.z - c.worldCenter.z;
                if (dx * dx + dz * dz >= reach * reach) continue;
                float top = c.worldCenter.y + (float)Math.Sqrt(reach * reach - dx * dx - dz * dz);
                if (to.y <= top) { to.y = top; grounded = true; }
            }
            transform.position = to;
        }
    }

    public class Joint : Component { public Rigidbody connectedBody; }
    public class CharacterJoint : Joint { }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1f;
        public float drag;
        public float maxAngularVelocity = 7f;
        public bool isKinematic, freezeRotation;
        public bool detectCollisions = true;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += Change(force, mode);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematic || freezeRotation) return;
            angularVelocity += Change(transform.rotation * torque, mode);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return v * (Time.FrameStep / mass);
                case ForceMode.Acceleration: return v * Time.FrameStep;
                case ForceMode.Impulse: return v / mass;
                default: return v;
            }
        }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            velocity *= Math.Max(0f, 1f - drag * dt);
            transform.position += velocity * dt;
            if (!freezeRotation && angularVelocity != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity.normalized) * transform.rotation;
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static HashSet<(Object, Object)> meeting = new HashSet<(Object, Object)>();
        static int[] ignored = new int[32];

        static List<Collider> Live()
        {
            return EngineHost.FindComponents(typeof(Collider)).Cast<Collider>()
                .Where(c => c.enabled && (c.body == null || c.body.detectCollisions)).ToList();
        }

        internal static void Reset()
        {
            touching = new HashSet<(Collider, Collider)>();
            meeting = new HashSet<(Object, Object)>();
            ignored = new int[32];
        }

        // The layer collision matrix of the project settings.
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored[layer1] |= 1 << layer2;
            ignored[layer2] |= 1 << layer1;
        }

        internal static void Step(float dt)
        {
            var colliders = Live();
            var from = colliders.ToDictionary(c => c, c => c.worldCenter);
            foreach (Rigidbody rb in EngineHost.FindComponents(typeof(Rigidbody)).Cast<Rigidbody>().ToList()) rb.Step(dt);
            var now = new HashSet<(Collider, Collider)>();
            var met = new HashSet<(Object, Object)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ba = a.body, bb = b.body;
                    if ((ba == null && bb == null) || ba == bb || (ignored[a.gameObject.layer] & (1 << b.gameObject.layer)) != 0) continue;
                    // Where the two come closest on their paths in this step.
                    Vector3 p = from[a] - from[b], v = a.worldCenter - from[a] - (b.worldCenter - from[b]);
                    float t = v == Vector3.zero ? 1f : Mathf.Clamp(-Vector3.Dot(p, v) / Vector3.Dot(v, v), 0f, 1f);
                    Vector3 pa = Vector3.Lerp(from[a], a.worldCenter, t), pb = Vector3.Lerp(from[b], b.worldCenter, t);
                    if (Vector3.Distance(pa, pb) > a.worldRadius + b.worldRadius) continue;
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!touching.Contains((a, b))) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
                        else { Send(a, "OnTriggerStay", b); Send(b, "OnTriggerStay", a); }
                        continue;
                    }
                    // A collision is reported once for the two bodies, whichever of their colliders meet.
                    Object ka = (Object)ba ?? a.gameObject, kb = (Object)bb ?? b.gameObject;
                    bool first = met.Add((ka, kb)) && met.Add((kb, ka));
                    if (first && !meeting.Contains((ka, kb))) { Send(a, "OnCollisionEnter", Hit(b, pb, pa)); Send(b, "OnCollisionEnter", Hit(a, pa, pb)); }
                }
            foreach (var pair in touching)
                if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger))
                {
                    if (pair.Item1) Send(pair.Item1, "OnTriggerExit", pair.Item2);
                    if (pair.Item2) Send(pair.Item2, "OnTriggerExit", pair.Item1);
                }
            touching = now;
            meeting = met;
        }

        static Collision Hit(Collider other, Vector3 at, Vector3 self)
        {
            var contact = new ContactPoint { point = at + (self - at).normalized * other.worldRadius };
            return new Collision { gameObject = other.gameObject, contacts = new[] { contact } };
        }

        static void Send(Collider to, string message, object arg)
        {
            if (!to || !to.gameObject.activeInHierarchy) return;
            EngineHost.CallMessage(to.gameObject, message, arg);
            Rigidbody rb = to.body;
            if (rb != null && rb.gameObject != to.gameObject) EngineHost.CallMessage(rb.gameObject, message, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, -1); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 oc = origin - c.worldCenter;
                float r = c.worldRadius, bq = Vector3.Dot(oc, dir), cq = Vector3.Dot(oc, oc) - r * r;
                if (cq <= 0f) continue;
                float disc = bq * bq - cq;
                if (disc < 0f) continue;
                float t = -bq - (float)Math.Sqrt(disc);
                if (t < 0f || t > maxDistance || t >= best) continue;
                best = t;
                hitInfo = new RaycastHit { point = origin + dir * t, distance = t, collider = c };
            }
            return best < float.MaxValue;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Live().Where(c => Vector3.Distance(c.worldCenter, position) <= radius + c.worldRadius).ToArray();
        }
    }
}
