using System.Collections;
using UnityEngine;

public class SoundComponent : MonoBehaviour
{
    private Transform m_Transform;
    [SerializeField]
    private float m_StepInterval;
    [SerializeField]
    private SoundEffect m_FootstepsSoundEffect;
    [Space]
    [SerializeField]
    private float m_DragInterval;
    [SerializeField]
    private SoundEffect m_DragSoundEffect;

    private bool m_Moving;

    //Coroutine that is running to play the drag sound after each constant interval.
    private Coroutine m_DragCoroutine;

    private void Awake()
    {
        m_Transform = transform;
    }

    private void Start()
    {
        // Runs for the component's lifetime. Steps play only while m_Moving is set.
        StartCoroutine(FootstepsCoroutine());
    }

    public void SetSpeed(float speed)
    {
        // Any positive speed counts as moving. Zero or negative silences both sounds.
        m_Moving = speed > 0;
    }

    //Call this when dragging starts to play drag sounds at a constant interval while the character moves.
    public void StartDragging()
    {
        // Only the latest handle is kept for StopDragging.
        m_DragCoroutine = StartCoroutine(DragCoroutine());
    }

    //Call this when dragging stops to stop the drag sounds.
    public void StopDragging()
    {
        // StartDragging must have run first so the handle is set.
        StopCoroutine(m_DragCoroutine);
    }

    private IEnumerator FootstepsCoroutine()
    {
        while (Application.isPlaying)
        {
            if (m_Moving)
            {
                m_FootstepsSoundEffect.Play(m_Transform.position);
            }
            // The wait runs even while idle, so the first step after starting to move can lag by
            // up to m_StepInterval.
            yield return new WaitForSeconds(m_StepInterval);
        }
    }

    private IEnumerator DragCoroutine()
    {
        while (Application.isPlaying)
        {
            if (m_Moving)
            {
                m_DragSoundEffect.Play(m_Transform.position);
            }
            yield return new WaitForSeconds(m_DragInterval);
        }
    }
}
