using Fenratro.Data;

namespace Fenratro.FSM.Battle
{
    /// <summary>
    /// A unit has finished: the battle is checked for a result, then the next unfinished unit of
    /// this side is selected (NEXTUNIT), or the turn ends (FINISHED).
    /// </summary>
    public class EndUnit : BattleState
    {
        protected override async void OnEnable()
        {
            var args = fsm.eventArgs as EndUnitEventArgs;
            fsm.Time = BattleEventToggleTime.EndUnit;
            fsm.OnBattleEvent(BattleEventToggleTime.EndUnit);
            if (fsm.OnEvent)
                return;

            if (SelectedUnit != null && !SelectedUnit.IsEndUnit)
                SelectedUnit.OnUnitEnd();
            fsm.UI.CloseMenu();

            if (args != null && args.AwaitTime > 0)
                await args.AwaitTime;

            if (fsm.WinLose.CheckWinLose(fsm.Time) != WinLoseType.None)
            {
                SendEvent("ENDBATTLE");
                return;
            }

            FirstUnitSelect();
            if (SelectedUnit != null)
                SendEvent("NEXTUNIT");
            else
                SendEvent("FINISHED");
        }
    }
}
