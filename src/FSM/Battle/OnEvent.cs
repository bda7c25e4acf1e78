/*
 * Holds the battle while a scripted battle event runs. Entering sets fsm.OnEvent, which the other
 * battle states check right after raising their event to stop their own work. Every input override
 * is empty, so the player cannot act meanwhile. OnEventFinish clears the flag, sends ENDBATTLE if
 * the win/lose check now has a result, and otherwise sends the event that re-enters the state
 * matching fsm.Time.
 */
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.UI;
using BehaviourMachine;
using UnityEngine;

namespace Fenratro.FSM.Battle
{
    public class OnEvent : BattleState
    {
        protected override void OnEnable()
        {
            fsm.OnEvent = true;
        }

        /// <summary>
        /// Left empty, so the base OnDisable is not run.
        /// </summary>
        protected override void OnDisable()
        {

        }

        public override void OnKeyUp(Key key)
        {

        }

        public override void OnKeyDown(Key key)
        {

        }

        public override void OnKeyHeld(Key key)
        {
        }

        public override void OnRightAxisMove(Vector2 axis)
        {
        }

        public override void OnLeftAxisMove(Vector2 axis)
        {
        }

        public override void OnDPadAxisMove(Vector2 axis)
        {
        }

        public override void OnThirdAxisMove(float axis)
        {

        }

        public void OnEventFinish()
        {
            fsm.OnEvent = false;
            fsm.WinLose.CheckWinLose(fsm.Time);
            if (fsm.WinLose.Type != WinLoseType.None)
            {
                SendEvent("ENDBATTLE");
                return;
            }
            // fsm.Time holds the time stamped by the state that raised the event, so that state is
            // entered again; times not listed here send nothing.
            switch (fsm.Time)
            {
                case BattleEventToggleTime.BeginBattle:
                    SendEvent("BEGINBATTLE");
                    break;
                case BattleEventToggleTime.BeginTurn:
                    SendEvent("BEGINTURN");
                    break;
                case BattleEventToggleTime.BeginUnit:
                    SendEvent("BEGINUNIT");
                    break;
                case BattleEventToggleTime.EndBattle:
                    SendEvent("ENDBATTLE");
                    break;
                case BattleEventToggleTime.EndTurn:
                case BattleEventToggleTime.EndAITurn:
                    SendEvent("ENDTURN");
                    break;
                case BattleEventToggleTime.EndUnit:
                    SendEvent("ENDUNIT");
                    break;
            }
        }

    }
}
