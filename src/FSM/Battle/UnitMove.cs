namespace Fenratro.FSM.Battle
{
    /// <summary>
    /// The selected unit walks the marked path; when it stands on its goal the machine goes back
    /// to the unit's menu (FINISHED).
    /// </summary>
    public class UnitMove : InputState
    {
        protected override async void OnEnable()
        {
            base.OnEnable();
            var unit = SelectedUnit;
            var path = SelectedUnitWalkPath;
            if (unit == null || path == null || path.Count == 0)
            {
                SendEvent("FINISHED");
                return;
            }
            fsm.UI.CloseMenu();
            unit.Move(path[0], path);
            while (unit.IsMoving)
                await 0;
            UnMarkCells(path);
            if (enabled) SendEvent("FINISHED");
        }
    }
}
