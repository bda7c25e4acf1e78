using System;
using System.Collections.Generic;
using System.Linq;
using BehaviourMachine;
using Fenratro.Battle;
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenratro.FSM.Battle
{
    /// <summary>
    /// The battle's state machine: it owns the battle manager, keeps whose turn it is, the turn
    /// count and the selected unit and cell, and hands input and cell picks to its enabled state.
    /// Its transitions are data in its view (GameConfig.BattleFSMPath).
    /// </summary>
    public class BattleStateMachine : GameStateMachine
    {
        private static readonly Faction[] turnOrder = { Faction.Player, Faction.Teamofplayer, Faction.Enemy, Faction.Single };

        public WuxiaBattleManager BattleManager { get; private set; }

        public WuxiaUnitGenerator UnitGenerator => BattleManager.UnitGenerator;

        public List<WuxiaUnit> WuxiaUnits => UnitGenerator.WuxiaUnits;

        public Dictionary<string, WuxiaCell> WuxiaCells => BattleManager.GridGenerator.HexInfoList;

        public WuxiaBattleWinLose WinLose => BattleManager.BattleWinLose;

        public UIBattle UI { get; private set; }

        public Faction CurrentFaction { get; set; } = Faction.Player;

        /// <summary>
        /// Rounds begun; it goes up at the start of each Player turn.
        /// </summary>
        public int Turn { get; set; }

        /// <summary>
        /// The moment of the battle now running, for scheduled events and win/lose checks.
        /// </summary>
        public BattleEventToggleTime Time { get; set; }

        /// <summary>
        /// True while a scheduled event holds the battle.
        /// </summary>
        public bool OnEvent { get; set; }

        public WuxiaUnit SelectedUnit { get; set; }

        public WuxiaCell SelectedCell { get; set; }

        public List<WuxiaCell> SelectedUnitWalkPath { get; set; }

        public BattleState CurrentState => enabledState as BattleState;

        /// <summary>
        /// Units of a side that fought, fallen ones too.
        /// </summary>
        public List<WuxiaUnit> this[Faction faction] => WuxiaUnits.Concat(UnitGenerator.DeadUnits).Where(u => u.faction == faction).ToList();

        /// <summary>
        /// Builds the battle of the BattleArea row battleId under this machine and opens the battle
        /// form; the start state runs from the next frame.
        /// </summary>
        public void StartBattle(string battleId)
        {
            var prefab = Game.Resource.Load<GameObject>(GameConfig.BattleManager);
            var obj = prefab != null ? UnityEngine.Object.Instantiate(prefab) : new GameObject("WuxiaBattleManager");
            obj.transform.SetParent(transform, false);
            BattleManager = obj.GetComponent<WuxiaBattleManager>();
            if (BattleManager == null || !BattleManager.Initialize(this, battleId))
            {
                Logger.LogError("戰鬥無法開始 : " + battleId);
                enabled = false;
                Game.FSM.SendEvent("BATTLE_END");
                return;
            }
            Turn = 0;
            CurrentFaction = Faction.Player;
            OnEvent = false;

            UI = Game.UI.Open<UIBattle>();
            UI.Initialize(this);
            UI.ShowLoading();
            Game.UI.TouchController.OnMouseMove += OnMouseMove;
            Game.UI.TouchController.OnMouseDown += OnMouseDown;
        }

        /// <summary>
        /// The next side in turn order that still has living units; turns wrap round to Player.
        /// </summary>
        public Faction NextFaction()
        {
            int index = Array.IndexOf(turnOrder, CurrentFaction);
            for (int i = 1; i <= turnOrder.Length; i++)
            {
                var faction = turnOrder[(index + i) % turnOrder.Length];
                if (this[faction].Exists(u => !u.IsDead)) return faction;
            }
            return CurrentFaction;
        }

        public void OnBattleEvent(BattleEventToggleTime time)
        {
            BattleManager.OnBattleEvent(time);
        }

        /// <summary>
        /// Puts the cursor on cell: the enabled state hears of the cell left and the cell chosen.
        /// </summary>
        public void OnCursorSelected(WuxiaCell cell)
        {
            if (cell == null) return;
            var state = CurrentState;
            if (SelectedCell != null && SelectedCell != cell) state?.OnCellDeselected(SelectedCell);
            SelectedCell = cell;
            state?.OnCellSelected(cell);
        }

        public void OnMouseMove(float x, float y)
        {
            var cell = GetCellAtScreen(x, y);
            if (cell != null && cell != SelectedCell) OnCursorSelected(cell);
        }

        public void OnMouseDown(float x, float y, PointerEventData.InputButton btn)
        {
            var cell = GetCellAtScreen(x, y);
            if (cell == null) return;
            OnCursorSelected(cell);
            CurrentState?.OnCellClicked(cell, btn);
        }

        /// <summary>
        /// The cell under a screen point, found where the camera's ray meets the grid's plane.
        /// </summary>
        private WuxiaCell GetCellAtScreen(float x, float y)
        {
            var cam = Camera.main;
            if (cam == null || BattleManager == null) return null;
            var grid = BattleManager.GridGenerator;
            var ray = cam.ScreenPointToRay(new Vector3(x, y, 0));
            var plane = new Plane(Vector3.up, grid.Grid.position);
            if (!plane.Raycast(ray, out float enter)) return null;
            var local = grid.Grid.InverseTransformPoint(ray.GetPoint(enter));
            return grid.GetCellByPosition(local, Vector3.zero);
        }

        protected override void OnEnableState(InternalStateBehaviour childState)
        {
            base.OnEnableState(childState);
            if (childState is IControllable input) Game.Input.Push(input);
        }

        protected override void OnDisableState(InternalStateBehaviour childState)
        {
            if (childState is IControllable input) Game.Input.Pop(input);
            base.OnDisableState(childState);
        }

        private void OnDestroy()
        {
            if (CurrentState != null) Game.Input?.Pop(CurrentState);
            if (Game.UI?.TouchController != null)
            {
                Game.UI.TouchController.OnMouseMove -= OnMouseMove;
                Game.UI.TouchController.OnMouseDown -= OnMouseDown;
            }
        }
    }
}
