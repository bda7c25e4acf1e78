using BehaviourMachine;
using System;

namespace Fenratro.FSM
{
    /// <summary>
    /// Base of the game's state machines: an event may carry arguments, which the state entered by
    /// that event reads from eventArgs, and the state left last is remembered.
    /// </summary>
    public class GameStateMachine : StateMachine
    {
        /// <summary>
        /// Arguments of the last event sent; null when the event carried none.
        /// </summary>
        public EventArgs eventArgs;

        /// <summary>
        /// The state that was enabled before the current one.
        /// </summary>
        public InternalStateBehaviour lastEnabledState { get; private set; }

        /// <summary>
        /// An event sent without arguments clears those of the last one.
        /// </summary>
        public override bool SendEvent(string eventName)
        {
            return SendEvent(eventName, null);
        }

        /// <summary>
        /// Stores the arguments first, so the next state sees them when it is enabled; an event
        /// that no transition takes leaves the arguments of the current state as they were.
        /// </summary>
        public bool SendEvent(string eventName, EventArgs args)
        {
            EventArgs last = eventArgs;
            eventArgs = args;
            bool sent = base.SendEvent(eventName);
            if (!sent) eventArgs = last;
            return sent;
        }

        protected override void OnDisableState(InternalStateBehaviour childState)
        {
            base.OnDisableState(childState);
            lastEnabledState = childState;
        }
    }
}
