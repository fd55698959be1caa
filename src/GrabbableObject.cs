/*
 * Base for objects a grabber can carry. Grabbing attaches the object through a FixedJoint2D to the
 * grabber's rigidbody and makes it dynamic; leaving detaches it, makes it kinematic and zeroes its
 * velocity.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class GrabbableObject : MonoBehaviour, IGrabbable
{
    private FixedJoint2D m_Joint;
    private Rigidbody2D m_RigidbodyComponent;

    public bool CanBeGrabbed { get; private set; } = true;

    private void Awake() {
        // A FixedJoint2D must be on this same object; only the Rigidbody2D is enforced by the
        // attribute.
        m_Joint = GetComponent<FixedJoint2D>();
        m_RigidbodyComponent = GetComponent<Rigidbody2D>();
    }

    public virtual void OnGrab(IGrabber grabber)
    {
        // Stays false while held, which lets the dispenser skip held instances.
        CanBeGrabbed = false;

        m_Joint.connectedBody = grabber.RigidbodyComponent;
        m_Joint.enabled = true;
        m_RigidbodyComponent.isKinematic = false;
    }

    public virtual void OnLeave(IGrabber grabber)
    {
        CanBeGrabbed = true;

        m_Joint.enabled = false;
        m_RigidbodyComponent.isKinematic = true;
        m_RigidbodyComponent.velocity = Vector2.zero;
    }
}
