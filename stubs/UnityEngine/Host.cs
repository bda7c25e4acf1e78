// Stand-in only (not a Unity API): the host side of the Unity engine stand-in. Keeps the live objects
// and runs the frame loop (Start, FixedUpdate, Update, coroutines, LateUpdate, frame hooks, end-of-frame
// waits, deferred Destroy, Time) and a single-threaded SynchronizationContext for `await`. Used by
// start/ and the tests.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Func<bool>> s_Hooks = new List<Func<bool>>();
        static readonly List<(Object obj, float at)> s_Destroys = new List<(Object, float)>();
        static readonly List<(MonoBehaviour owner, string method, float at)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        static readonly LoopContext s_Context = new LoopContext();
        static bool s_HooksBusy;

        // ---- host API ----

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Install();
            Input.BeginFrame();
            s_Context.Pump();

            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_OnEnabled && !mb.m_Started && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    if (mb.Call(mb.Msg.Start) is IEnumerator e && Object.IsAlive(mb) && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e);
                }
            // FixedUpdate and the fixed-phase coroutines run exactly once per Step, whereas Unity
            // runs that phase zero or more times per frame, as many as the fixed time step fits
            // into the time that has passed.
            Send(m => m.FixedUpdate);
            RunCoroutines(Coroutine.Wait.Fixed);
            Send(m => m.Update);
            RunInvokes();
            Animator.RunClipEvents();
            RunCoroutines(Coroutine.Wait.Frame);
            Send(m => m.LateUpdate);

            s_HooksBusy = false;
            foreach (var hook in s_Hooks.ToArray())
            {
                try { if (hook()) s_HooksBusy = true; }
                catch (Exception ex) { Debug.LogException(ex); }
            }
            RunCoroutines(Coroutine.Wait.EndOfFrame);

            foreach (var d in s_Destroys.ToArray())
                if (d.at <= Time.time) { s_Destroys.Remove(d); if (Object.IsAlive(d.obj)) d.obj.DestroyNow(); }

            Time.Advance();
        }

        /// <summary>Nothing queued for the loop, no key still to go down or up, no coroutine waiting on time or a
        /// condition (or Invoke pending), no busy frame hook, no behaviour waiting for Start.</summary>
        public static bool IsIdle =>
            s_Context.IsEmpty && !Input.Pending && !s_HooksBusy && !s_Coroutines.Any(c => c.IsBusy) && s_Invokes.Count == 0 &&
            !Animator.ClipEventsPending && !s_Behaviours.Any(mb => mb.m_OnEnabled && !mb.m_Started);

        public static void AddFrameHook(Func<bool> hook) => s_Hooks.Add(hook);
        public static void PressKey(KeyCode key) => Input.QueuePress(key);
        public static void SetMousePosition(Vector3 p) => Input.mousePosition = p;
        public static bool QuitRequested => Application.s_QuitRequested;

        /// <summary>Destroys every object and clears hooks, keys, timers and Time (between test runs).</summary>
        public static void Reset()
        {
            Install();
            foreach (var go in s_Objects.ToArray())
                if (go.transform.m_Parent == null) go.DestroyNow();
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Hooks.Clear();
            s_Destroys.Clear();
            s_Invokes.Clear();
            Animator.ClearClipEvents();
            s_Context.Clear();
            s_HooksBusy = false;
            Application.s_QuitRequested = false;
            Resources.ClearCache();
            Input.Reset();
            Time.Reset();
        }

        static void Install()
        {
            if (SynchronizationContext.Current != s_Context) SynchronizationContext.SetSynchronizationContext(s_Context);
            s_Context.m_Thread = Thread.CurrentThread;
        }

        // ---- registry ----
        internal static void Register(GameObject go)
        {
            // scripts may await before the first Step (in Awake): their continuations must come back to the loop
            Install();
            s_Objects.Add(go);
        }
        internal static void Register(Component c) { if (c is MonoBehaviour mb) s_Behaviours.Add(mb); }
        internal static void Unregister(GameObject go) => s_Objects.Remove(go);
        internal static void Unregister(Component c) { if (c is MonoBehaviour mb) s_Behaviours.Remove(mb); }

        /// <summary>Live GameObjects (not loaded templates), in creation order.</summary>
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && !IsTemplate(go)) yield return go;
        }
        static bool IsTemplate(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.m_Parent) if (t.gameObject.m_Template) return true;
            return false;
        }

        static void Send(Func<MonoBehaviour.Messages, System.Reflection.MethodInfo> pick)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                var m = pick(mb.Msg);
                if (m != null && !mb.m_Destroyed && mb.m_Started && mb.m_OnEnabled) mb.Call(m);
            }
        }

        internal static void QueueDestroy(Object obj, float delay) => s_Destroys.Add((obj, Time.time + delay));

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            co.Advance();
            if (co.m_Done) s_Coroutines.Remove(co);
            return co;
        }

        /// <summary>Stops the owner's coroutines matching what (a Coroutine, its IEnumerator, a method name, or all for null).</summary>
        internal static void StopCoroutines(MonoBehaviour owner, object what)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Owner != owner) continue;
                if (what == null || what == co || what == co.m_Routine ||
                    what is string s && co.m_Routine.GetType().Name.Contains("<" + s + ">"))
                {
                    co.m_Done = true;
                    s_Coroutines.Remove(co);
                }
            }
        }

        static void RunCoroutines(Coroutine.Wait phase)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (!Object.IsAlive(co.m_Owner) || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (co.Ready(phase)) co.Advance();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) => s_Invokes.Add((owner, method, Time.time + delay));

        static void RunInvokes()
        {
            foreach (var i in s_Invokes.ToArray())
            {
                if (Object.IsAlive(i.owner) && Time.time < i.at) continue;
                s_Invokes.Remove(i);
                if (Object.IsAlive(i.owner)) i.owner.Call(MonoBehaviour.FindMethod(i.owner.GetType(), i.method));
            }
        }

        /// <summary>Runs posted continuations on the loop thread, in order, between frames.</summary>
        sealed class LoopContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback d, object state)> m_Queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            internal Thread m_Thread;

            public bool IsEmpty => m_Queue.IsEmpty;
            public override void Post(SendOrPostCallback d, object state) => m_Queue.Enqueue((d, state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == m_Thread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    Post(s => { try { d(s); } finally { done.Set(); } }, state);
                    done.Wait();
                }
            }
            public override SynchronizationContext CreateCopy() => this;

            public void Pump()
            {
                for (int n = m_Queue.Count; n > 0 && m_Queue.TryDequeue(out var item); n--)
                {
                    try { item.d(item.state); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
            public void Clear() { while (m_Queue.TryDequeue(out _)) { } }
        }
    }
}
