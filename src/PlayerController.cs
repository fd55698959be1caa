/*
 * Drives a top-down 2D player. An outside caller sets a desired velocity, and each physics step
 * writes it to the rigidbody, feeds its speed to the animation and sound components, and snaps the
 * facing direction to the dominant axis. Interact and Grab both probe one box laid out in front of
 * the player along that facing. Grab toggles between holding one IGrabbable and releasing it.
 * Sleep freezes the body and ignores Interact and Grab until WakeUp restores it; Awake must run
 * first so the cached components exist.
 */
using UnityEngine;

using WeldaVik.Utility;

public class PlayerController : MonoBehaviour, IGrabber
{
    [SerializeField]
    private float m_MovementSpeed;
    [SerializeField]
    private Vector2 m_InteractionBoxSize;
    [SerializeField]
    private LayerMask m_InteractionMask;
    [SerializeField]
    private GameObject m_StickRotationSprite;
    [SerializeField]
    private GameObject m_ButtonMashSprite;

    // Components & assets
    public Transform TransformComponent { get; private set; }
    public Rigidbody2D RigidbodyComponent { get; private set; }
    private AnimationComponent m_AnimationComponent;
    private SoundComponent m_SoundComponent;

    // State
    public GameObject StickRotationSprite => m_StickRotationSprite;
    public GameObject ButtonMashSprite => m_ButtonMashSprite;

    private Vector2 m_Velocity; // Current velocty of pawn
    /// <summary>
    /// Starts as zero until the first movement, so before then the interaction box is centred on
    /// the player with no rotation.
    /// </summary>
    private Vector2 m_FacingDirection; // Direction pawn is faving in
    /// <summary>
    /// Toilet passes this to the input handler to say which player must button-mash.
    /// </summary>
    public int Index { get; set; }
    private IGrabbable m_GrabbedObj;
    /// <summary>
    /// Set by Sleep and cleared by WakeUp; while true, Interact and Grab return at once.
    /// </summary>
    private bool m_IsAsleep;

    private void Awake()
    {
        this.TransformComponent = this.transform;
        this.RigidbodyComponent = this.GetComponent<Rigidbody2D>();
        this.m_AnimationComponent = this.GetComponent<AnimationComponent>();
        this.m_SoundComponent = this.GetComponent<SoundComponent>();
    }

    void FixedUpdate()
    {
        // Rewritten every physics step, so velocity from collisions or other forces does not carry
        // over to the next step.
        this.RigidbodyComponent.velocity = this.m_Velocity;

        float speed = m_Velocity.magnitude;
        m_AnimationComponent.SetSpeed(speed);
        m_SoundComponent.SetSpeed(speed);

        if (this.m_Velocity != Vector2.zero)
        {
            // Ties go horizontal: (0.6, -0.8) gives down, and (0.5, 0.5) gives right.
            this.m_FacingDirection = Mathf.Abs(m_Velocity.x) >= Mathf.Abs(m_Velocity.y) ? Vector2.right * Mathf.Sign(m_Velocity.x) : Vector2.up * Mathf.Sign(m_Velocity.y);
            this.m_AnimationComponent.SetFacing(this.m_FacingDirection);
        }
    }

    private void Update()
    {
        Debug.DrawRay(RigidbodyComponent.position, this.m_FacingDirection, Color.green);
    }

    public void SetVelocity(Vector2 dir)
    {
        // Caps the input length at 1 before scaling: (3, 4) and (0.6, 0.8) both give full speed
        // along (0.6, 0.8), (0.3, 0.4) gives half speed, and zero stops the player.
        this.m_Velocity = dir.normalized * Mathf.Min(dir.magnitude, 1) * this.m_MovementSpeed;
    }

    public void Interact()
    {
        if(this.m_IsAsleep)
        {
            return;
        }

        // The centre sits half the box width ahead and the box is rotated to the facing, so x is
        // its depth along the facing; only one collider is returned.
        var col = Physics2D.OverlapBox(this.RigidbodyComponent.position + this.m_FacingDirection * this.m_InteractionBoxSize.x / 2, this.m_InteractionBoxSize, Vector2.SignedAngle(Vector2.right, this.m_FacingDirection), this.m_InteractionMask);
        
        if(col)
        {
            col.GetComponent<IInteractable>()?.Interact(this);
        }
    }

    public void Grab()
    {
        if(this.m_IsAsleep)
        {
            return;
        }

        // With nothing held this tries to pick up; with something held it drops it, whatever is in
        // front.
        if(this.m_GrabbedObj == null)
        { 
            var col = Physics2D.OverlapBox(this.RigidbodyComponent.position + this.m_FacingDirection * this.m_InteractionBoxSize.x / 2, this.m_InteractionBoxSize, Vector2.SignedAngle(Vector2.right, this.m_FacingDirection), this.m_InteractionMask);
            if(col)
            {
                var grabbable = col.GetComponent<IGrabbable>();
                if(grabbable != null)
                {
                    Grab(grabbable);
                }
            }
        }
        else
        {
            this.m_GrabbedObj.OnLeave(this);
            this.m_GrabbedObj = null;
            this.m_SoundComponent.StopDragging();
        }
    }

    /// <summary>
    /// Objects reporting CanBeGrabbed false are ignored without sound or state change. An object
    /// already held is left first.
    /// </summary>
    public void Grab(IGrabbable grabbable)
    {
        if(grabbable.CanBeGrabbed)
        {
            this.m_GrabbedObj?.OnLeave(this);
            this.m_GrabbedObj = grabbable;
            this.m_GrabbedObj.OnGrab(this);
            this.m_SoundComponent.StartDragging();
        }
    }

    public void Sleep()
    {
        this.RigidbodyComponent.Sleep();
        this.m_IsAsleep = true;
        this.m_AnimationComponent.SetSpeed(0);
        this.RigidbodyComponent.isKinematic = true;
        // Disabling the component stops FixedUpdate, so the stored velocity is not reapplied while
        // asleep.
        this.enabled = false;
    }

    public void WakeUp()
    {
        // Hides both input prompts, including the one Toilet shows when a repair starts.
        this.ButtonMashSprite.SetActive(false);
        this.StickRotationSprite.SetActive(false);
        this.m_IsAsleep = false;
        this.RigidbodyComponent.WakeUp();
        this.RigidbodyComponent.isKinematic = false;
        this.enabled = true;
    }
}
