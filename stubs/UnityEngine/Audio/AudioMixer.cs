// Stand-in for UnityEngine.Audio.AudioMixer / AudioMixerGroup / AudioMixerSnapshot (Unity engine): exposed
// parameters keep their values; snapshot transitions only record the current snapshot.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
        readonly List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();
        readonly List<AudioMixerSnapshot> m_Snapshots = new List<AudioMixerSnapshot>();

        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public AudioMixerSnapshot currentSnapshot { get; internal set; }

        public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_Params.TryGetValue(name, out value);
        public bool ClearFloat(string name) => m_Params.Remove(name);

        /// <summary>A mixer without an asset has every group and snapshot that is asked for.</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            var found = m_Groups.Where(g => g.name.Contains(subPath)).ToArray();
            if (found.Length > 0) return found;
            var g = new AudioMixerGroup { name = subPath, audioMixer = this };
            m_Groups.Add(g);
            return new[] { g };
        }
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            var s = m_Snapshots.FirstOrDefault(x => x.name == name);
            if (s == null) m_Snapshots.Add(s = new AudioMixerSnapshot { name = name, audioMixer = this });
            return s;
        }
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            int best = 0;
            for (int i = 1; i < snapshots.Length && i < weights.Length; i++) if (weights[i] > weights[best]) best = i;
            if (snapshots.Length > 0) currentSnapshot = snapshots[best];
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }
        public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.currentSnapshot = this; }
    }
}
