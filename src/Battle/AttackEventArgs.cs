/*
 * Attack event data whose constructor passes attacker, target cell, defender list and skill
 * straight to BattleEventArgs; MoonSharp exposes the type to Lua scripts.
 */
using Fenratro.Data;
using Fenratro.Utility;
using MoonSharp.Interpreter;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.Battle
{
    [MoonSharpUserData]
    public class AttackEventArgs:BattleEventArgs
    {
        public AttackEventArgs(WuxiaUnit attacker, WuxiaCell point, List<WuxiaUnit> defender, SkillData skill)
            : base(attacker, point, defender, skill) { }
    }
}
