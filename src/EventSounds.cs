/*
 * Plays a sound at this object's position for three game-wide events: a ghost event failing, a
 * level up and game over. Handlers are added in OnEnable and removed in OnDisable, so while this
 * component is disabled no sound plays.
 */
using UnityEngine;
using WeldaVik.Utility;

public class EventSounds : MonoBehaviour
{
    [SerializeField]
    private SoundEffect m_FailSfx;

    [SerializeField]
    private SoundEffect m_GameOverSfx;

    [SerializeField]
    private SoundEffect m_LevelUpSfx;

    private Transform m_Transform;

    private void Awake() {
        m_Transform = this.transform;
    }

    private void OnEnable() {
        EventManager.StartListening<GhostEventSource>(EventID.GhostEventFail, OnFail);
        EventManager.StartListening(EventID.LevelUp, OnLevelUp);
        EventManager.StartListening(EventID.GameOver, OnGameOver);
    }

    private void OnDisable() {
        EventManager.StopListening<GhostEventSource>(EventID.GhostEventFail, OnFail);
        EventManager.StopListening(EventID.LevelUp, OnLevelUp);
        EventManager.StopListening(EventID.GameOver, OnGameOver);
    }

    /// <summary>
    /// The parameter only matches the event's GhostEventSource payload; the sound plays at this
    /// object, not at the failing source.
    /// </summary>
    private void OnFail(GhostEventSource source) {
        m_FailSfx.Play(m_Transform.position);
    }

    private void OnLevelUp() {
        m_LevelUpSfx.Play(m_Transform.position);
    }

    private void OnGameOver() {
        m_GameOverSfx.Play(m_Transform.position);
    }
}
