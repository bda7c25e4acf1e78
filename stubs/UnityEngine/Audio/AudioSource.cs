// Stand-in for UnityEngine.AudioSource / AudioListener (Unity engine): no sound; a source is playing until
// its clip's length has passed (a blank clip has length 0), and it reports its values back.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float m_StartedAt = -1f, m_OneShotEnd = -1f;

        public AudioClip clip { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float time
        {
            get => isPlaying ? Time.time - m_StartedAt : 0f;
            set { if (m_StartedAt >= 0f) m_StartedAt = Time.time - value; }
        }
        public bool isPlaying => Time.time < m_OneShotEnd ||
            m_StartedAt >= 0f && Time.time >= m_StartedAt && clip != null && (loop ? clip.length > 0f : Time.time - m_StartedAt < clip.length);

        public void Play() => m_StartedAt = Time.time;
        public void PlayDelayed(float delay) => m_StartedAt = Time.time + delay;
        public void PlayOneShot(AudioClip c) { if (c != null) m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.time + c.length); }
        public void Stop() => m_StartedAt = m_OneShotEnd = -1f;
    }

    public sealed class AudioListener : Behaviour { }
}
