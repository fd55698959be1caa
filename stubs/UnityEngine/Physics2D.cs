// Plain stand-in for the Unity engine: 2D bodies, box colliders, fixed joints and box queries.
// Bodies move by their velocity; there is no gravity and no collision response.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        internal bool m_Awake = true;

        public Vector2 velocity;
        public bool isKinematic;

        public Vector2 position => transform.position;

        public void Sleep()
        {
            m_Awake = false;
            velocity = Vector2.zero;
        }

        public void WakeUp() => m_Awake = true;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override string Describe() => enabled ? "collider" : null;
    }

    /// <summary>Keeps its body at the offset it had from the connected body when it was joined.</summary>
    public class FixedJoint2D : Behaviour
    {
        internal Rigidbody2D m_JoinedTo;
        internal Vector3 m_Offset;

        public Rigidbody2D connectedBody;
    }

    public static class Physics2D
    {
        internal static void Step(float deltaTime)
        {
            FixedJoint2D[] joints = Object.FindObjectsOfType<FixedJoint2D>();
            foreach (FixedJoint2D joint in joints)
            {
                if (!joint.enabled || !joint.connectedBody)
                {
                    joint.m_JoinedTo = null;
                }
                else if (joint.m_JoinedTo != joint.connectedBody)
                {
                    joint.m_JoinedTo = joint.connectedBody;
                    joint.m_Offset = joint.transform.position - joint.connectedBody.transform.position;
                }
            }
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.m_Awake))
            {
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            }
            foreach (FixedJoint2D joint in joints.Where(j => j.m_JoinedTo != null))
            {
                joint.transform.position = joint.m_JoinedTo.transform.position + joint.m_Offset;
            }
        }

        /// <summary>
        /// The first enabled box collider on an active object in the mask that overlaps the box,
        /// turned by the angle, a multiple of 90°.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            if (Math.Abs(Math.Round(angle / 90)) % 2 == 1)
            {
                size = new Vector2(size.y, size.x);
            }
            return Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0
                && Math.Abs(c.transform.position.x - point.x) < (c.size.x + size.x) / 2
                && Math.Abs(c.transform.position.y - point.y) < (c.size.y + size.y) / 2);
        }
    }
}
