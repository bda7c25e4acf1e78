/*
 * Plays a computer-controlled side's turn. OnEnable walks a copy of this turn's units one at a
 * time and awaits each unit's ActAsync before ending that unit and checking for a battle result.
 * ActAsync picks a standing cell and a skill with UsableSkills and InReach, and MoveTo waits for
 * the walk to finish, so units never act at the same time. Any await can let the machine leave
 * this state, so enabled is checked before going on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenratro.Battle;
using Fenratro.Data;
using Fenratro.Hexagon;
using Fenratro.Utility;

namespace Fenratro.FSM.Battle
{
    /// <summary>
    /// The turn of a side the computer plays: each unit in turn walks to the nearest cell from
    /// which one of its skills reaches an enemy and uses it, or else walks toward the nearest
    /// enemy; then the turn ends (FINISHED), or the battle does (ENDBATTLE).
    /// </summary>
    public class AITurn : BattleState
    {
        private readonly AiUnitPlayer player = new AiUnitPlayer();

        protected override async void OnEnable()
        {
            player.Play(fsm);
            fsm.UI.CloseMenu();
            // The loop works on a copy, so it keeps going if the turn's unit list changes while a
            // unit acts.
            foreach (var unit in ThisTurnUnits.ToList())
            {
                if (!enabled) return;
                if (unit.IsDead || unit.IsEndUnit) continue;
                SelectedUnit = unit;
                await ActAsync(unit);
                unit.OnUnitEnd();
                if (fsm.WinLose.CheckWinLose(fsm.Time) != WinLoseType.None)
                {
                    SendEvent("ENDBATTLE");
                    return;
                }
            }
            SelectedUnit = null;
            await 0.3f;
            if (enabled) SendEvent("FINISHED");
        }

        private async Task ActAsync(WuxiaUnit unit)
        {
            var enemies = fsm.WuxiaUnits.Where(u => !u.IsDead && unit.IsEnemy(u.faction)).ToList();
            if (enemies.Count == 0) return;

            var reachable = Manager.GetCellRange(unit.Coord, unit.faction, unit.Number_Of_Movements);
            var stands = new List<WuxiaCell>() { unit.Cell };
            // The unit's own cell comes first, then reachable cells from nearest to farthest, so a
            // unit that can strike without moving stays where it is.
            stands.AddRange(reachable.OrderBy(c => HexCoord.Distance(c.Coord, unit.Coord)));

            // The nearest standing cell from which a usable skill reaches an enemy.
            foreach (var stand in stands)
            {
                foreach (var skill in UsableSkills(unit))
                {
                    // Among the enemies in reach, the one with the least HP is chosen. Skills are
                    // tried in equip order for each stand, so a nearer stand always wins over a
                    // better skill.
                    var target = enemies
                        .Where(e => InReach(stand, e.Cell, skill))
                        .OrderBy(e => e.HP)
                        .FirstOrDefault();
                    if (target == null) continue;
                    await MoveTo(unit, stand, reachable);
                    await Manager.ProcessSkill(unit, skill, target.Cell);
                    return;
                }
            }

            // Nothing in reach: walk to the reachable cell nearest to an enemy.
            WuxiaCell best = null;
            // The search starts from the distance at the current cell, so only a strictly closer
            // cell is taken. For example, if the nearest enemy is 5 away now, a reachable cell 3
            // away is picked; if no cell is under 5, the unit stays.
            int bestDistance = enemies.Min(e => HexCoord.Distance(e.Coord, unit.Coord));
            foreach (var cell in reachable)
            {
                int d = enemies.Min(e => HexCoord.Distance(e.Coord, cell.Coord));
                if (d < bestDistance)
                {
                    bestDistance = d;
                    best = cell;
                }
            }
            if (best != null) await MoveTo(unit, best, reachable);
        }

        private IEnumerable<SkillData> UsableSkills(WuxiaUnit unit)
        {
            if (unit.LearnedSkills == null) yield break;
            // A sealed or dazed unit offers no skills, so it can only walk toward an enemy.
            if (unit[BattleRestrictedState.Seal] > 0 || unit[BattleRestrictedState.Daze] > 0) yield break;
            foreach (var id in unit.EquipSkills)
            {
                if (id.IsNullOrEmpty() || !unit.LearnedSkills.ContainsKey(id)) continue;
                var skill = unit.LearnedSkills[id];
                if (skill.Item == null || skill.CurrentCD > 0) continue;
                if (unit.MP < skill.Item.RequestAP) continue;
                var type = skill.Item.DamageType;
                // Only damage, throwing and debuff skills are used; heals and the other types are
                // never chosen here.
                if (type != DamageType.Damage && type != DamageType.Throwing && type != DamageType.Debuff) continue;
                yield return skill;
            }
        }

        private bool InReach(WuxiaCell stand, WuxiaCell target, SkillData skill)
        {
            int distance = HexCoord.Distance(stand.Coord, target.Coord);
            // A distance outside MinRange..MaxRange is never in reach. Line-shaped areas must also
            // pass the grid's line check, while other areas need only the distance.
            if (distance < skill.Item.MinRange || distance > skill.Item.MaxRange) return false;
            switch (skill.Item.TargetArea)
            {
                case TargetArea.Line:
                case TargetArea.LineGroup:
                case TargetArea.LineCharge:
                    return Manager.GridGenerator.CheckInLineRange(stand, target, skill.Item.MinRange, skill.Item.MaxRange);
                default:
                    return true;
            }
        }

        private async Task MoveTo(WuxiaUnit unit, WuxiaCell cell, List<WuxiaCell> reachable)
        {
            if (cell == unit.Cell) return;
            var path = Manager.GetWalkPath(unit.Cell, cell, reachable, unit.faction);
            unit.Move(cell, path);
            // Yields until the unit's move ends, so the skill is used from the new cell.
            while (unit.IsMoving)
                await 0;
        }
    }
}
