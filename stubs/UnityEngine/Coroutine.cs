// Stand-in for UnityEngine.Coroutine and the yield instructions (Unity engine): YieldInstruction,
// WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction,
// WaitUntil, WaitWhile. Host runs them each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    /// <summary>
    /// No constructor sets m_Predicate in WaitUntil or WaitWhile here, so it stays null and
    /// keepWaiting throws on first use; Unity's versions take the predicate in their constructor.
    /// </summary>
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public override bool keepWaiting => !m_Predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public override bool keepWaiting => m_Predicate();
    }
    /// <summary>
    /// Only the waitTime property sets the wait here; Unity's WaitForSecondsRealtime also has a
    /// constructor that takes the seconds.
    /// </summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_End = -1f;
        public float waitTime { get; set; }
        public override bool keepWaiting
        {
            get
            {
                if (m_End < 0f) m_End = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < m_End) return true;
                m_End = -1f;
                return false;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Other }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        internal float m_ResumeAt;
        internal int m_Frame;
        internal Coroutine m_Other;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; m_Stack.Push(routine); }

        /// <summary>Waiting on time or a condition (IsIdle counts these as work).</summary>
        internal bool IsBusy => !m_Done && (m_Wait == Wait.Seconds || m_Stack.Count > 0 && m_Stack.Peek() is CustomYieldInstruction || m_Wait == Wait.Other && m_Other.IsBusy);

        internal bool Ready(Wait phase)
        {
            switch (m_Wait)
            {
                case Wait.Frame: return phase == Wait.Frame && Time.frameCount > m_Frame;
                case Wait.Seconds: return phase == Wait.Frame && Time.time >= m_ResumeAt;
                case Wait.EndOfFrame: return phase == Wait.EndOfFrame;
                case Wait.Fixed: return phase == Wait.Fixed && Time.frameCount > m_Frame;
                default: return phase == Wait.Frame && m_Other.m_Done;
            }
        }

        /// <summary>Runs the routine to its next yield and records what it waits on.</summary>
        internal void Advance()
        {
            while (!m_Done)
            {
                if (m_Stack.Count == 0) { m_Done = true; return; }
                var top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, m_Owner); m_Done = true; return; }
                if (m_Done) return;
                if (!moved) { m_Stack.Pop(); continue; }
                m_Frame = Time.frameCount;
                switch (top.Current)
                {
                    case null: m_Wait = Wait.Frame; return;
                    case WaitForSeconds w: m_Wait = Wait.Seconds; m_ResumeAt = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: m_Wait = Wait.EndOfFrame; return;
                    case WaitForFixedUpdate _: m_Wait = Wait.Fixed; return;
                    case Coroutine c:
                        if (c.m_Done) continue;
                        m_Wait = Wait.Other; m_Other = c; return;
                    case IEnumerator e: m_Stack.Push(e); continue;
                    default: m_Wait = Wait.Frame; return;
                }
            }
        }
    }
}
