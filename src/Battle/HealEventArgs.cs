/*
 * Heal event data with no extra fields: the constructor passes attacker, cell, defender list and
 * skill to BattleEventArgs, and Lua scripts can read it.
 */
using Fenratro.Data;
using MoonSharp.Interpreter;
using System.Collections.Generic;

namespace Fenratro.Battle
{
    [MoonSharpUserData]
    public class HealEventArgs : BattleEventArgs
    {
        public HealEventArgs(WuxiaUnit attacker, WuxiaCell point, List<WuxiaUnit> defender, SkillData skill) 
            : base(attacker, point, defender, skill)
        { }
    }
}
