/*
 * Starts a faction's turn. OnEnable raises PlayerBeginTurn or EnemyBeginTurn, where every faction
 * other than Enemy and Single counts as a player side. Unless an event takes over, it plays the
 * turn banner and then runs BeginGameTurn. That calls OnTurnStart on this turn's units, fires
 * BeginTurn buffers for the current faction, removes the units they killed, and sends ENDBATTLE if
 * a result is found. Otherwise the Player faction raises the turn count, selects its first unit
 * and sends FINISHED.
 */
using System.Linq;
using Fenratro.Data;
using Fenratro.Battle;
using Fenratro.Controller;
using UnityEngine;
using Fenratro.UI;
using System;

namespace Fenratro.FSM.Battle
{
    public class BeginTurn : BattleState
    {
        protected override async void OnEnable()
        {
            fsm.Time = BattleEventToggleTime.BeginTurn;
            bool isPlayerTurn = fsm.CurrentFaction != Faction.Enemy && fsm.CurrentFaction != Faction.Single;
            BattleEventToggleTime eventType = isPlayerTurn ? BattleEventToggleTime.PlayerBeginTurn : BattleEventToggleTime.EnemyBeginTurn;
            fsm.OnBattleEvent(eventType);
            if (fsm.OnEvent)
                return;

            await fsm.UI.battleTurn.NextTurnAsync(isPlayerTurn);
            fsm.UI.battleTurn.Hide();
            BeginGameTurn();
        }

        void BeginGameTurn()
        {
            // ==================================OnTurnStart==================================
            foreach (var item in ThisTurnUnits)
            {
                item.OnTurnStart();
            }
            // ==================================OnBufferEvent(Data.BufferTiming.BeginTurn)==================================
            var currentFactionUnit = fsm.WuxiaUnits.Where((unit) => unit.faction == fsm.CurrentFaction);
            foreach (var item in currentFactionUnit)
            {
                item.OnBufferEvent(BufferTiming.BeginTurn);
            }
            // A unit that its buffers bring to 0 HP falls as a struck one does, and the battle is
            // checked for a result.
            foreach (var item in currentFactionUnit.Where(unit => unit.IsDead).ToList())
            {
                item.Die();
                Manager.UnitGenerator.OnUnitDestory(item, true);
            }
            if (fsm.WinLose.CheckWinLose(fsm.Time) != WinLoseType.None)
            {
                SendEvent("ENDBATTLE");
                return;
            }


            // Only Player counts the turn and goes to unit selection; every other faction,
            // including one shown with the player banner above, is handed to AI.
            switch (fsm.CurrentFaction)
            {
                case Faction.Player:
                    if (fsm.CurrentFaction == Faction.Player)
                    {
                        fsm.Turn++;
                    }
                    // 第一個我方單位

                    FirstUnitSelect();

                    SendEvent("FINISHED");
                    break;
                default:
                    SendEvent("AI");
                    break;
            }
        }
    }
}
