/*
 * Runs a switch-order puzzle. Each StartEvent shuffles the switch ids 0 to m_SequenceLength minus
 * one, turns the feedback lights off and spawns a ghost here. Trigger then walks that order as
 * switches report their ids. A full correct run shows the success color, plays the audio and
 * raises GhostEventSuccess, while a wrong switch after some progress shows the failure color and
 * schedules ResetAttempt.
 */
using System.Collections.Generic;
using WeldaVik.Utility;
using UnityEngine;
using UnityEngine.Experimental.Rendering.LWRP;

public class PowerGenerator : GhostEventSource, ITriggerable
{
    [SerializeField]
    private byte m_SequenceLength = 4;
    [SerializeField]
    private Light2D[] m_FeedbackLights = new Light2D[4];
    [SerializeField]
    private Color m_PressedColor = Color.yellow;
    [SerializeField]
    private Color m_WrongColor = Color.red;
    [SerializeField]
    private Color m_SuccessColor = Color.green;
    [SerializeField]
    private float m_ResetDelay = 1;
    private List<byte> m_Sequence = new List<byte>();
    private AudioSource m_AudioSource;
    // Current position in the sequence
    private int m_SequenceIndex;

    private void Awake()
    {
        m_AudioSource = GetComponent<AudioSource>();
    }

    protected override void Start()
    {
        base.Start();
        // Builds the ids once as 0 to n minus one, for example 0,1,2,3 for the default length of
        // 4; later shuffles only reorder them.
        for (byte i = 0; i < m_SequenceLength; i++)
        {
            m_Sequence.Add(i);
        }
        // An index equal to the length means no attempt is in progress; the StartEvent call below
        // resets it to zero.
        m_SequenceIndex = m_SequenceLength;
        StartEvent();
    }

    public override void StartEvent()
    {
        base.StartEvent();
        ShuffleSequence();
        ResetAttempt();
        ServiceLocator.Get<GhostSpawner>().SpawnAt(transform.position);
        m_AudioSource.Stop();
    }

    /// <summary>
    /// Process activation from a Switch
    /// </summary>
    public void Trigger(byte switchId)
    {
        // Only process activation if in the middle of a successful sequence
        if (m_SequenceIndex < m_SequenceLength)
        {
            // Switch matches sequence
            if (switchId == m_Sequence[m_SequenceIndex])
            {
                // Lights are indexed by switch id, so m_FeedbackLights needs at least
                // m_SequenceLength entries.
                m_FeedbackLights[switchId].color = m_PressedColor;
                m_FeedbackLights[switchId].enabled = true;
                m_SequenceIndex++;
                // The index stays at the length after success, so later presses are ignored until
                // the next StartEvent.
                if (m_SequenceIndex == m_SequenceLength)
                {
                    foreach (Light2D feedbackLight in m_FeedbackLights)
                    {
                        feedbackLight.color = m_SuccessColor;
                    }
                    // Play sound
                    m_AudioSource.Play();
                    // Trigger the completion of the event
                    EventManager.TriggerEvent<GhostEventSource>(EventID.GhostEventSuccess, this);
                }
            } // Switch is not the right one
            else if (m_SequenceIndex > 0)
            {
                // A wrong first press is ignored. After some progress, parking the index at the
                // length blocks input until ResetAttempt runs m_ResetDelay seconds later.
                m_SequenceIndex = m_SequenceLength;
                // Trigger failure lights
                foreach (Light2D feedbackLight in m_FeedbackLights)
                {
                    feedbackLight.color = m_WrongColor;
                }
                // Invoke finds the method by its name string, so renaming ResetAttempt breaks the
                // reset.
                Invoke("ResetAttempt", m_ResetDelay);
            }
        }
    }
    private void ShuffleSequence()
    {
        List<byte> unusedIndex = new List<byte>(m_Sequence);
        m_Sequence.Clear();
        while (unusedIndex.Count > 0)
        {
            // The int overload excludes the upper bound, so each pass moves one remaining id at
            // random; for example, picking 2 from 0,1,2,3 leaves 0,1,3.
            int remainingIdx = Random.Range(0, unusedIndex.Count);
            m_Sequence.Add(unusedIndex[remainingIdx]);
            unusedIndex.RemoveAt(remainingIdx);
        }
    }

    /// <summary>
    /// Reset progress on the sequence
    /// </summary>
    private void ResetAttempt()
    {
        m_SequenceIndex = 0;
        foreach (Light2D feedbackLight in m_FeedbackLights)
        {
            feedbackLight.enabled = false;
        }
    }
}
