// Stand-in for BehaviourMachine (state machines whose states are components): InternalStateBehaviour,
// StateBehaviour, ParentBehaviour, StateMachine, StateTransition.
//
// A machine's states are the InternalStateBehaviour components on its own object and below it whose
// nearest machine is this one. One state is enabled at a time. A state is named by its `stateName`
// field (its type's short name unless the view sets it). States start disabled. A top machine enables
// its start state in Start (before its first Update), or at once when an event is sent to it before
// then, and re-enables its current state when it is enabled again; a machine that is itself a state
// enters its start state each time it is enabled.
//
// Transitions are data in the machine's view file, in the "fields" of the machine's node:
//   "fields": {
//     "startState": "MainMenu",                                   // state entered first (default: the first state)
//     "transitions": [
//       { "from": "MainMenu", "event": "LOADING", "to": "Loading" },  // from the enabled state on that event
//       { "from": "*",        "event": "UI",      "to": "UIOpen"  }   // "*" or "" (or no "from"): a global transition
//     ] }
// SendEvent(name) takes the transition of the enabled state for that event, else a global one, else
// hands the event up to the enclosing machine; it returns whether a transition was taken. A transition
// disables the old state (OnDisable, then OnDisableState) and enables the new one (OnEnableState, then
// OnEnable); a transition to the enabled state itself re-enters it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviourMachine
{
    /// <summary>One transition of a machine: on event `event` in state `from` ("*"/"" = any), go to state `to`.</summary>
    [Serializable]
    public class StateTransition
    {
        public string from;
        public string @event;
        public string to;
    }

    /// <summary>Base of states and machines.</summary>
    public abstract class InternalStateBehaviour : MonoBehaviour
    {
        /// <summary>The name transitions use; the type's short name unless the view sets it.</summary>
        public string stateName;

        protected InternalStateBehaviour()
        {
            stateName = GetType().Name;
        }

        /// <summary>The machine this state belongs to (null for a top machine).</summary>
        public ParentBehaviour parent
        {
            get
            {
                if (gameObject == null) return null;
                foreach (var p in GetComponents<ParentBehaviour>())
                    if (p != this) return p;
                for (var t = transform.parent; t != null; t = t.parent)
                {
                    var p = t.GetComponent<ParentBehaviour>();
                    if (p != null) return p;
                }
                return null;
            }
        }

        /// <summary>Sends the event to the machine this state belongs to.</summary>
        public virtual bool SendEvent(string eventName)
        {
            var p = parent;
            return p != null && p.SendEvent(eventName);
        }

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }
    }

    /// <summary>A plain state.</summary>
    public abstract class StateBehaviour : InternalStateBehaviour
    {
        protected StateBehaviour()
        {
            enabled = false;
        }
    }

    /// <summary>A state that holds states: runs one of them at a time and follows its transitions.</summary>
    public abstract class ParentBehaviour : InternalStateBehaviour
    {
        public string startState;
        public List<StateTransition> transitions = new List<StateTransition>();

        private bool started;

        /// <summary>The state now enabled, or null.</summary>
        public InternalStateBehaviour enabledState { get; private set; }

        /// <summary>The states of this machine, in hierarchy order.</summary>
        private InternalStateBehaviour[] states
        {
            get
            {
                var result = new List<InternalStateBehaviour>();
                foreach (var s in GetComponentsInChildren<InternalStateBehaviour>(true))
                    if (s != this && s.parent == this) result.Add(s);
                return result.ToArray();
            }
        }

        private InternalStateBehaviour GetState(string name)
        {
            foreach (var s in states)
                if (s.stateName == name) return s;
            return null;
        }

        public override bool SendEvent(string eventName)
        {
            // An event that arrives before the first frame starts the machine first.
            if (!started && enabledState == null && parent == null && isActiveAndEnabled)
            {
                started = true;
                EnterStartState();
            }
            // A machine that is the enabled state of this one gets the event first.
            if (enabledState is ParentBehaviour child && child.FindTransition(eventName) != null)
                return child.SendEvent(eventName);

            var transition = FindTransition(eventName);
            if (transition != null)
            {
                var next = GetState(transition.to);
                if (next == null)
                {
                    Debug.LogError($"{name}: event {eventName} leads to the unknown state {transition.to}");
                    return false;
                }
                ChangeState(next);
                return true;
            }
            var p = parent;
            return p != null && p.SendEvent(eventName);
        }

        private StateTransition FindTransition(string eventName)
        {
            if (transitions == null) return null;
            string current = enabledState != null ? enabledState.stateName : null;
            StateTransition global = null;
            foreach (var t in transitions)
            {
                if (t == null || t.@event != eventName) continue;
                if (string.IsNullOrEmpty(t.from) || t.from == "*")
                    global = global ?? t;
                else if (current != null && t.from == current)
                    return t;
            }
            return global;
        }

        /// <summary>Disables the enabled state and enables the given one.</summary>
        private void ChangeState(InternalStateBehaviour next)
        {
            var old = enabledState;
            if (old != null)
            {
                enabledState = null;
                old.enabled = false;
                OnDisableState(old);
            }
            enabledState = next;
            if (next == null) return;
            OnEnableState(next);
            if (enabledState == next)
                next.enabled = true;
        }

        private void EnterStartState()
        {
            var all = states;
            InternalStateBehaviour start = null;
            foreach (var s in all)
            {
                if (start == null && s.stateName == startState) start = s;
                if (s.enabled) s.enabled = false;
            }
            if (start == null && string.IsNullOrEmpty(startState) && all.Length > 0) start = all[0];
            ChangeState(start);
        }

        protected virtual void Start()
        {
            if (started) return;
            started = true;
            if (enabledState == null && isActiveAndEnabled) EnterStartState();
        }

        protected override void OnEnable()
        {
            if (parent != null)
            {
                started = true;
                EnterStartState();
            }
            else if (started && enabledState != null)
            {
                if (!enabledState.enabled) enabledState.enabled = true;
            }
        }

        protected override void OnDisable()
        {
            if (enabledState == null) return;
            if (parent != null)
            {
                var old = enabledState;
                enabledState = null;
                old.enabled = false;
                OnDisableState(old);
            }
            else
                enabledState.enabled = false;
        }

        /// <summary>Called when a child state is enabled.</summary>
        protected virtual void OnEnableState(InternalStateBehaviour childState) { }

        /// <summary>Called when a child state is disabled.</summary>
        protected virtual void OnDisableState(InternalStateBehaviour childState) { }
    }

    /// <summary>A state machine.</summary>
    public class StateMachine : ParentBehaviour
    {
    }
}
