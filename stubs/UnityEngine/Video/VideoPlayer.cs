// Stand-in for UnityEngine.Video.VideoPlayer (Unity engine): no video decoding; a played video ends at once
// (loopPointReached is raised on the next frame) and the player reports its values back.
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        AudioSource m_AudioTarget;
        bool m_Playing;
        int m_PlayId;

        public string url { get; set; }
        public RenderTexture targetTexture { get; set; }
        public event EventHandler loopPointReached;

        public AudioSource GetTargetAudioSource(ushort trackIndex) => m_AudioTarget ??= GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
        public void Play()
        {
            m_Playing = true;
            int id = ++m_PlayId;
            Host.AddFrameHook(() =>
            {
                if (id != m_PlayId || !m_Playing) return false;
                m_PlayId++;
                m_Playing = false;
                loopPointReached?.Invoke(this);
                return false;
            });
        }
        public void Stop() => m_Playing = false;
    }
}
