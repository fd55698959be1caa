/*
 * A light that toggles each time it is triggered and may also ask GameManager to start a ghost
 * event on it. Starting the event breaks the bulb: the light goes off, the broken sprite shows, a
 * ghost pops up and the fail timer starts. A player who interacts with a broken bulb is put to
 * sleep and must complete a stick rotation. The combined callback then repairs the bulb, raising
 * GhostEventSuccess, and wakes the player.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.LWRP;
using WeldaVik.Utility;

public class LightBulb : GhostEventSource, ITriggerable, IInteractable
{
    [Range(0.0f, 1.0f)]
    [SerializeField]
    private float m_BreakChance;
    
    [SerializeField]
    private SoundEffect m_ScrewSound;
    
    [SerializeField]
    private Sprite m_NormalSprite;
    [SerializeField]
    private Sprite m_BrokenSprite;

    private Light2D m_Light;
    private bool m_IsBroken, m_IsRepairing;
    private SpriteRenderer m_SpriteRenderer;

    private void Awake() {
        m_Light = GetComponentInChildren<Light2D>();
        m_SpriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    public void Trigger(byte triggerId) {
        if(!m_IsBroken) {
            // Random.Range with floats includes both ends, so a chance of 1 always asks for an
            // event.
            if(Random.Range(0.0f, 1.0f) <= m_BreakChance) {
                EventManager.TriggerEvent<GhostEventSource>(EventID.GhostEventStart, this);
                // StartEvent sets m_IsBroken; if it is already true here, the light stays off
                // instead of being toggled back on.
                if(m_IsBroken) return;
            }

            m_Light.enabled = !m_Light.enabled;
        }
    }

    public void Interact(PlayerController actor) {
        // m_IsRepairing blocks a second rotation minigame while one is still running.
        if(m_IsBroken && !m_IsRepairing) {
            m_IsRepairing = true;
            actor.Sleep();
            // The delegates run in the order they were added, so Repair runs before the player
            // wakes.
            Callback handler = Repair;
            handler += actor.WakeUp;
            actor.StickRotationSprite.SetActive(true);
            ServiceLocator.Get<InputHandler>().RequireStickRotation(actor.Index, handler);
        }
    }

    public override void StartEvent() {
        base.StartEvent();

        m_IsBroken = true;
        m_Light.enabled = false;
        m_SpriteRenderer.sprite = m_BrokenSprite;

        ServiceLocator.Get<GhostSpawner>().SpawnAt(transform.position);
    }

    private void Repair() {
        m_IsBroken = false;
        m_IsRepairing = false;
        m_Light.enabled = true;
        m_ScrewSound?.Play(transform.position);
        m_SpriteRenderer.sprite = m_NormalSprite;
        
        EventManager.TriggerEvent<GhostEventSource>(EventID.GhostEventSuccess, this);
    }
}
