/*
 * Base of the player's state behaviours. It finds and caches the PlayerStateMachine above it,
 * exposes Game.UI as UI, and declares empty input hooks that a state overrides for the keys and
 * axes it handles.
 */
using BehaviourMachine;
using UnityEngine;

namespace Fenratro.FSM.Player
{
    using Fenratro.Controller;
    using Fenratro.UI;

    /// <summary>
    /// Base of the player's states: the machine hands input to the enabled state only.
    /// </summary>
    public class PlayerState : StateBehaviour
    {
        private PlayerStateMachine machine;

        protected PlayerStateMachine fsm
        {
            get
            {
                if (machine == null)
                    machine = GetComponentInParent<PlayerStateMachine>();
                return machine;
            }
        }

        protected UIManager UI => Game.UI;

        /// <summary>
        /// These hooks are empty here, so a state ignores any input it doesn't override.
        /// </summary>
        internal virtual void OnKeyDown(Key key) { }

        internal virtual void OnKeyUp(Key key) { }

        internal virtual void OnKeyHeld(Key key) { }

        internal virtual void OnRightAxisMove(Vector2 axis) { }

        internal virtual void OnLeftAxisMove(Vector2 axis) { }

        internal virtual void OnDPadAxisMove(Vector2 axis) { }

        internal virtual void OnThirdAxisMove(float axis) { }
    }
}
