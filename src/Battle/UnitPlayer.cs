using Fenratro.FSM.Battle;

namespace Fenratro.Battle
{
    /// <summary>
    /// Who plays a faction's units: Play hands it the state machine, Update runs once a frame
    /// while it plays.
    /// </summary>
    public abstract class UnitPlayer
    {
        protected UnitPlayer() { }

        public abstract void Play(BattleStateMachine fsm);

        public virtual void Update() { }
    }
}
