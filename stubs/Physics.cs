// Stand-in for the Unity engine's physics, plain: bodies integrate their velocity (mass 1) with
// drag, gravity and a ground at y = 0, and sleep below a small speed; box colliders report the
// first frame they touch (OnCollisionEnter / OnTriggerEnter) and answer raycasts and sphere
// overlaps. There is no contact response, no friction and no rotation of bodies: torque only adds
// to angularVelocity and constraints are only kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Force and Impulse exist here; Unity's ForceMode also has Acceleration and
    /// VelocityChange.
    /// </summary>
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        private Vector3 m_force;
        private Vector3 m_impulse;
        private Vector3 m_torque;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse)
            {
                m_impulse += force;
            }
            else
            {
                m_force += force;
            }
        }

        public void AddTorque(Vector3 torque)
        {
            m_torque += torque;
        }

        public void AddRelativeTorque(Vector3 torque)
        {
            m_torque += transform.rotation * torque;
        }

        internal void Integrate(float deltaTime)
        {
            velocity += m_impulse + m_force * deltaTime;
            angularVelocity += m_torque * deltaTime;
            m_impulse = m_force = m_torque = Vector3.zero;
            if (useGravity)
            {
                velocity.y -= Physics.GRAVITY * deltaTime;
            }
            velocity *= Mathf.Max(0, 1 - drag * deltaTime);
            Vector3 position = transform.position + velocity * deltaTime;
            if (position.y < 0)
            {
                position.y = 0;
                velocity.y = Mathf.Max(0, velocity.y);
            }
            transform.position = position;
            if (velocity.magnitude < Physics.SLEEP_SPEED)
            {
                velocity = Vector3.zero;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// An oriented box: size and center in local space, turned and scaled with the object.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float Bound { get { return (Vector3.Scale(transform.lossyScale, size) * 0.5f).magnitude; } }

        internal Vector3 Axis(int i)
        {
            return transform.rotation * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward);
        }

        internal float Extent(int i)
        {
            Vector3 extents = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            return Mathf.Max(0, i == 0 ? extents.x : i == 1 ? extents.y : extents.z);
        }

        internal float Radius(Vector3 axis)
        {
            float radius = 0;
            for (int i = 0; i < 3; i++)
            {
                radius += Extent(i) * MathF.Abs(Vector3.Dot(Axis(i), axis));
            }
            return radius;
        }

        internal Vector3 ToLocal(Vector3 point)
        {
            Vector3 d = point - WorldCenter;
            return new Vector3(Vector3.Dot(d, Axis(0)), Vector3.Dot(d, Axis(1)), Vector3.Dot(d, Axis(2)));
        }

        internal Vector3 FromLocal(Vector3 local)
        {
            return WorldCenter + Axis(0) * local.x + Axis(1) * local.y + Axis(2) * local.z;
        }

        internal Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 local = ToLocal(point);
            return FromLocal(new Vector3(Math.Clamp(local.x, -Extent(0), Extent(0)), Math.Clamp(local.y, -Extent(1), Extent(1)), Math.Clamp(local.z, -Extent(2), Extent(2))));
        }

        /// <summary>
        /// Separating axis test of two oriented boxes.
        /// </summary>
        internal bool Overlaps(BoxCollider other)
        {
            Vector3 d = other.WorldCenter - WorldCenter;
            List<Vector3> axes = new List<Vector3>();
            for (int i = 0; i < 3; i++)
            {
                axes.Add(Axis(i));
                axes.Add(other.Axis(i));
                for (int j = 0; j < 3; j++)
                {
                    axes.Add(Vector3.Cross(Axis(i), other.Axis(j)));
                }
            }
            foreach (Vector3 axis in axes)
            {
                if (axis.magnitude > 1E-04f && MathF.Abs(Vector3.Dot(d, axis)) > Radius(axis) + other.Radius(axis))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Slab test in the box's own space; a ray that starts inside does not hit it.
        /// </summary>
        internal bool Raycast(Vector3 origin, Vector3 direction, out float distance)
        {
            Vector3 o = ToLocal(origin);
            Vector3 dir = new Vector3(Vector3.Dot(direction, Axis(0)), Vector3.Dot(direction, Axis(1)), Vector3.Dot(direction, Axis(2)));
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z };
            float[] ds = { dir.x, dir.y, dir.z };
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(ds[i]) < 1E-06f)
                {
                    if (MathF.Abs(os[i]) > Extent(i))
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float a = (-Extent(i) - os[i]) / ds[i];
                float b = (Extent(i) - os[i]) / ds[i];
                enter = Math.Max(enter, Math.Min(a, b));
                exit = Math.Min(exit, Math.Max(a, b));
            }
            distance = enter;
            return enter >= 0 && enter <= exit;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    /// <summary>
    /// Unity's Collision has no field named other; it exposes the other collider and rigidbody as
    /// separate members.
    /// </summary>
    public class Collision
    {
        /// <summary>
        /// The other body (or its collider when it has none).
        /// </summary>
        public Component other;
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
    }

    public static class Physics
    {
        internal const float GRAVITY = 9.81f;
        internal const float SLEEP_SPEED = 0.1f;

        private static readonly HashSet<(BoxCollider, BoxCollider)> s_touching = new HashSet<(BoxCollider, BoxCollider)>();

        private static List<BoxCollider> Colliders(int layerMask)
        {
            List<BoxCollider> found = new List<BoxCollider>();
            foreach (Component component in Engine.s_components)
            {
                BoxCollider box = component as BoxCollider;
                if (box != null && box.enabled && box && box.gameObject.activeInHierarchy && (layerMask & 1 << box.gameObject.layer) != 0)
                {
                    found.Add(box);
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            hitInfo.distance = float.PositiveInfinity;
            Vector3 dir = direction.normalized;
            foreach (BoxCollider box in Colliders(layerMask))
            {
                float distance;
                if (box.Raycast(origin, dir, out distance) && distance <= maxDistance && distance < hitInfo.distance)
                {
                    hitInfo.collider = box;
                    hitInfo.distance = distance;
                    hitInfo.point = origin + dir * distance;
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (BoxCollider box in Colliders(~0))
            {
                if (Vector3.Distance(box.ClosestPoint(position), position) <= radius)
                {
                    found.Add(box);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// One step: bodies move, then pairs that touch for the first time are told.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Component component in Engine.s_components.ToArray())
            {
                Rigidbody body = component as Rigidbody;
                if (body != null && !body.isKinematic && body && body.gameObject.activeInHierarchy)
                {
                    body.Integrate(deltaTime);
                }
            }
            List<BoxCollider> colliders = Colliders(~0);
            HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
            List<(BoxCollider, BoxCollider)> entered = new List<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider a = colliders[i];
                    BoxCollider b = colliders[j];
                    Rigidbody bodyA = a.attachedRigidbody;
                    Rigidbody bodyB = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool moving = bodyA != null && !bodyA.isKinematic || bodyB != null && !bodyB.isKinematic;
                    if (bodyA == bodyB || !(trigger ? bodyA != null || bodyB != null : moving))
                    {
                        continue;
                    }
                    if (Vector3.Distance(a.WorldCenter, b.WorldCenter) <= a.Bound + b.Bound && a.Overlaps(b))
                    {
                        touching.Add((a, b));
                        if (!s_touching.Contains((a, b)))
                        {
                            entered.Add((a, b));
                        }
                    }
                }
            }
            s_touching.Clear();
            s_touching.UnionWith(touching);
            foreach ((BoxCollider a, BoxCollider b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a, "OnTriggerEnter", b);
                    Tell(b, "OnTriggerEnter", a);
                }
                else
                {
                    // A single contact point is made, halfway between the two closest points;
                    // Unity can report several contact points for one collision.
                    Vector3 point = (a.ClosestPoint(b.WorldCenter) + b.ClosestPoint(a.WorldCenter)) * 0.5f;
                    Tell(a, "OnCollisionEnter", Contact(b, point));
                    Tell(b, "OnCollisionEnter", Contact(a, point));
                }
            }
        }

        private static Collision Contact(BoxCollider other, Vector3 point)
        {
            Collision collision = new Collision();
            Rigidbody body = other.attachedRigidbody;
            collision.other = body != null ? (Component)body : other;
            collision.gameObject = collision.other.gameObject;
            collision.contacts = new[] { new ContactPoint { point = point } };
            return collision;
        }

        /// <summary>
        /// The collider's object hears it, and its body's object when that is another one.
        /// </summary>
        private static void Tell(BoxCollider collider, string message, object argument)
        {
            Rigidbody body = collider.attachedRigidbody;
            if (!collider)
            {
                return;
            }
            Engine.SendToObject(collider.gameObject, message, argument);
            if (body != null && body.gameObject != collider.gameObject)
            {
                Engine.SendToObject(body.gameObject, message, argument);
            }
        }
    }
}
