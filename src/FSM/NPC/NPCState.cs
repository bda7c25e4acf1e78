/*
 * Supplies a townsperson's state machine with its states. Each state finds the NPCStateMachine
 * above it and, when enabled, drives that machine's ActorController. Idle stops the controller.
 * Turn and PathMove pass the machine's current event arguments to a CharacterTurn or
 * CharacterPathMove kept between enables, and PathMove also steps its mover on every physics tick.
 */
using BehaviourMachine;
using Fenratro.Actor;

namespace Fenratro.FSM.NPC
{
    /// <summary>
    /// Base of a townsperson's states.
    /// </summary>
    public class NPCState : StateBehaviour
    {
        private NPCStateMachine machine;

        protected NPCStateMachine fsm
        {
            get
            {
                // The machine is looked up among the parents on first use, then cached.
                if (machine == null)
                    machine = GetComponentInParent<NPCStateMachine>();
                return machine;
            }
        }

    }

    /// <summary>
    /// Standing: the actor stops whatever it played.
    /// </summary>
    public class NpcIdle : NPCState
    {
        protected override void OnEnable()
        {
            if (fsm?.ActorController == null)
                return;
            fsm.ActorController.Speed = 0;
            fsm.ActorController.Turn = 0;
        }
    }

    /// <summary>
    /// Turning to the TURN event's direction.
    /// </summary>
    public class NpcTurn : NPCState
    {
        private CharacterTurn characterTurn;

        protected override void OnEnable()
        {
            if (characterTurn == null)
                characterTurn = new CharacterTurn();
            characterTurn.Initialization(fsm, fsm.ObjectComponent?.Model, fsm.ActorController);
            // The arguments are cast with as, so arguments of another type arrive as null.
            characterTurn.Execute(fsm.eventArgs as TrunEventArgs);
        }
    }

    /// <summary>
    /// Walking as the PATHMOVE event says.
    /// </summary>
    public class NpcPathMove : NPCState
    {
        private CharacterPathMove characterPathMove;

        protected override void OnEnable()
        {
            if (characterPathMove == null)
                characterPathMove = new CharacterPathMove();
            characterPathMove.Initialization(fsm, fsm.ObjectComponent?.Model, fsm.ActorController);
            characterPathMove.Execute(fsm.eventArgs as MoveEventArgs);
        }

        protected override void OnDisable()
        {
            // Leaving the state calls EnforcePathCompleted on the mover, if one was ever made.
            characterPathMove?.EnforcePathCompleted();
        }

        private void FixedUpdate()
        {
            characterPathMove?.FixedUpdate();
        }
    }
}
