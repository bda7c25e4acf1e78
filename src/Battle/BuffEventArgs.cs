/*
 * Buff event data with no fields of its own: the constructor hands attacker, cell, defenders and
 * skill to BattleEventArgs, and Lua scripts can read it.
 */
using Fenratro.Data;
using MoonSharp.Interpreter;
using System.Collections.Generic;

namespace Fenratro.Battle
{
    [MoonSharpUserData]
    public class BuffEventArgs : BattleEventArgs
    {
        public BuffEventArgs(WuxiaUnit attacker, WuxiaCell point, List<WuxiaUnit> defender, SkillData skill)
            : base(attacker, point, defender, skill)
        { }
    }
}
