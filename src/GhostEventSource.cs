/*
 * Base for anything that hosts a ghost event: it registers with GameManager in Start, and
 * StartEvent schedules SendFail after the level's event duration to raise GhostEventFail.
 */
using UnityEngine;
using WeldaVik.Utility;

public abstract class GhostEventSource : MonoBehaviour
{
    [SerializeField]
    private int m_Points;

    public int Points => m_Points;

    /// <summary>
    /// Subclasses that override Start must call this, or the source is never offered for random
    /// events.
    /// </summary>
    protected virtual void Start() {
        ServiceLocator.Get<GameManager>().ProvideEventSource(this);
    }

    public virtual void StartEvent() {
        GameManager gm = ServiceLocator.Get<GameManager>();
        Invoke("SendFail", gm.Settings.GetEventDuration(gm.Level));
    }

    private void SendFail() {
        EventManager.TriggerEvent(EventID.GhostEventFail, this);
    }
}
