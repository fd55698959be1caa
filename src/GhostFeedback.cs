/*
 * Shows a ghost popup by activating the sprite child, firing the animator's Popup trigger and
 * playing a spawn sound. IsVisible reports whether that sprite object is active in the hierarchy.
 */
using UnityEngine;

public class GhostFeedback : MonoBehaviour {
    [SerializeField]
    private GameObject m_SpriteObj;
    [SerializeField]
    private SoundEffect m_SpawnSfx;

    private Animator m_Animator;

    public Transform TransformComponent { get; private set; }

    public bool IsVisible => m_SpriteObj.activeInHierarchy;

    private void Awake() {
        m_Animator = GetComponent<Animator>();
        TransformComponent = transform;
    }

    public void Popup() {
        m_SpriteObj.SetActive(true);
        m_Animator.SetTrigger("Popup");
        m_SpawnSfx.Play(TransformComponent.position);
    }
}
