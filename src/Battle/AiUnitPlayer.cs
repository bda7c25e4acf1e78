/*
 * Unit player for AI control: Play stores the battle state machine it is given, and Update does no
 * work on each call.
 */
using Fenratro.FSM.Battle;
using System;
using UnityEngine;

namespace Fenratro.Battle
{
    public class AiUnitPlayer : UnitPlayer
    {
        private BattleStateMachine fsm;

        private System.Random _rnd;

        public AiUnitPlayer() : base()
        {
            _rnd = new System.Random();
        }

        public override void Play(BattleStateMachine fsm)
        {
            this.fsm = fsm;
        }

        public override void Update()
        {
        }
    }
}
