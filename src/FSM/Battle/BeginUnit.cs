/*
 * Runs one selected unit's action phase. OnEnable raises the BeginUnit event; unless an event
 * takes over, InitBeginUnit skips a finished unit, ends one that has acted and moved, or opens its
 * menu and walk range, and the UI's skill and rest callbacks are hooked. Hovering previews a path
 * inside _pathsInRange, a left click commits it with MOVE, and a right click or Cancel after
 * moving puts the unit back and re-runs InitBeginUnit. Skills leave through ABILITYRANGE, resting
 * through FINISHED, and cancelling before a move through WAITINPUT.
 */
using System;
using System.Collections.Generic;
using Fenratro.Battle;
using Fenratro.Controller;
using Fenratro.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using Fenratro.FSM.Main;
using Fenratro.UI;
using Random = UnityEngine.Random;
using BehaviourMachine;
using Fenratro.Flow;

namespace Fenratro.FSM.Battle
{
    /// <summary>
    /// Payload for ABILITYRANGE: the acting unit and the skill chosen in AfterSkillClick.
    /// </summary>
    class UnitAbilityRangeEventArgs : EventArgs
    {
        public WuxiaUnit selectedUnit;
        public SkillData skill = null;
    }

    public class BeginUnit : InputState
    {
        /// <summary>
        /// Cells the selected unit can walk to, from GetCellRange; null until MoveRange(true) first
        /// runs and emptied on disable. It is used to mark the range and to test whether a clicked
        /// or hovered cell is reachable.
        /// </summary>
        private List<WuxiaCell> _pathsInRange;
        /// <summary>
        /// Set once the unit rests; it blocks cell clicks, a second Rest and the Cancel key until
        /// InitUnit clears it.
        /// </summary>
        private bool IsRest = false;

        /// <summary>
        /// Last cell the cursor selected; AfterSkillClick selects it again when another unit stands
        /// on it.
        /// </summary>
        private WuxiaCell CurrentCell;

        protected override void OnEnable()
        {
            base.OnEnable();
            fsm.Time = BattleEventToggleTime.BeginUnit;
            
            fsm.OnBattleEvent(BattleEventToggleTime.BeginUnit);

            if (fsm.OnEvent)
                return;

            InitBeginUnit();
            // Buffers with BeginUnit timing fire each time this state is entered without an event
            // taking over, after the unit has been set up.
            Manager.OnBufferEvent(BufferTiming.BeginUnit);
            fsm.UI.SkillClick = OnSkillClick;
            fsm.UI.RestClick = OnRestClick;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Emptying the list rather than nulling it lets MoveRange's null check pass with
            // nothing left to unmark.
            _pathsInRange?.Clear();
            foreach (var item in fsm.WuxiaCells)
            {
                item.Value.UnMark();
            }
            if (SelectedUnit != null)
                SelectedUnit.Actor.Move = false;
        }

        /// <summary>
        /// Decides what to do with SelectedUnit, which must be set on entry. It is also re-run
        /// after a cancelled move, after a click picks another unit and after ChangeElement, so it
        /// must handle a unit that has already moved.
        /// </summary>
        private void InitBeginUnit()
        {
            if (SelectedUnit.IsEndUnit)
            {
                // 若單位結束則不選取
                SendEvent("FINISHED");
            }
            else if (SelectedUnit.IsAction && SelectedUnit.IsMoved)
            {
                // 若不用選取則自動執行
                SelectedUnit.OnUnitEnd();
                SendEvent("FINISHED");
            }
            else
                // 初始化
                InitUnit();
        }

        /// <summary>
        /// Refreshes the info panel, opens the action menu with the battle manager's show flags,
        /// and aims the camera and cursor at the unit. It then shows either the walk range (not
        /// moved) or the path already taken (moved). IsRest is reset so a unit reached by
        /// ChangeUnit or a click can rest again.
        /// </summary>
        void InitUnit()
        {
            IsRest = false;
            fsm.UI.UpdateUnitInfo(SelectedUnit);
            fsm.UI.OpenMenu(SelectedUnit, fsm.BattleManager.IsShowSkill, fsm.BattleManager.IsShowSpecial, fsm.BattleManager.IsShowItem);
            BattleCamera.Target = SelectedUnit.transform;
            // 游標直移至所選單位
            if (SelectedUnit != null)
            {
                // 選擇目標Cell
                fsm.OnCursorSelected(SelectedUnit.Cell);
            }

            if (!SelectedUnit.IsMoved)
            {
                // 每次點選單位的時候便計算可以行動的次數 2019/07/17
                SelectedUnit.CalculationNumber_Of_Movements();
                // 如果單位狀態有「硬直」
                if (SelectedUnit[BattleRestrictedState.Daze] >= 1)
                {
                    string message = Game.Data.Get<StringTable>("SecondaryInterface1215").Text;
                    Game.UI.AddMessage(message);
                }
                else
                {
                    // True when the Move stat exceeds the movements available this time and there
                    // is no MoveAgain state; e.g. Move 4 with Number_Of_Movements 0 shows one
                    // message, Move 4 with 2 shows the other.
                    var InActable = SelectedUnit[BattleProperty.Move] > SelectedUnit.Number_Of_Movements && SelectedUnit[BattleLiberatedState.MoveAgain] == 0;
                    if (InActable)
                    {
                        if (SelectedUnit.Number_Of_Movements == 0)
                        {
                            string message = Game.Data.Get<StringTable>("SecondaryInterface1214").Text;
                            Game.UI.AddMessage(message);
                        }
                        else
                        {
                            string message = Game.Data.Get<StringTable>("SecondaryInterface1217").Text;
                            Game.UI.AddMessage(message);
                        }
                    }
                    // 確認是否被「沉默」限制行動
                    if (SelectedUnit[Fenratro.Battle.BattleRestrictedState.Seal] >= 1)
                    {
                        // "已被限制行動！"
                        string message = Game.Data.Get<StringTable>("SecondaryInterface1218").Text;
                        Game.UI.AddMessage(message);
                    }
                }

                // 顯示走路範圍判定式
                SelectedUnit.Actor.Move = false;
                // Clears the previously marked walk path before the fresh range is marked.
                UnMarkCells(SelectedUnitWalkPath);
                MoveRange(true);
            }
            else
            {
                // A moved unit keeps its actor in Move mode; MoveRange(false) only clears the old
                // range, and the taken path is marked again.
                SelectedUnit.Actor.Move = true;
                MoveRange(false);
                // 重新標記路線
                MarkCells(SelectedUnitWalkPath, CellMarkType.WalkPath);
            }
        }

        public override void OnKeyDown(Key key)
        {
            // The key hint on the battle UI is refreshed before the base handler runs and before
            // the key is dispatched.
            var battleUI = Game.UI.Get<UIBattle>();
            if (battleUI != null && battleUI.isActiveAndEnabled)
                battleUI.RefreshKeyHint();
            
            base.OnKeyDown(key);
            switch (key)
            {
                case Key.Y:
                    if (SelectedCell.Unit != null)
                        fsm.UI.OpenBattleStatus(SelectedCell.Unit);
                    break;
                case Key.Submit:
                    // 選擇走位使用最新的路線              
                    OnCellClicked(SelectedCell, PointerEventData.InputButton.Left);
                    break;
                case Key.Cancel:
                    // After a move, Cancel undoes it and re-initialises the unit; during a rest it
                    // does nothing; before a move it drops the selection through OnCancel.
                    if (SelectedUnit.IsMoved && !IsRest)
                    {
                        SelectedUnit.BackToOriginCell();
                        foreach (var c in _pathsInRange)
                            c.UnMark();
                        InitBeginUnit();
                    }
                    else if (IsRest)
                        break;

                    else
                        OnCancel();
                    break;
                case Key.LB:
                    ChangeUnit(true);
                    break;
                case Key.RB:
                    ChangeUnit(false);
                    break;
                case Key.LT:
                case Key.RT:
                    // The menu input goes on top of this state's input; AfterSkillClick (and
                    // ChangeElement) pops it again.
                    Input.Push((StateInput)fsm.UI);
                    fsm.UI.SetMenuInput();
                    break;
                // Skill keys pass the menu slot index to KeyBoardSkill; the special skill uses
                // index 10.
                case Key.Skill01:
                    fsm.UI.KeyBoardSkill.Invoke(0);
                    break;
                case Key.Skill02:
                    fsm.UI.KeyBoardSkill.Invoke(1);
                    break;
                case Key.Skill03:
                    fsm.UI.KeyBoardSkill.Invoke(2);
                    break;
                case Key.Skill04:
                    fsm.UI.KeyBoardSkill.Invoke(3);
                    break;
                case Key.SpecialSkill:
                    fsm.UI.KeyBoardSkill.Invoke(10);
                    break;
                case Key.SwitchEquip:
                    fsm.UI.EquipClick.Invoke();
                    break;
                case Key.UsePotion:
                    fsm.UI.PotionClick.Invoke();
                    break;
                case Key.Rest:
                    // A repeated Rest press is ignored once IsRest is set.
                    if (IsRest)
                        break;

                    fsm.UI.RestClick.Invoke();
                    IsRest = true;
                    break;
                case Key.FastMovie:
                    var uiFastMovie = Game.UI.Get<UIFastMovie>();
                    if (uiFastMovie != null) uiFastMovie.OnClick();
                    break;
                case Key.Menu:
                    break;
                case Key.Home:
                    break;
            }
        }

        /// <summary>
        /// Switching is refused once the unit has moved or is still moving, so a move must be
        /// undone first. After the base class picks the next unit, InitUnit sets it up directly,
        /// without InitBeginUnit's end checks.
        /// </summary>
        protected override void ChangeUnit(bool isReverse = false)
        {
            if (SelectedUnit.IsMoved)
                return;
            if (SelectedUnit.IsMoving)
                return;
            base.ChangeUnit(isReverse);
            InitUnit();
        }

        /// <summary>
        /// Closes the menu and clears SelectedUnit before WAITINPUT, so no unit stays selected.
        /// </summary>
        public void OnCancel()
        {
            fsm.UI.CloseMenu();
            SelectedUnit = null;
            SendEvent("WAITINPUT");
        }

        /// <summary>
        /// Sets IsRest, has the unit ReCover and spends all its movements. After a pause it
        /// finishes the unit, passing an AwaitTime of 0.8 in EndUnitEventArgs.
        /// </summary>
        public async void OnRestClick()
        {
            IsRest = true;
            if (SelectedUnit != null)
            {
                SelectedUnit?.ReCover();
                SelectedUnit.Number_Of_Movements = 0;
            }
            await 0.5f;
            SendEvent("FINISHED", new EndUnitEventArgs() { AwaitTime = 0.8f });
        }
        /// <summary>
        /// 技能按下
        /// </summary>
        /// <param name="_skill">被按下的技能，若玩家按下技能按鈕或使用移動下一個單位則為null</param>
        public void OnSkillClick(SkillData _skill)
        {
            if (_skill == null)
                return;

            // The info panel is refreshed for every skill except changeelement; a skill still on
            // cooldown (CurrentCD > 0) stops after that refresh.
            if (_skill.Id != "changeelement")
                fsm.UI.UpdateUnitInfo(SelectedUnit);

            if (_skill.CurrentCD > 0) return;
            if (_skill.Id == "changeelement")
                ChangeElement(_skill);
            else
                AfterSkillClick(_skill);
        }

        /// <summary>
        /// The element list opens on the unit's element; the chosen one becomes the unit's and the
        /// skill is its action. Cancelling goes back to the unit's menu.
        /// </summary>
        private void ChangeElement(SkillData _skill)
        {
            var unit = SelectedUnit;
            Input.Pop((StateInput)fsm.UI);
            fsm.UI.CloseMenu();
            fsm.UI.OpenAttributeList(unit.Element, element =>
            {
                unit.Element = element;
                unit.IsAction = true;
                // Choosing an element counts as the unit's action and puts the skill on full
                // cooldown; the re-run of InitBeginUnit then ends the unit if it has also moved.
                _skill.CurrentCD = _skill.MaxCD;
                InitBeginUnit();
            }, InitBeginUnit);
        }

        /// <summary>
        /// Pops the menu input, clears the walk range and sends ABILITYRANGE with the unit and
        /// skill. The lines after the event still run, and the menu closes only after the 0.5
        /// await.
        /// </summary>
        public async void AfterSkillClick(SkillData _skill)
        {
            Input.Pop((StateInput)fsm.UI);
            var args = new UnitAbilityRangeEventArgs()
            {
                selectedUnit = SelectedUnit,
                skill = _skill
            };
            UnMarkCells(_pathsInRange);
            SendEvent("ABILITYRANGE", args);
            if (CurrentCell.Unit != null && CurrentCell.Unit != SelectedUnit)
            {
                fsm.OnCursorSelected(CurrentCell);
            }
            await 0.5f;
            fsm.UI.CloseMenu();
        }

        /// <summary>
        /// Always unmarks the previous range. With is_show it recomputes reachable cells from the
        /// unit's cell, faction and Number_Of_Movements and marks them; otherwise _pathsInRange
        /// keeps the old, now unmarked, cells.
        /// </summary>
        public void MoveRange(bool is_show)
        {
            // 重設顯示
            if (_pathsInRange != null)
            {
                _pathsInRange.ForEach(c => c.UnMark());
            }

            if (is_show)
            {
                _pathsInRange = fsm.BattleManager.GetCellRange(SelectedUnit.Cell.Coord, SelectedUnit.faction, SelectedUnit.Number_Of_Movements, false);
                MarkCells(_pathsInRange, CellMarkType.WalkRange);
            }
        }

        /// <summary>
        /// Grid clicks, also used by Submit. Nothing happens during a rest. A right click after a
        /// move undoes it; other buttons except left are ignored. A left click does nothing while
        /// the unit is moving or has moved, or on an unwalkable cell.
        /// </summary>
        public override void OnCellClicked(WuxiaCell cell, PointerEventData.InputButton btn)
        {
            if (IsRest)
                return;

            if (btn == PointerEventData.InputButton.Right && SelectedUnit.IsMoved)
            {
                // 1.返回原點
                SelectedUnit.BackToOriginCell();
                foreach (var c in _pathsInRange)
                {
                    c.UnMark();
                }

                InitBeginUnit();
                return;
            }
            else if (btn != PointerEventData.InputButton.Left)
                return;

            if (SelectedUnit.IsMoving || SelectedUnit.IsMoved)
                return;

            if (!cell.Walkable)
                return;

            // An occupied cell never becomes a move target; it only switches selection to a unit
            // of this turn's faction that has not ended.
            if (cell.Unit != null)
            {
                // 如果此單位隸屬於此回合球員，且不為結束回合則選取它進行「行動」 2019/07/17
                if (cell.Unit.faction == fsm.CurrentFaction && !cell.Unit.IsEndUnit)
                {
                    SelectedUnit = cell.Unit;
                    InitBeginUnit();
                }

                return;
            }

            // A reachable empty cell commits the move: the path from the unit's cell to the target
            // within the range is recomputed and marked, then MOVE is sent.
            if (_pathsInRange != null && _pathsInRange.Contains(cell))
            {
                SelectedUnitWalkPath = fsm.BattleManager.GetWalkPath(SelectedUnit.Cell, cell, _pathsInRange, SelectedUnit.faction);
                MarkCells(SelectedUnitWalkPath, CellMarkType.WalkPath);
                SendEvent("MOVE");
                return;
            }
        }

        /// <summary>
        /// When the cursor leaves a cell, the whole walk range is marked again over any previewed
        /// path, unless the unit has moved.
        /// </summary>
        public override void OnCellDeselected(WuxiaCell cell)
        {
            base.OnCellDeselected(cell);
            if (SelectedUnit.IsMoved)
                return;
            MarkCells(_pathsInRange, CellMarkType.WalkRange);
        }

        /// <summary>
        /// Shows info for another unit under the cursor, else for the selected one. Before a move
        /// it previews the path to a reachable cell in SelectedUnitWalkPath, which InitUnit marks
        /// again once the unit has moved; after a move it keeps the taken path marked.
        /// </summary>
        public override void OnCellSelected(WuxiaCell cell)
        {
            CurrentCell = cell;
            if (cell.Unit != null && cell.Unit != SelectedUnit)
            {
                fsm.UI.UpdateUnitInfo(cell.Unit);
            }
            else 
            {
                fsm.UI.UpdateUnitInfo(SelectedUnit);
            }

            if(SelectedUnit.IsMoved)
            {
                MarkCells(SelectedUnitWalkPath, CellMarkType.WalkPath);
            }
            else 
            {
                if (_pathsInRange != null && _pathsInRange.Contains(cell))
                {
                    SelectedUnitWalkPath = fsm.BattleManager.GetWalkPath(SelectedUnit.Cell, cell, _pathsInRange, SelectedUnit.faction);
                    MarkCells(SelectedUnitWalkPath, CellMarkType.WalkPath);
                }
            }
            base.OnCellSelected(cell);
        }
    }
}
