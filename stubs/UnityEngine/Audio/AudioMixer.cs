// Stand-in for UnityEngine.Audio.AudioMixer / AudioMixerGroup / AudioMixerSnapshot (Unity engine): groups
// and snapshots are found by name; there is no audio output, so snapshot transitions change nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();
        readonly List<AudioMixerSnapshot> m_Snapshots = new List<AudioMixerSnapshot>();

        /// <summary>A mixer without an asset has every group and snapshot that is asked for.</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            var found = m_Groups.Where(g => g.name.Contains(subPath)).ToArray();
            if (found.Length > 0) return found;
            var g = new AudioMixerGroup { name = subPath };
            m_Groups.Add(g);
            return new[] { g };
        }
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            var s = m_Snapshots.FirstOrDefault(x => x.name == name);
            if (s == null) m_Snapshots.Add(s = new AudioMixerSnapshot { name = name });
            return s;
        }
        /// <summary>There is no audio output to mix.</summary>
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) { }
    }

    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixerSnapshot : Object
    {
    }
}
