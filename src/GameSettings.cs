/*
 * Holds per-level difficulty tables as an asset. Each getter reads the entry for a 1-based level.
 * Past the end of the table, the three count getters add a floored multiple of their factor to the
 * last entry, while event times and durations keep the last entry. Levels must be 1 or more and
 * every array must hold at least one entry.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game Settings")]
public class GameSettings : ScriptableObject
{
    [Header("Max Events")]

    [SerializeField]
    private int[] m_MaxEvents;

    [SerializeField]
    private float m_MaxEventsFactor;

    [Header("Fail Threshold")]

    [SerializeField]
    private int[] m_FailThreshold;

    [SerializeField]
    private float m_FailThresholdFactor;

    [Header("Score Threshold")]

    [SerializeField]
    private int[] m_ScoreThreshold;

    [SerializeField]
    private float m_ScoreThresholdFactor;

    [Header("Random events")]

    [SerializeField]
    private Vector2[] m_RandomEventTimes;

    [Header("Event duration")]

    [SerializeField]
    private float[] m_EventDuration;

    public int GetMaxEvents(int level) {
        if(level - 1 < m_MaxEvents.Length) return m_MaxEvents[level - 1];
        // With entries {1, 2, 3} and a factor of 0.5, level 4 gives 3 + floor(0.5 × 2) = 4 and
        // level 5 gives 3 + floor(1.5) = 4.
        return m_MaxEvents[m_MaxEvents.Length - 1] + Mathf.FloorToInt(m_MaxEventsFactor * (level - m_MaxEvents.Length + 1));
    }

    /// <summary>
    /// Same extension rule as GetMaxEvents, applied to the fail table and its factor.
    /// </summary>
    public int GetFailThreshold(int level) {
        if(level - 1 < m_FailThreshold.Length) return m_FailThreshold[level - 1];
        return m_FailThreshold[m_FailThreshold.Length - 1] + Mathf.FloorToInt(m_FailThresholdFactor * (level - m_FailThreshold.Length + 1));
    }

    /// <summary>
    /// Same extension rule as GetMaxEvents, applied to the score table and its factor.
    /// </summary>
    public int GetScoreThreshold(int level) {
        if(level - 1 < m_ScoreThreshold.Length) return m_ScoreThreshold[level - 1];
        return m_ScoreThreshold[m_ScoreThreshold.Length - 1] + Mathf.FloorToInt(m_ScoreThresholdFactor * (level - m_ScoreThreshold.Length + 1));
    }

    /// <summary>
    /// x and y are the lower and upper bounds of the random delay between event picks.
    /// </summary>
    public Vector2 GetRandomEventTimes(int level) {
        if(level - 1 < m_RandomEventTimes.Length) return m_RandomEventTimes[level - 1];
        return m_RandomEventTimes[m_RandomEventTimes.Length - 1]; // Last element
    }

    public float GetEventDuration(int level) {
        if(level - 1 < m_EventDuration.Length) return m_EventDuration[level - 1];
        return m_EventDuration[m_EventDuration.Length - 1];
    }
}
