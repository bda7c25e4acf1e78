using System.Collections.Generic;
using Fenratro.Actor;
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.Battle
{
    /// <summary>
    /// Places the units of a battle map on their cells and keeps the list of units still
    /// fighting.
    /// </summary>
    public class WuxiaUnitGenerator : WuxiaBattleBase, IBattleGenerator<BattleGrid>
    {
        /// <summary>
        /// Units still on the grid, in the order they were placed.
        /// </summary>
        public List<WuxiaUnit> WuxiaUnits { get; private set; } = new List<WuxiaUnit>();

        /// <summary>
        /// Units that fell in this battle.
        /// </summary>
        public List<WuxiaUnit> DeadUnits { get; private set; } = new List<WuxiaUnit>();

        /// <summary>
        /// The first unit on the grid with this id, or null.
        /// </summary>
        public WuxiaUnit this[string unitId] => WuxiaUnits.Find(u => u.UnitID == unitId);

        public void Generate(BattleGrid data)
        {
            Clear();
            if (data?.Units == null) return;
            foreach (var entry in data.Units)
            {
                var cell = manager.GridGenerator[entry.Tile];
                if (cell == null)
                {
                    Logger.LogError($"BattleGrid {data.Id}: 部隊 {entry.CharacterId} 的格子 {entry.Tile} 不存在");
                    continue;
                }
                CreateUnit(entry.CharacterId, entry.Faction, cell);
            }
        }

        /// <summary>
        /// Builds a unit of the character on cell: an object with the unit and, below it, the
        /// model that plays its animations.
        /// </summary>
        public WuxiaUnit CreateUnit(string characterId, Faction faction, WuxiaCell cell)
        {
            var obj = new GameObject(characterId);
            obj.transform.SetParent(transform, false);
            var model = new GameObject("Model");
            model.transform.SetParent(obj.transform, false);
            model.AddComponent<Animator>();
            model.AddComponent<UnitActorController>();
            var unit = obj.AddComponent<WuxiaUnit>();
            unit.Initialize(manager, characterId, Game.GameData.Character[characterId], faction);
            unit.SetCell(cell);
            WuxiaUnits.Add(unit);
            return unit;
        }

        /// <summary>
        /// Takes a unit off the grid; a unit that died is remembered as dead.
        /// </summary>
        public void OnUnitDestory(WuxiaUnit unit, bool isDead)
        {
            if (unit == null) return;
            WuxiaUnits.Remove(unit);
            if (isDead && !DeadUnits.Contains(unit)) DeadUnits.Add(unit);
            if (unit.Cell != null && unit.Cell.Unit == unit) unit.Cell.Unit = null;
            unit.gameObject.SetActive(false);
        }

        public void Clear()
        {
            foreach (var unit in WuxiaUnits)
            {
                if (unit != null) Destroy(unit.gameObject);
            }
            WuxiaUnits.Clear();
            DeadUnits.Clear();
        }
    }
}
