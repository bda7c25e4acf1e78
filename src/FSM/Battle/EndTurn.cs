using Fenratro.Data;

namespace Fenratro.FSM.Battle
{
    /// <summary>
    /// A side's turn is over: the battle is checked for a result, then the next side with units
    /// takes its turn (FINISHED).
    /// </summary>
    public class EndTurn : BattleState
    {
        protected override async void OnEnable()
        {
            bool isPlayerTurn = fsm.CurrentFaction != Faction.Enemy && fsm.CurrentFaction != Faction.Single;
            fsm.Time = isPlayerTurn ? BattleEventToggleTime.EndTurn : BattleEventToggleTime.EndAITurn;
            fsm.OnBattleEvent(fsm.Time);
            if (fsm.OnEvent)
                return;

            SelectedUnit = null;
            if (fsm.WinLose.CheckWinLose(fsm.Time) != WinLoseType.None)
            {
                SendEvent("ENDBATTLE");
                return;
            }
            fsm.CurrentFaction = fsm.NextFaction();
            await 0;
            SendEvent("FINISHED");
        }
    }
}
