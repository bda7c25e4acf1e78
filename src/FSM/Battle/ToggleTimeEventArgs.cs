/*
 * Event payload carrying one battle event time.
 */
using BehaviourMachine;
using Fenratro.Controller;
using UnityEngine;

namespace Fenratro.FSM.Battle
{
    public class ToggleTimeEventArgs : System.EventArgs
    {
        public Data.BattleEventToggleTime time;
    }
}
