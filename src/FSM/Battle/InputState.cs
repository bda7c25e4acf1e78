using System.Collections.Generic;
using Fenratro.Battle;
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.Hexagon;
using UnityEngine.EventSystems;

namespace Fenratro.FSM.Battle
{
    /// <summary>
    /// Base of the states where the player acts: the cursor moves over the cells with the
    /// direction keys, cells are highlighted, and the selected unit can be switched.
    /// </summary>
    public class InputState : BattleState
    {
        /// <summary>
        /// The cell under the cursor.
        /// </summary>
        protected WuxiaCell SelectedCell
        {
            get => fsm.SelectedCell;
            set => fsm.SelectedCell = value;
        }

        /// <summary>
        /// The path the selected unit walks, from its goal back to its cell.
        /// </summary>
        protected List<WuxiaCell> SelectedUnitWalkPath
        {
            get => fsm.SelectedUnitWalkPath;
            set => fsm.SelectedUnitWalkPath = value;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected void MarkCells(List<WuxiaCell> cells, CellMarkType type)
        {
            if (cells == null) return;
            foreach (var cell in cells) cell.Mark(type);
        }

        protected void UnMarkCells(List<WuxiaCell> cells)
        {
            if (cells == null) return;
            foreach (var cell in cells) cell.UnMark();
        }

        /// <summary>
        /// Selects the next (or, reversed, the previous) unit of this turn's side that has not
        /// finished.
        /// </summary>
        protected virtual void ChangeUnit(bool isReverse = false)
        {
            var units = fsm[fsm.CurrentFaction].FindAll(u => !u.IsEndUnit && !u.IsDead);
            if (units.Count == 0) return;
            int index = units.IndexOf(SelectedUnit);
            index = isReverse ? index - 1 : index + 1;
            if (index < 0) index = units.Count - 1;
            if (index >= units.Count) index = 0;
            SelectedUnit = units[index];
        }

        /// <summary>
        /// Moves the cursor one cell in a direction; nothing happens at the edge of the grid.
        /// </summary>
        protected void MoveCursor(HexDirtion dir)
        {
            var from = SelectedCell ?? SelectedUnit?.Cell;
            if (from == null) return;
            var next = Manager.GridGenerator.GetNeighborByDir(from, (int)dir);
            if (next != null) fsm.OnCursorSelected(next);
        }

        public override void OnKeyDown(Key key)
        {
            switch (key)
            {
                case Key.Up:
                case Key.DPadUp:
                    MoveCursor(HexDirtion.NorthEast);
                    break;
                case Key.Down:
                case Key.DPadDown:
                    MoveCursor(HexDirtion.SouthWest);
                    break;
                case Key.Left:
                case Key.DPadLeft:
                    MoveCursor(HexDirtion.West);
                    break;
                case Key.Right:
                case Key.DPadRight:
                    MoveCursor(HexDirtion.East);
                    break;
            }
        }

        public override void OnCellDeselected(WuxiaCell cell)
        {
            if (cell != null && cell.MarkType == CellMarkType.WalkPath) cell.UnMark();
            UnMarkCells(SelectedUnitWalkPath);
        }

        public override void OnCellSelected(WuxiaCell cell)
        {
        }
    }
}
