/*
 * Coordinates a whole battle. Initialize looks up the battle area and its grid in the data tables,
 * has the grid and unit generators build the field, creates the win and lose checker, and
 * subscribes to the global effect, catch, move and hit events. Queries from states and graph nodes
 * are passed on to the generators. ProcessSkill picks a process strategy from the skill's damage
 * type and makes it the current strategy, so the global events reach it; it then drains the strike
 * backs that AddCounter queued in the meantime. OnDestroy removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenratro.Data;
using Fenratro.Events;
using Fenratro.FSM.Battle;
using Fenratro.Hexagon;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Battle
{
    /// <summary>
    /// Runs one battle: builds the grid and the units from the battle area's map, answers the
    /// questions of the states and graph nodes about cells and units, and carries out skills
    /// through the process strategies.
    /// </summary>
    public class WuxiaBattleManager : MonoBehaviour
    {
        /// <summary>
        /// Both generators are used without null checks, so both must be set before Initialize;
        /// Schedule may be left empty.
        /// </summary>
        public WuxiaBattleGrid GridGenerator;
        public WuxiaUnitGenerator UnitGenerator;
        public WuxiaBattleSchedule Schedule;

        public bool IsShowSkill = true;
        public bool IsShowSpecial = true;
        public bool IsShowItem = true;

        public BattleArea BattleArea { get; private set; }
        public BattleGrid BattleGrid { get; private set; }
        public BattleStateMachine BattleFSM { get; private set; }
        public WuxiaBattleWinLose BattleWinLose { get; private set; }

        /// <summary>
        /// True from the start of the battle until its result has been dealt with.
        /// </summary>
        public bool InBattle { get; set; }

        /// <summary>
        /// Reads 0 until Initialize has given the manager its state machine.
        /// </summary>
        public int Turn => BattleFSM != null ? BattleFSM.Turn : 0;

        /// <summary>
        /// For each element, the element it overcomes and the element that overcomes it.
        /// </summary>
        public EnumArray<Element, (Element, Element)> ElementTable { get; } = new EnumArray<Element, (Element, Element)>();

        /// <summary>
        /// Strike backs queued by AddCounter while a skill runs; ProcessSkill takes them in the
        /// order they were added.
        /// </summary>
        private readonly List<CounterEventArgs> counters = new List<CounterEventArgs>();
        /// <summary>
        /// The strategy now running, which receives the forwarded global events; it is null between
        /// skills, and events that arrive then are dropped.
        /// </summary>
        private BattleProcessStrategy current;

        private void Awake()
        {
            // The pairs form one cycle: Metal overcomes Wood, Wood overcomes Earth, Earth
            // overcomes Water, Water overcomes Fire and Fire overcomes Metal. So each element's
            // second entry is the element whose first entry names it, and None has no relations.
            ElementTable[Element.None] = (Element.None, Element.None);
            ElementTable[Element.Metal] = (Element.Wood, Element.Fire);
            ElementTable[Element.Wood] = (Element.Earth, Element.Metal);
            ElementTable[Element.Earth] = (Element.Water, Element.Wood);
            ElementTable[Element.Water] = (Element.Fire, Element.Earth);
            ElementTable[Element.Fire] = (Element.Metal, Element.Water);
        }

        /// <summary>
        /// Sets the battle up from the BattleArea row battleId and the BattleGrid row it names;
        /// false when either is missing.
        /// </summary>
        public bool Initialize(BattleStateMachine fsm, string battleId)
        {
            BattleFSM = fsm;
            // BattleArea?.BattleMap passes null instead of throwing when the area is absent.
            BattleArea = Game.Data.Get<BattleArea>(battleId);
            BattleGrid = Game.Data.Get<BattleGrid>(BattleArea?.BattleMap);
            if (BattleArea == null || BattleGrid == null)
            {
                Logger.LogError($"找不到戰鬥 {battleId} 或其網格");
                return false;
            }
            // Each generator is handed this manager before it generates, and the checker is
            // created only after the grid and units exist; a failed lookup leaves all of them
            // untouched.
            GridGenerator.Initialized(this);
            GridGenerator.Generate(BattleGrid);
            UnitGenerator.Initialized(this);
            UnitGenerator.Generate(BattleGrid);
            BattleWinLose = new WuxiaBattleWinLose(this, BattleGrid);
            if (Schedule != null) Schedule.Initialized(this);

            if (Game.Event != null)
            {
                // Handlers are added only when Game.Event exists, and OnDestroy removes them the
                // same way; removing a handler that was never added does nothing.
                Game.Event.EffectHandler.EffectPostProcess += OnEffectPostProcess;
                Game.Event.BattleCatahEventHander.BattleCatchPostProcess += OnBattleCatch;
                Game.Event.BattleMoveEventHander.BattleMovePostProcess += OnBattleMove;
                Game.Event.BattleHitEventHander.BattleHitPostProcess += OnBattleHit;
            }
            InBattle = true;
            return true;
        }

        private void OnDestroy()
        {
            if (Game.Event == null) return;
            Game.Event.EffectHandler.EffectPostProcess -= OnEffectPostProcess;
            Game.Event.BattleCatahEventHander.BattleCatchPostProcess -= OnBattleCatch;
            Game.Event.BattleMoveEventHander.BattleMovePostProcess -= OnBattleMove;
            Game.Event.BattleHitEventHander.BattleHitPostProcess -= OnBattleHit;
        }

        private void OnEffectPostProcess(EffectEventArgs e) => current?.OnEffectPostProcess(e);
        private void OnBattleCatch(BattleCatchEventArgs e) => current?.PushOrChatch(e);
        private void OnBattleMove(BattlMoveEventArgs e) => current?.SkillMove(e);
        private void OnBattleHit(BattleHitEventArgs e) => current?.HitTarget(e.IsLastNode);

        #region 查詢
        public List<WuxiaCell> GetCellRange(HexCoord start, Faction faction, int range, bool ingoreZoc = false)
            => GridGenerator.GetCellRange(start, faction, range, ingoreZoc);

        public List<WuxiaCell> GetWalkPath(WuxiaCell start, WuxiaCell end, List<WuxiaCell> range, Faction faction)
            => GridGenerator.GetWalkPath(start, end, range, faction);

        public List<WuxiaCell> GetAllCellList() => GridGenerator.GetAllCellList();

        /// <summary>
        /// Number of the cell the unit stands on, or -1 when it is not on the grid.
        /// </summary>
        public int GetUnitAtTile(string unitId)
        {
            // Also -1 when no unit has this id.
            var unit = UnitGenerator[unitId];
            return unit != null && unit.Cell != null ? unit.Cell.CellNumber : -1;
        }

        public int GetUnitCount(Faction faction) => UnitGenerator.WuxiaUnits.Count(u => u.faction == faction && !u.IsDead);

        /// <summary>
        /// True when no living unit with this id is on the grid.
        /// </summary>
        public bool CheckDead(string unitId)
        {
            var unit = UnitGenerator[unitId];
            return unit == null || unit.IsDead;
        }

        /// <summary>
        /// Unlike GetUnits, this keeps dead units and ignores faction.
        /// </summary>
        public List<WuxiaUnit> GetUnitsById(string unitId) => UnitGenerator.WuxiaUnits.FindAll(u => u.UnitID == unitId);

        public List<WuxiaUnit> GetUnits(Faction faction) => UnitGenerator.WuxiaUnits.FindAll(u => u.faction == faction && !u.IsDead);
        #endregion

        #region 事件
        public void OnBufferEvent(BufferTiming timing)
        {
            // A snapshot is iterated because a handler that adds or removes units would otherwise
            // change the list during the foreach, which throws.
            foreach (var unit in UnitGenerator.WuxiaUnits.ToArray())
            {
                unit.OnBufferEvent(timing);
            }
        }

        public void OnBattleEvent(BattleEventToggleTime time)
        {
            if (Schedule != null) Schedule.DoAction(time);
        }

        public void SendBillborard(BillborardArg arg)
        {
            if (BattleFSM != null && BattleFSM.UI != null) BattleFSM.UI.SendBillborard(arg);
        }

        /// <summary>
        /// Plays the unit's buffer animation.
        /// </summary>
        public void BuffEffect(WuxiaUnit unit)
        {
            if (unit != null && unit.Actor != null) unit.Actor.Buffer = true;
        }

        public void FacedToNearestEnemy(WuxiaUnit unit)
        {
            WuxiaUnit nearest = null;
            int distance = int.MaxValue;
            foreach (var other in UnitGenerator.WuxiaUnits)
            {
                // Every other unit of a hostile faction is measured by hex distance, and the
                // strict comparison keeps the first of several equally near units: distances 3, 2,
                // 2 pick the second unit.
                if (other == unit || !unit.IsEnemy(other.faction)) continue;
                int d = HexCoord.Distance(unit.Coord, other.Coord);
                if (d < distance)
                {
                    distance = d;
                    nearest = other;
                }
            }
            if (nearest != null) unit.FaceTo(nearest.transform.position);
        }
        #endregion

        #region 技能
        /// <summary>
        /// The cells a skill of unit can be aimed at from where it stands.
        /// </summary>
        public List<WuxiaCell> GetSkillRange(WuxiaUnit unit, SkillData skill)
        {
            var item = skill.Item;
            switch (item.TargetArea)
            {
                case TargetArea.Line:
                case TargetArea.LineGroup:
                    return GridGenerator.GetLineRange(unit.Cell, item.MinRange, item.MaxRange, item.TargetArea == TargetArea.LineGroup);
                case TargetArea.LineCharge:
                    // A charge never starts on the caster's own cell, because a MinRange of 0
                    // becomes 1.
                    return GridGenerator.GetLineRange(unit.Cell, Mathf.Max(1, item.MinRange), item.MaxRange, false);
                default:
                    // All other areas use the ring between MinRange and MaxRange around the
                    // caster.
                    return GridGenerator.GetRingRange(unit.Cell, item.MinRange, item.MaxRange);
            }
        }

        /// <summary>
        /// The cells a skill aimed at point covers.
        /// </summary>
        public List<WuxiaCell> GetSkillArea(WuxiaUnit unit, SkillData skill, WuxiaCell point)
        {
            var item = skill.Item;
            switch (item.TargetArea)
            {
                case TargetArea.RingGroup:
                    // The whole ring around the caster is hit, wherever point lies.
                    return GridGenerator.GetRingRange(unit.Cell, item.MinRange, item.MaxRange);
                case TargetArea.LineGroup:
                    // The line runs in the direction from the caster to point and starts at least
                    // one cell out.
                    return GridGenerator.GetLineRange(unit.Cell, Mathf.Max(1, item.MinRange), item.MaxRange, true, unit.Coord.Direction(point.Coord));
                case TargetArea.Fan:
                    return GridGenerator.GetCone60Range(unit.Cell, point, item.MaxRange);
                default:
                    // Otherwise the area is the cells from 0 to AOE away from point, or point
                    // alone when AOE is 0 or less; an AOE of 1 covers point and the cells one step
                    // from it.
                    return item.AOE > 0 ? GridGenerator.GetRingRange(point, 0, item.AOE) : new List<WuxiaCell>() { point };
            }
        }

        /// <summary>
        /// The units in the area that the skill's target type lets it touch.
        /// </summary>
        public List<WuxiaUnit> GetSkillTargets(WuxiaUnit unit, SkillData skill, WuxiaCell point)
        {
            var result = new List<WuxiaUnit>();
            foreach (var cell in GetSkillArea(unit, skill, point))
            {
                var target = cell.Unit;
                // Empty cells and dead units are skipped before the target type is checked.
                if (target == null || target.IsDead) continue;
                if (IsTarget(unit, skill, target)) result.Add(target);
            }
            return result;
        }

        public bool IsTarget(WuxiaUnit unit, SkillData skill, WuxiaUnit target)
        {
            switch (skill.Item.TargetType)
            {
                case TargetType.Enemy: return unit.IsEnemy(target.faction);
                case TargetType.Ally: return !unit.IsEnemy(target.faction);
                case TargetType.Self: return target == unit;
                // Target types other than these three accept any unit.
                default: return true;
            }
        }

        /// <summary>
        /// Uses the skill of unit on point: the strategy of its damage type runs it, then the
        /// counters it provoked run one by one.
        /// </summary>
        public async Task ProcessSkill(WuxiaUnit unit, SkillData skill, WuxiaCell point)
        {
            // Marks the unit as having acted before any strategy runs.
            unit.IsAction = true;
            // Targets are collected from where the caster stands now, before a charge moves it.
            var targets = GetSkillTargets(unit, skill, point);
            if (skill.Item.TargetArea == TargetArea.LineCharge && point.Unit != null)
            {
                // A charge at an occupied cell first moves the caster to the cell in front of the
                // target, but only when that cell exists and is empty; otherwise the skill goes
                // off from where the caster stands.
                var front = GridGenerator.FindTargetFrontCell(unit.Cell, point);
                if (front != null && front.Unit == null)
                    await Run(new MoveProcessStrategy(this, Game.Data, Game.Resource), new AttackEventArgs(unit, front, targets, skill));
            }
            switch (skill.Item.DamageType)
            {
                case DamageType.Heal:
                case DamageType.MpRecover:
                    await Run(new HealProcessStrategy(this, Game.Data, Game.Resource), new HealEventArgs(unit, point, targets, skill));
                    break;
                case DamageType.Buff:
                    await Run(new BuffProcessStrategy(this, Game.Data, Game.Resource), new BuffEventArgs(unit, point, targets, skill));
                    break;
                // A summon skill only logs and runs no strategy.
                case DamageType.Summon:
                    Logger.Log("召喚技能沒有召喚物 : " + skill.Item.Id);
                    break;
                // Every other damage type, Damage included, runs as an attack.
                default:
                    await Run(new AttackProcessStrategy(this, Game.Data, Game.Resource), new AttackEventArgs(unit, point, targets, skill));
                    break;
            }
            // Counters queued while a counter runs are appended and taken in turn, so the loop
            // ends only when the queue is empty.
            while (counters.Count > 0)
            {
                var counter = counters[0];
                counters.RemoveAt(0);
                await Run(new CounterProcessStrategy(this, Game.Data, Game.Resource), counter);
            }
            // Cleared last, so events that arrive after the skill reach no strategy.
            current = null;
        }

        private async Task Run(BattleProcessStrategy strategy, BattleEventArgs args)
        {
            // Set before Process so events raised during it reach this strategy. An exception is
            // logged and swallowed, so the remaining counters still run and ProcessSkill
            // completes.
            current = strategy;
            try
            {
                await strategy.Process(args);
            }
            catch (Exception e)
            {
                Logger.LogError("戰鬥處理錯誤 : " + e);
            }
        }

        /// <summary>
        /// Queues a strike back of unit at target, run once the current skill is over. The unit
        /// strikes with its first damage skill that reaches the target.
        /// </summary>
        public void AddCounter(WuxiaUnit unit, WuxiaUnit target, float rate, CounterEventArgs.CounterType type)
        {
            // Nothing is queued when either unit is absent or dead, or when no equipped skill
            // fits.
            if (unit == null || target == null || unit.IsDead || target.IsDead) return;
            var skill = FindCounterSkill(unit, target);
            if (skill == null) return;
            // The strike back is aimed at the target's cell, with the target as its only unit.
            counters.Add(new CounterEventArgs(unit, target.Cell, new List<WuxiaUnit>() { target }, skill, rate, type));
        }

        private SkillData FindCounterSkill(WuxiaUnit unit, WuxiaUnit target)
        {
            if (unit.LearnedSkills == null) return null;
            int distance = HexCoord.Distance(unit.Coord, target.Coord);
            // Equipped skills are tried in their order. A skill is taken only if it is learned, of
            // DamageType.Damage, and reaches the distance within MinRange to MaxRange inclusive:
            // at distance 2 a skill ranged 1 to 1 is passed over for a later one ranged 1 to 3.
            foreach (var id in unit.EquipSkills)
            {
                if (id.IsNullOrEmpty() || !unit.LearnedSkills.ContainsKey(id)) continue;
                var skill = unit.LearnedSkills[id];
                if (skill.Item == null) continue;
                if (skill.Item.DamageType != DamageType.Damage) continue;
                if (distance < skill.Item.MinRange || distance > skill.Item.MaxRange) continue;
                return skill;
            }
            return null;
        }
        #endregion
    }
}
