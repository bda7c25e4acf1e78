/*
 * Sets fsm.OnEvent so battle states hold. It then asks the game's InBattle state to restart the
 * battle, only when InBattle is the enabled main state.
 */
using Fenratro.Data;
using Fenratro.Flow;
using Fenratro.UI;
using DG.Tweening;
using BehaviourMachine;
using Fenratro.FSM.Main;
using Fenratro.Battle;

namespace Fenratro.FSM.Battle
{
    public class ReStart : BattleState
    {
        protected override void OnEnable()
        {
            fsm.OnEvent = true;
            if (Game.FSM != null)
            {
                var inBattle = Game.FSM.enabledState as InBattle;
                if (inBattle != null)
                    inBattle.ReStartBattle();
            }
        }
        protected override void OnDisable()
        {

        }
    }
}
