/*
 * Handles input while the player's side waits for a choice of unit. Clicks and Submit go through
 * OnCellClicked, which accepts only this faction's units that haven't ended. Menu ends every
 * remaining unit at once.
 */
using Fenratro.Battle;
using Fenratro.Controller;
using UnityEngine.EventSystems;

namespace Fenratro.FSM.Battle
{
    /// <summary>
    /// The player's turn with no unit selected: picking an unfinished unit of this side selects it
    /// (SELECT); Menu ends the turn for every unit left (ENDTURN).
    /// </summary>
    public class WaitInput : InputState
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            fsm.UI.CloseMenu();
        }

        public override void OnKeyDown(Key key)
        {
            base.OnKeyDown(key);
            switch (key)
            {
                case Key.Submit:
                    if (SelectedCell != null) OnCellClicked(SelectedCell, PointerEventData.InputButton.Left);
                    break;
                case Key.LB:
                case Key.RB:
                    ChangeUnit(key == Key.LB);
                    // After LB or RB picks another unit, the cursor follows it to its cell.
                    if (SelectedUnit != null) fsm.OnCursorSelected(SelectedUnit.Cell);
                    break;
                case Key.Y:
                    if (SelectedCell?.Unit != null) fsm.UI.OpenBattleStatus(SelectedCell.Unit);
                    break;
                case Key.Menu:
                    EndTurn();
                    break;
            }
        }

        public override void OnCellSelected(WuxiaCell cell)
        {
            // Hovering over a unit shows its info; an empty cell closes the info panel.
            if (cell.Unit != null) fsm.UI.UpdateUnitInfo(cell.Unit);
            else fsm.UI.CloseUnitInfo();
        }

        public override void OnCellClicked(WuxiaCell cell, PointerEventData.InputButton btn)
        {
            if (btn != PointerEventData.InputButton.Left || cell?.Unit == null) return;
            var unit = cell.Unit;
            // Enemy units and units that have already acted can be inspected with Y but not
            // selected.
            if (unit.faction != fsm.CurrentFaction || unit.IsEndUnit) return;
            SelectedUnit = unit;
            SendEvent("SELECT");
        }

        private void EndTurn()
        {
            foreach (var unit in ThisTurnUnits)
            {
                // Units that have already ended are skipped, so OnUnitEnd runs once per unit.
                if (!unit.IsEndUnit) unit.OnUnitEnd();
            }
            SelectedUnit = null;
            SendEvent("ENDTURN");
        }
    }
}
