/*
 * Runs the game loop: it spawns the players and an input handler, keeps lists of available and
 * active ghost event sources, and starts random events on a timer whose interval depends on the
 * level. Sources register as available, move to active when their event starts and back on
 * success. Failures raise FailCount until the level's threshold ends the game, and points left
 * over after a level up carry into the next level. Setting Level or FailCount raises an event with
 * the new values.
 */
using System.Collections.Generic;
using UnityEngine;
using WeldaVik.Utility;

public class GameManager : MonoBehaviour {
    [SerializeField]
    private GameSettings m_Settings;

    [SerializeField]
    private PlayerController[] m_PlayerPrefabs = new PlayerController[2];
    [SerializeField]
    private Transform[] m_PlayerSpawnPoints = new Transform[2];

    /// <summary>
    /// ChangeEventSourceAvailable moves a source from one list to the other, so a source is meant
    /// to sit in only one list at a time.
    /// </summary>
    private List<GhostEventSource> m_AvailableSources = new List<GhostEventSource>();
    private List<GhostEventSource> m_ActiveSources = new List<GhostEventSource>();

    /// <summary>
    /// m_Score counts points earned since the last level up, not the total.
    /// </summary>
    private int m_Level, m_FailCount, m_Score;

    private PlayerController[] m_Players;

    public int Level {
        get => m_Level;
        set {
            m_Level = value;
            EventManager.TriggerEvent(EventID.LevelChanged, m_Level);
        }
    }

    /// <summary>
    /// For example, if level 1 allows 2 events and 2 are active, a third start is refused until one
    /// succeeds.
    /// </summary>
    public bool CanStartGhostEvent => m_ActiveSources.Count < m_Settings.GetMaxEvents(Level);
    public GameSettings Settings => m_Settings;

    public int FailCount {
        get => m_FailCount;
        private set {
            m_FailCount = value;
            // The current level's threshold is sent with the count so listeners can show progress
            // toward game over.
            EventManager.TriggerEvent(EventID.FailsChanged, m_FailCount, m_Settings.GetFailThreshold(Level));
        }
    }

    private void Awake() {
        // Registered in Awake so that event sources can look it up from their Start methods.
        ServiceLocator.Provide(this);

        // Spawn players
        int numPlayers = m_PlayerSpawnPoints.Length;
        m_Players = new PlayerController[numPlayers];

        for(int i = 0; i < numPlayers; i++) {
            m_Players[i] = Instantiate(m_PlayerPrefabs[i], m_PlayerSpawnPoints[i].position, Quaternion.identity);
            // The index selects this player's entries in the Controls name arrays.
            m_Players[i].Index = i;
        }

        // Spawn input handler
        GameObject inputObj = new GameObject("Input Handler", typeof(InputHandler));
        InputHandler inputHandler = inputObj.GetComponent<InputHandler>();
        inputHandler.SetPlayers(m_Players);
    }

    void OnEnable() {
        EventManager.StartListening<GhostEventSource>(EventID.GhostEventStart, OnGhostEventStart);
        EventManager.StartListening<GhostEventSource>(EventID.GhostEventSuccess, OnGhostEventSuccess);
        EventManager.StartListening<GhostEventSource>(EventID.GhostEventFail, OnGhostEventFail);
    }

    void OnDisable() {
        EventManager.StopListening<GhostEventSource>(EventID.GhostEventStart, OnGhostEventStart);
        EventManager.StopListening<GhostEventSource>(EventID.GhostEventSuccess, OnGhostEventSuccess);
        EventManager.StopListening<GhostEventSource>(EventID.GhostEventFail, OnGhostEventFail);
    }

    void Start() {
        // Set in Start rather than Awake so listeners that subscribed in OnEnable receive the
        // first LevelChanged and FailsChanged events.
        Level = 1;
        FailCount = 0;
        Vector2 t = m_Settings.GetRandomEventTimes(Level);
        Invoke("StartRandomEvent", Random.Range(t.x, t.y));

        // Raised in Start, after every scene object's OnEnable, so CameraController is already
        // listening.
        EventManager.TriggerEvent<PlayerController[]>(EventID.PlayersInstantiated, m_Players);
    }

    /// <summary>
    /// Reschedules itself whether or not a source started, so the loop runs until CancelInvoke
    /// stops it.
    /// </summary>
    private void StartRandomEvent() {
        int numAvailableSources = m_AvailableSources.Count;
        if(numAvailableSources > 0 && CanStartGhostEvent) {
            GhostEventSource source = m_AvailableSources[Random.Range(0, numAvailableSources)];
            ChangeEventSourceAvailable(source, false);
            source.StartEvent();
        }

        // The delay range is read again at the current level, so a level up changes the pace from
        // the next pick onward.
        Vector2 t = m_Settings.GetRandomEventTimes(Level);
        Invoke("StartRandomEvent", Random.Range(t.x, t.y));
    }

    /// <summary>
    /// Sources raise GhostEventStart themselves; at the cap the request is dropped and the source
    /// stays available.
    /// </summary>
    private void OnGhostEventStart(GhostEventSource source) {
        if(CanStartGhostEvent) {
            ChangeEventSourceAvailable(source, false);
            source.StartEvent();
        }
    }

    /// <summary>
    /// A failed source stays in the active list until its repair raises GhostEventSuccess.
    /// </summary>
    private void OnGhostEventFail(GhostEventSource source) {
        FailCount++;
        if(FailCount >= m_Settings.GetFailThreshold(Level)) {
            // CancelInvoke stops the random-event loop, and disabling the component runs
            // OnDisable, which removes the three event handlers.
            CancelInvoke();
            EventManager.TriggerEvent(EventID.GameOver);
            enabled = false;

            // Players go back to sleep
            foreach(PlayerController player in m_Players) {
                player.Sleep();
            }
        }
    }

    private void OnGhostEventSuccess(GhostEventSource source) {
        m_Score += source.Points;
        // Cancels the source's pending fail timer so a repaired event cannot also fail.
        source.CancelInvoke("SendFail");
        ChangeEventSourceAvailable(source, true);

        // At most one level up per success: with a threshold of 10 and a score of 23, one level up
        // leaves 13, and the next threshold is checked only on the next success.
        if(m_Score >= m_Settings.GetScoreThreshold(Level)) {
            LevelUp();
        }
    }

    private void LevelUp() {
        EventManager.TriggerEvent(EventID.LevelUp);
        // Subtracted before Level changes so the old level's threshold is used; a score of 12
        // against a threshold of 10 carries 2 into the next level.
        m_Score -= m_Settings.GetScoreThreshold(Level);
        Level++;
        // Fails start again from zero at each level.
        FailCount = 0;
    }

    public void ProvideEventSource(GhostEventSource source) {
        m_AvailableSources.Add(source);
    }

    public void ChangeEventSourceAvailable(GhostEventSource source, bool available) {
        if(available) {
            m_AvailableSources.Add(source);
            m_ActiveSources.Remove(source);
        } else {
            m_AvailableSources.Remove(source);
            m_ActiveSources.Add(source);
        }
    }
}
