/*
 * Each time a player interacts, flips its sprite between the first two entries, plays an optional
 * sound at its position and calls the ITriggerable found on the linked object with this switch's
 * id.
 */
using UnityEngine;

public class Switch : MonoBehaviour, IInteractable
{
    [SerializeField]
    private byte m_SwitchId;
    [SerializeField]
    private GameObject m_LinkedObject;
    [SerializeField]
    private SoundEffect m_InteractionSound;
    [SerializeField]
    private Sprite[] m_Sprites;
    private int m_SpriteIndex;
    private SpriteRenderer m_Renderer;
    private ITriggerable m_LinkedTriggerable;
    
    private void Awake()
    {
        this.m_Renderer = this.GetComponentInChildren<SpriteRenderer>();
        // Searches the linked object itself first, then its children.
        this.m_LinkedTriggerable = this.m_LinkedObject.GetComponentInChildren<ITriggerable>();

        if(this.m_LinkedTriggerable == null)
        {
            Debug.LogError(this.name.ToUpper() + ": provided object " + this.m_LinkedObject.name + " has not Triggerable component. Disabling.");
            // An inactive switch drops out of physics overlaps, so no player can reach Interact
            // without a receiver.
            this.gameObject.SetActive(false);
        }
    }

    public void Interact(PlayerController actor)
    {
        if(this.m_Sprites.Length > 1)
        {
            // Alternates between 0 and 1; sprites past the second are never shown.
            this.m_SpriteIndex = this.m_SpriteIndex != 0 ? 0 : 1;
            this.m_Renderer.sprite = this.m_Sprites[m_SpriteIndex];
        }

        m_InteractionSound?.Play(this.transform.position);
        this.m_LinkedTriggerable.Trigger(this.m_SwitchId);
    }
}
