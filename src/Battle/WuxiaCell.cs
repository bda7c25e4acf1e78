using Fenratro.Data;
using Fenratro.Hexagon;
using UnityEngine;

namespace Fenratro.Battle
{
    /// <summary>
    /// One hex of the battle grid: its coordinate, whether units may stand on it, the unit on it
    /// and how it is highlighted. Its number is the "CellNNN" part of its object name.
    /// </summary>
    public class WuxiaCell : MonoBehaviour
    {
        public HexCoord Coord;
        public WuxiaBattleGrid Grid;
        public bool Walkable = true;
        public bool InActive = false;
        public int Element = 0;

        /// <summary>
        /// The unit standing here, or null.
        /// </summary>
        public WuxiaUnit Unit { get; set; }

        public CellMarkType MarkType { get; private set; } = CellMarkType.None;

        /// <summary>
        /// Whether the cell's outline is drawn when it is not marked (GameConfig.IsShowNormalGrid).
        /// </summary>
        public bool ShowGrid { get; private set; }

        public string Key => Coord.GetKey();

        /// <summary>
        /// Read from the object name, which the grid sets to "x,y,z : CellNNN".
        /// </summary>
        public int CellNumber
        {
            get
            {
                string n = gameObject.name;
                int i = n.LastIndexOf("Cell");
                if (i < 0) return -1;
                return int.TryParse(n.Substring(i + 4), out int number) ? number : -1;
            }
        }

        /// <summary>
        /// Refreshes the cell's look after its data changed: an inactive cell is hidden.
        /// </summary>
        public void BuildAndSetDirty()
        {
            gameObject.SetActive(!InActive);
            UnMark();
            ResetGrid();
        }

        /// <summary>
        /// Follows the option that shows or hides the outline of unmarked cells.
        /// </summary>
        public void ResetGrid()
        {
            ShowGrid = GameConfig.IsShowNormalGrid;
        }

        /// <summary>
        /// Cost of entering this cell: 1, or enough to end the move when ZOC is not ignored and an
        /// enemy of faction stands next to it.
        /// </summary>
        public int GetMoveCost(Faction faction, bool ignoreZoc)
        {
            if (!ignoreZoc && Grid != null && faction != Faction.None && Grid.IsZoc(faction, this))
                return 99;
            return 1;
        }

        /// <summary>
        /// A unit of faction may pass through: the cell is walkable and holds no enemy.
        /// </summary>
        public bool CanCross(Faction faction)
        {
            if (!Walkable || InActive) return false;
            return Unit == null || !Unit.IsEnemy(faction);
        }

        public void Mark(CellMarkType type)
        {
            MarkType = type;
        }

        public void UnMark()
        {
            MarkType = CellMarkType.None;
        }
    }
}
