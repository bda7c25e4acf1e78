// Stand-in for UnityEngine.Animator / AnimatorStateInfo / AnimatorClipInfo / StateMachineBehaviour /
// Animation / AnimationState (Unity engine): no playback; parameters are kept by name/hash, Play/CrossFade
// (and a trigger, or an integer parameter that the view's transitions name) set the current state, state
// behaviours hear enter/exit, and the values are reported back.
// The clips' events, which Unity reads from the clip assets, are data in the view: entering a state
// calls the methods listed for it on the object's behaviours.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_Name;
        internal float m_Length, m_NormalizedTime, m_Speed;
        public float normalizedTime => m_NormalizedTime;
        public bool IsName(string name) => Animator.StringToHash(name) == m_Name || Animator.StringToHash("Base Layer." + name) == m_Name;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        readonly List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();
        string m_State = "";
        int m_StateHash = StringToHash("");
        float m_StateStart;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (var ch in name ?? "") h = (h ^ ch) * 16777619;
                return h;
            }
        }

        /// <summary>
        /// The events of the controller's clips, as "State:Method" or "State:Method@seconds": entering
        /// the state calls Method, with no argument, on every behaviour of this object that has it,
        /// that many seconds later (by default in the next frame), paused or not.
        /// </summary>
        [SerializeField] List<string> clipEvents = new List<string>();

        /// <summary>The controller's exit transitions, as "State>Next": a state goes on to Next once its clip has
        /// played, at once as its clip is blank.</summary>
        [SerializeField] List<string> exitStates = new List<string>();

        /// <summary>The controller's transitions on an integer parameter, as "State>Next?Name=value": setting the
        /// parameter to that value while in State goes on to Next.</summary>
        [SerializeField] List<string> paramStates = new List<string>();

        /// <summary>The state entered each time the animator starts playing (its object turns active).</summary>
        [SerializeField] string defaultState;

        static readonly List<(Animator animator, string method, int frame, float at)> s_ClipEvents = new List<(Animator, string, int, float)>();
        [NonSerialized] bool m_Playing;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) => m_Params[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => m_Params[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => m_Params.TryGetValue(id, out var v) && v is bool b && b;
        public void SetFloat(int id, float value) => m_Params[id] = value;
        public float GetFloat(int id) => m_Params.TryGetValue(id, out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value)
        {
            m_Params[StringToHash(name)] = value;
            string next = paramStates.Find(e => e.StartsWith(m_State + ">") && e.EndsWith("?" + name + "=" + value));
            if (next != null) Play(next.Substring(m_State.Length + 1, next.IndexOf('?') - m_State.Length - 1));
        }
        /// <summary>With no controller asset to read, a trigger leads to the state of the same name (as the
        /// UI animators' Show/Close/Normal triggers do) and is used up.</summary>
        public void SetTrigger(string name) => Enter(name, StringToHash(name));
        public void SetTrigger(int id) => Enter("", id);
        public void ResetTrigger(string name) => m_Params.Remove(StringToHash(name));
        public void ResetTrigger(int id) => m_Params.Remove(id);

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => Enter(stateName, StringToHash(stateName));

        /// <summary>Leaves the current state and enters the next one, telling the state behaviours.</summary>
        void Enter(string name, int hash)
        {
            var old = GetCurrentAnimatorStateInfo(0);
            foreach (var b in m_Behaviours.ToArray()) b.OnStateExit(this, old, 0);
            m_State = name; m_StateHash = hash; m_StateStart = Time.time;
            var now = GetCurrentAnimatorStateInfo(0);
            foreach (var b in m_Behaviours.ToArray()) b.OnStateEnter(this, now, 0);
            foreach (var entry in clipEvents)
            {
                int colon = entry.IndexOf(':'), at = entry.IndexOf('@');
                if (colon <= 0 || entry.Substring(0, colon) != name) continue;
                string method = at > colon ? entry.Substring(colon + 1, at - colon - 1) : entry.Substring(colon + 1);
                float delay = at > colon ? float.Parse(entry.Substring(at + 1), System.Globalization.CultureInfo.InvariantCulture) : 0f;
                s_ClipEvents.Add((this, method, Time.frameCount + 1, Time.unscaledTime + delay));
            }
            string exit = exitStates.Find(e => e.StartsWith(name + ">"));
            if (exit != null) Play(exit.Substring(name.Length + 1));
        }

        /// <summary>Enters the default state when the animator starts playing.</summary>
        internal void RefreshState()
        {
            bool playing = isActiveAndEnabled;
            if (playing && !m_Playing && !string.IsNullOrEmpty(defaultState)) Enter(defaultState, StringToHash(defaultState));
            m_Playing = playing;
        }

        internal static bool ClipEventsPending => s_ClipEvents.Count > 0;

        internal static void ClearClipEvents() => s_ClipEvents.Clear();

        /// <summary>Calls the clip events that are due.</summary>
        internal static void RunClipEvents()
        {
            foreach (var e in s_ClipEvents.ToArray())
            {
                if (Object.IsAlive(e.animator) && (Time.frameCount < e.frame || Time.unscaledTime < e.at)) continue;
                s_ClipEvents.Remove(e);
                if (!Object.IsAlive(e.animator)) continue;
                foreach (var mb in e.animator.GetComponents<MonoBehaviour>())
                    mb.Call(MonoBehaviour.FindMethod(mb.GetType(), e.method));
            }
        }
        public void Rebind() { m_Params.Clear(); m_State = ""; m_StateHash = StringToHash(""); }

        /// <summary>The current state's clip: the override controller's clip for it, else a blank clip named after it.</summary>
        AnimationClip Clip => m_State.Length == 0 ? null : (runtimeAnimatorController as AnimatorOverrideController)?[m_State] ?? new AnimationClip { name = m_State };

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float len = Clip?.length ?? 0f;
            return new AnimatorStateInfo
            {
                m_Name = m_StateHash, m_Length = len, m_Speed = speed,
                m_NormalizedTime = len > 0f ? (Time.time - m_StateStart) * speed / len : 1f,
            };
        }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            Clip is AnimationClip c ? new[] { new AnimatorClipInfo { clip = c } } : new AnimatorClipInfo[0];
        /// <summary>The controller's states carry whatever behaviour is asked for (there is no controller asset to read).</summary>
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            var b = m_Behaviours.OfType<T>().FirstOrDefault();
            if (b == null && runtimeAnimatorController != null && !typeof(T).IsAbstract) m_Behaviours.Add(b = ScriptableObject.CreateInstance<T>());
            return b;
        }
    }

    public sealed class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float length => clip.length;
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }
    public enum QueueMode { CompleteOthers, PlayNow }

    /// <summary>Legacy Animation: a state per clip name (a blank clip when there is no art); the last played
    /// state plays until its clip's length has passed.</summary>
    public sealed class Animation : Behaviour, System.Collections.IEnumerable
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        AnimationState m_Playing;
        float m_Started;

        public AnimationCullingType cullingType { get; set; }
        public bool isPlaying => m_Playing != null && Time.time - m_Started < m_Playing.length / Mathf.Max(m_Playing.speed, 1E-6f);
        public AnimationState this[string name]
        {
            get
            {
                if (!m_States.TryGetValue(name, out var s)) m_States[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                return s;
            }
        }

        public System.Collections.IEnumerator GetEnumerator() => m_States.Values.ToList().GetEnumerator();
        public bool Play(string animation) { m_Playing = this[animation]; m_Started = Time.time; return true; }
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers)
        {
            if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
            return this[animation];
        }
    }
}
