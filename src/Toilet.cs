/*
 * A ghost event source that breaks when its event starts: it swaps to the closed sprite and spawns
 * a ghost at its position. A player who interacts while it is broken is frozen and given a
 * button-mash task. The handler built for that task repairs the toilet, reports success through
 * EventManager and wakes the player.
 */
using UnityEngine;

using WeldaVik.Utility;
using Input = UnityEngine.Input;

public class Toilet : GhostEventSource, IInteractable
{
    [SerializeField]
    private int m_RequiredButtonHits;
    [SerializeField]
    private float m_ButtonHitDepleteDelay;
    [SerializeField]
    private GameObject m_OpenSprite;

    [SerializeField]
    private GameObject m_ClosedSprite;

    private AudioSource m_AudioSource;
    private bool m_IsBroken;
    private bool m_IsRepairing;

    protected virtual void Awake()
    {
       this.m_AudioSource = this.GetComponentInChildren<AudioSource>();
    }

    public void Interact(PlayerController actor)
    {
        // m_IsRepairing keeps a second player from starting a repair that is already under way.
        if(!this.m_IsBroken || this.m_IsRepairing)
        {
            return;
        }

        this.m_IsRepairing = true;

        // Freezing the player blocks its Interact and Grab until the handler wakes it.
        actor.Sleep();

        // Multicast order means Repair runs before the player wakes.
        Callback handler = Repair;
        handler += actor.WakeUp;
        actor.ButtonMashSprite.SetActive(true);

        this.m_AudioSource?.Play();
        ServiceLocator.Get<InputHandler>().RequireButtonMash(actor.Index, this.m_RequiredButtonHits, this.m_ButtonHitDepleteDelay, handler);
    }

    public override void StartEvent()
    {
        base.StartEvent();

        this.m_OpenSprite.SetActive(false);
        this.m_ClosedSprite.SetActive(true);
        this.m_IsBroken = true;

        ServiceLocator.Get<GhostSpawner>().SpawnAt(this.transform.position);
    }

    protected virtual void Repair()
    {
        this.m_IsBroken = false;
        this.m_IsRepairing = false;
        this.m_OpenSprite.SetActive(true);
        this.m_ClosedSprite.SetActive(false);

        this.m_AudioSource?.Stop();

        // Listeners must subscribe with Callback<GhostEventSource>, because EventManager matches
        // handlers on delegate type.
        EventManager.TriggerEvent<GhostEventSource>(EventID.GhostEventSuccess, this);
    }
}
