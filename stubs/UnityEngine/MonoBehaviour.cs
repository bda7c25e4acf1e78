// Stand-in for UnityEngine.MonoBehaviour (Unity engine): script messages found by reflection (private
// too), coroutines, Invoke. The frame loop that sends Start/Update/LateUpdate/FixedUpdate is in Host.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken, m_OnEnabled, m_Started;

        /// <summary>Reflection cache of the Unity messages a script type declares.</summary>
        internal sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
        }
        static readonly ConcurrentDictionary<Type, Messages> s_Messages = new ConcurrentDictionary<Type, Messages>();
        internal Messages Msg => s_Messages.GetOrAdd(GetType(), t => new Messages
        {
            Awake = FindMethod(t, "Awake"), OnEnable = FindMethod(t, "OnEnable"), Start = FindMethod(t, "Start"),
            Update = FindMethod(t, "Update"), LateUpdate = FindMethod(t, "LateUpdate"), FixedUpdate = FindMethod(t, "FixedUpdate"),
            OnDisable = FindMethod(t, "OnDisable"), OnDestroy = FindMethod(t, "OnDestroy"),
        });

        /// <summary>A parameterless instance method of that name, declared on the script type or a base (private too).</summary>
        internal static MethodInfo FindMethod(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsAbstract && !m.ContainsGenericParameters) return m;
            }
            return null;
        }

        /// <summary>Calls a message; an exception is logged as Unity does, and the loop goes on.</summary>
        internal object Call(MethodInfo m)
        {
            if (m == null) return null;
            try { return m.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, this); }
            return null;
        }

        /// <summary>Runs Awake/OnEnable/OnDisable as the object's active state and enabled flag now ask.</summary>
        internal void RefreshState()
        {
            if (m_Destroyed || m_GameObject == null) return;
            if (!m_Awoken && m_GameObject.activeInHierarchy)
            {
                m_Awoken = true;
                Call(Msg.Awake);
                if (m_Destroyed) return;
            }
            bool want = m_Awoken && m_Enabled && m_GameObject.activeInHierarchy;
            if (want && !m_OnEnabled) { m_OnEnabled = true; Call(Msg.OnEnable); }
            else if (!want && m_OnEnabled) { m_OnEnabled = false; Call(Msg.OnDisable); }
        }

        internal override void OnComponentDestroy()
        {
            if (m_OnEnabled) { m_OnEnabled = false; Call(Msg.OnDisable); }
            if (m_Awoken) Call(Msg.OnDestroy);
            Host.StopCoroutines(this, null);
        }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return new Coroutine(this, routine) { m_Done = true };
            }
            return Host.StartCoroutine(this, routine);
        }
        public void StopAllCoroutines() => Host.StopCoroutines(this, null);

        /// <summary>Calls the named method after time seconds (scaled time).</summary>
        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time);
        public static void print(object message) => Debug.Log(message);
    }
}
