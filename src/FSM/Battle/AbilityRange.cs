/*
 * Lets the player aim and use one skill. OnEnable takes the unit and skill, marks the skill's
 * range, and puts the cursor on the first cell in range order whose unit Manager.IsTarget accepts,
 * or else on the unit. Each cursor move through OnCellSelected redraws the marks and shows a
 * prediction. A left click or Submit on a cell whose area holds targets runs Manager.ProcessSkill,
 * and the busy flag blocks input while it plays.
 */
using System.Collections.Generic;
using Fenratro.Battle;
using Fenratro.Controller;
using Fenratro.Data;
using UnityEngine.EventSystems;

namespace Fenratro.FSM.Battle
{
    /// <summary>
    /// Aiming a skill: its range is marked, the cursor starts on the nearest cell that holds a
    /// target, moving it shows the area and the expected damage, Submit uses the skill
    /// (FINISHED) and Cancel goes back to the unit's menu (CANCEL).
    /// </summary>
    public class AbilityRange : InputState
    {
        private WuxiaUnit unit;
        private SkillData skill;
        private List<WuxiaCell> range;
        private List<WuxiaCell> area;
        private bool busy;

        protected override void OnEnable()
        {
            base.OnEnable();
            var args = fsm.eventArgs as UnitAbilityRangeEventArgs;
            busy = false;
            // Without event arguments the selected unit is used. A missing unit, or a skill with
            // no Item, cancels at once, before range is set.
            unit = args?.selectedUnit ?? SelectedUnit;
            skill = args?.skill;
            if (unit == null || skill?.Item == null)
            {
                SendEvent("CANCEL");
                return;
            }
            range = Manager.GetSkillRange(unit, skill);
            MarkCells(range, CellMarkType.AttackRange);

            WuxiaCell first = null;
            foreach (var cell in range)
            {
                if (cell.Unit != null && Manager.IsTarget(unit, skill, cell.Unit))
                {
                    first = cell;
                    break;
                }
            }
            fsm.OnCursorSelected(first ?? unit.Cell);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Both markings and both prediction panels are cleared however the state is left.
            UnMarkCells(area);
            UnMarkCells(range);
            fsm.UI.CloseAttackInfo();
            fsm.UI.CloseHealInfo();
        }

        public override void OnKeyDown(Key key)
        {
            if (busy) return;
            base.OnKeyDown(key);
            switch (key)
            {
                case Key.Submit:
                    OnCellClicked(SelectedCell, PointerEventData.InputButton.Left);
                    break;
                case Key.Cancel:
                    SendEvent("CANCEL");
                    break;
            }
        }

        public override void OnCellSelected(WuxiaCell cell)
        {
            // Every cursor move first clears the old area and redraws the range, since area marks
            // cover range cells. A cell outside the range leaves only the range shown.
            UnMarkCells(area);
            MarkCells(range, CellMarkType.AttackRange);
            fsm.UI.CloseAttackInfo();
            fsm.UI.CloseHealInfo();
            if (cell == null || range == null || !range.Contains(cell)) return;

            area = Manager.GetSkillArea(unit, skill, cell);
            MarkCells(area, CellMarkType.AttackTarget);
            var target = cell.Unit;
            if (target == null || !Manager.IsTarget(unit, skill, target)) return;

            var computer = BattleComputer.Instantiate;
            computer.Initialize();
            computer.AttachBattleComputerProperty(unit, target);
            int critical = (int)computer.Calculate_Critical_Rate();
            var table = Manager.ElementTable[unit.Element];
            // The target counts as weak when the first element in the attacker's row of the
            // element table equals the target's element and the target has an element.
            bool weak = (int)table.Item1 == target.Element && target.Element != (int)Element.None;
            if (skill.Item.DamageType == DamageType.Heal || skill.Item.DamageType == DamageType.MpRecover)
            {
                // Heal and MP-recover skills show a fixed hit of 100 and a prediction taken from
                // the unit's own formula properties.
                fsm.UI.OpenHealInfo(100, critical, skill.GetPredictionDamage(unit.GetFormulaProperty(), unit.info, 0, unit), weak, target);
                return;
            }
            // The unit turns to its target before it strikes, so it faces along the line to it.
            var damage = new Damage(unit, target);
            var direction = computer.ProcessTargetOrientation(damage, target.transform.position - unit.transform.position, target.transform.forward);
            // The damage is built in order: basic damage (dart damage for throwing skills), then
            // the element and skill coefficients, then Calculate_Final_Damage fills final_damage.
            // The hit rate is computed from the same Damage.
            damage.basic_damage = skill.Item.DamageType == DamageType.Throwing ? computer.Calculate_Basic_Dart_Damage(false) : computer.Calculate_Basic_Damage(false);
            damage.element_coefficient = computer.ProcessElementTable(Manager.ElementTable);
            damage.skill_coefficient = computer.Calculate_Skill_Coefficient(skill);
            computer.Calculate_Final_Damage(damage, skill);
            fsm.UI.OpenAttackInfo((int)computer.Calculate_Hit_Rate(damage), critical, damage.final_damage, direction, weak, target);
        }

        public override async void OnCellClicked(WuxiaCell cell, PointerEventData.InputButton btn)
        {
            if (busy) return;
            if (btn == PointerEventData.InputButton.Right)
            {
                SendEvent("CANCEL");
                return;
            }
            if (btn != PointerEventData.InputButton.Left || cell == null || !range.Contains(cell)) return;
            // A click on a range cell whose area holds no target does nothing, so the skill is
            // never spent on empty ground.
            if (Manager.GetSkillTargets(unit, skill, cell).Count == 0) return;

            // busy is set before the await, so clicks and keys are ignored while the skill plays.
            // Marks and panels are closed first so they don't stay on screen during it.
            busy = true;
            UnMarkCells(area);
            UnMarkCells(range);
            fsm.UI.CloseAttackInfo();
            fsm.UI.CloseHealInfo();
            fsm.UI.CloseMenu();
            await Manager.ProcessSkill(unit, skill, cell);
            busy = false;
            // The state may have been left while the skill played; in that case no event is sent.
            if (!enabled) return;

            if (fsm.WinLose.CheckWinLose(fsm.Time) != WinLoseType.None)
                SendEvent("ENDBATTLE");
            else
                SendEvent("FINISHED");
        }
    }
}
