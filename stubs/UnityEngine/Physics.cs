// A stand-in for the Unity engine: colliders as axis-aligned boxes, rays against them,
// and rigid bodies with gravity, forces, contacts that push out and stop, and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        internal float Min(int axis) => Axis(center, axis) - Axis(extents, axis);
        internal float Max(int axis) => Axis(center, axis) + Axis(extents, axis);

        internal static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    // Bounds are the box round position + center; rotation and scale are left out.
    public abstract class Collider : Component
    {
        public Vector3 center;

        public abstract Bounds bounds { get; }
    }

    public class CapsuleCollider : Collider
    {
        public float height;
        public float radius;

        public override Bounds bounds =>
            new Bounds { center = transform.position + center, extents = new Vector3(radius, Math.Max(height / 2f, radius), radius) };
    }

    public class BoxCollider : Collider
    {
        public Vector3 size;

        public override Bounds bounds => new Bounds { center = transform.position + center, extents = size / 2f };
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        internal HashSet<Collider> contacts = new HashSet<Collider>();

        /// <summary>
        /// Changes velocity at once and offers only two modes; Unity applies forces at its next
        /// physics step and also has Acceleration and VelocityChange.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Time.deltaTime);
    }

    public class Collision
    {
        internal Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // Whether the ray enters, between 0 and maxDistance, the bounds of a live collider on a layer in the mask;
        // a collider that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~0)
        {
            // The hit carries no data in this stub; Unity fills in the point, normal, distance and
            // collider.
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            foreach (Collider collider in Engine.Components<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Bounds b = collider.bounds;
                float enter = 0f;
                float exit = maxDistance;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Bounds.Axis(origin, axis);
                    float step = Bounds.Axis(d, axis);
                    inside &= o > b.Min(axis) && o < b.Max(axis);
                    if (step == 0f)
                    {
                        exit = o < b.Min(axis) || o > b.Max(axis) ? -1f : exit;
                        continue;
                    }
                    float t1 = (b.Min(axis) - o) / step;
                    float t2 = (b.Max(axis) - o) / step;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (!inside && enter <= exit)
                {
                    return true;
                }
            }
            return false;
        }

        // Each live body: gravity, then position += velocity * deltaTime; an overlap with another live collider
        // pushes it out along the axis of least overlap and stops it. Contacts that begin or end are sent.
        internal static void Step(float deltaTime)
        {
            List<Collider> colliders = Engine.Components<Collider>();
            foreach (Rigidbody body in Engine.Components<Rigidbody>())
            {
                if (body.useGravity)
                {
                    body.velocity += gravity * deltaTime;
                }
                body.transform.position += body.velocity * deltaTime;
                var touching = new HashSet<Collider>();
                foreach (Collider own in colliders.Where(c => c.gameObject == body.gameObject))
                {
                    touching.UnionWith(colliders.Where(other => other.gameObject != body.gameObject && PushOut(body, own, other)));
                }
                Send(body, touching.Except(body.contacts), "OnCollisionEnter");
                Send(body, body.contacts.Except(touching), "OnCollisionExit");
                body.contacts = touching;
            }
        }

        private static bool PushOut(Rigidbody body, Collider own, Collider other)
        {
            Bounds a = own.bounds;
            Bounds b = other.bounds;
            float[] push = new float[3];
            float least = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float overlap = Math.Min(a.Max(axis), b.Max(axis)) - Math.Max(a.Min(axis), b.Min(axis));
                if (overlap <= 0f)
                {
                    return false;
                }
                if (overlap < least)
                {
                    least = overlap;
                    Array.Clear(push);
                    push[axis] = Bounds.Axis(a.center, axis) < Bounds.Axis(b.center, axis) ? -overlap : overlap;
                }
            }
            body.transform.position += new Vector3(push[0], push[1], push[2]);
            // Any contact here stops the body completely, even when it is only sliding along the
            // other collider; Unity's solver cancels only the motion into the contact and applies
            // friction and bounce.
            body.velocity = Vector3.zero;
            return true;
        }

        private static void Send(Rigidbody body, IEnumerable<Collider> colliders, string message)
        {
            foreach (Collider collider in colliders.ToList())
            {
                foreach (MonoBehaviour behaviour in body.gameObject.components.OfType<MonoBehaviour>())
                {
                    // Messages go only to the body's own behaviours; Unity sends them to the other
                    // object as well, and also sends OnCollisionStay each step while the two are
                    // touching.
                    Engine.Send(behaviour, message, new Collision(collider));
                }
            }
        }
    }
}
