/*
 * Player turning state. On entry it reinitializes a reused CharacterTurn helper with the model and
 * controller and starts it with the pending event arguments cast to TrunEventArgs. Stick input is
 * only logged while the state is active.
 */
using Fenratro.Actor;
using UnityEngine;

namespace Fenratro.FSM.Player
{
    using FSM;

    public class Turn : PlayerState
    {
        CharacterTurn characterTurn;

        protected override void OnEnable()
        {
            if (characterTurn == null)
            {
                characterTurn = new CharacterTurn();
            }
            characterTurn.Initialization(fsm, fsm.ObjectComponent.Model, fsm.ActorController);
            // The "as" cast passes null when the pending arguments are of another type.
            characterTurn.Execute(fsm.eventArgs as TrunEventArgs);
        }

        internal override void OnLeftAxisMove(Vector2 axis)
        {
            Debug.Log("TurnAxis: " + axis);
        }
    }
}
