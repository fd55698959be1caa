using UnityEngine;

[CreateAssetMenu(menuName = "Sounds/Sound Effect")]
public class SoundEffect : ScriptableObject
{
    [SerializeField]
    AudioClip[] m_Clips;
    [Space, SerializeField]
    float m_MinPitch;
    [SerializeField]
    float m_MaxPitch;
    [Space, SerializeField]
    float m_MinVolume;
    [SerializeField]
    float m_MaxVolume;

    /// <summary>
    /// Shared across all SoundEffect assets; a source counts as free only once it has stopped
    /// playing, and never once its scene has been unloaded.
    /// </summary>
    static ObjectPool<AudioSource> m_SourcesPool = new ObjectPool<AudioSource>((source) => { return source && !source.isPlaying; }, 
                                                                               () => { return new GameObject("AudioSource", typeof(AudioSource)).GetComponent<AudioSource>(); }); 

    public void Play(AudioSource source)
    {
        source.volume = Random.Range(this.m_MinVolume, this.m_MaxVolume);
        source.pitch = Random.Range(this.m_MinPitch, this.m_MaxPitch);
        // Integer Random.Range excludes the upper bound, so any clip index is valid; an empty
        // array throws here.
        source.clip = this.m_Clips[Random.Range(0, this.m_Clips.Length)];
        source.Play();
    }

    public void Play(Vector3 position)
    {
        var source = m_SourcesPool.Get();
        source.transform.position = position;
        Play(source);
    }
}
