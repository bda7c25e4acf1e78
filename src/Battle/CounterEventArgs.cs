/*
 * Event data for a follow-up action such as a counter, pursuit or support, and readable from Lua.
 * Beyond the base attacker, cell, defenders and skill, it records the action kind and a float
 * dodge-related rate.
 */
using Fenratro.Data;
using MoonSharp.Interpreter;
using System;
using System.Collections.Generic;

namespace Fenratro.Battle
{
    [MoonSharpUserData]
    public class CounterEventArgs : BattleEventArgs
    {
        /// <summary>
        /// Both field defaults are overwritten, because the only constructor assigns the type and
        /// the rate from its arguments.
        /// </summary>
        public CounterType Type = CounterType.Counter;
        public float Rate_Of_Counter_For_Dodge = 1;

        public CounterEventArgs(WuxiaUnit attacker, WuxiaCell point, List<WuxiaUnit> defender, SkillData skill, float rate_of_counter_for_dodge, CounterType type) 
            : base(attacker, point, defender, skill)
        {
            this.Rate_Of_Counter_For_Dodge = rate_of_counter_for_dodge;
            this.Type = type;
        }

        public enum CounterType
        {
            Counter,
            Pursuit,
            Support
        }
    }
}
