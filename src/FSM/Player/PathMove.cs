/*
 * Player state that hands movement to a CharacterPathMove helper. On entry it reinitializes the
 * helper and starts it with the state machine's pending event arguments. The helper is stepped
 * every physics tick and forced to complete when the state exits, while stick input is only
 * logged.
 */
using UnityEngine;

namespace Fenratro.FSM.Player
{
    using Fenratro.Actor;
    using Fenratro.Animation;
    using Fenratro.Controller;
    using Fenratro.Utility;

    public class PathMove : PlayerState
    {
        private CharacterPathMove characterPathMove;

        protected override void OnEnable()
        {
            // One helper instance is created lazily and then reused. Initialization is re-run on
            // every entry so that it picks up the current model and controller.
            if (characterPathMove == null)
            {
                characterPathMove = new CharacterPathMove();
            }
            characterPathMove.Initialization(fsm, fsm.ObjectComponent.Model, fsm.ActorController);
            // The "as" cast passes null when the pending event arguments are not MoveEventArgs.
            characterPathMove.Execute(fsm.eventArgs as MoveEventArgs);
        }
        
        protected override void OnDisable()
        {
            // Forcing completion on exit means a path interrupted by a state change is wrapped up
            // by the helper rather than left running.
            if (characterPathMove != null) characterPathMove.EnforcePathCompleted();
        }

        private void FixedUpdate()
        {
            characterPathMove.FixedUpdate();
        }

        internal override void OnLeftAxisMove(Vector2 axis)
        {
            Debug.Log("PathMoveAxis: " + axis);
        }

    }
}
