/*
 * Event data for an element change, carrying the acting unit, the skill and an integer element
 * value, and readable from Lua.
 */
using Fenratro.Data;
using Fenratro.Utility;
using MoonSharp.Interpreter;
using UnityEngine;

namespace Fenratro.Battle
{
    [MoonSharpUserData]
    public class ChangeElementEventArgs : BattleEventArgs
    {
        public int Element;

        /// <summary>
        /// Uses the parameterless base constructor, so no target cell or defender list is set here,
        /// only attacker, element and skill.
        /// </summary>
        public ChangeElementEventArgs(WuxiaUnit _attacker, int _element, SkillData _skill):base()
        {
            this.Attacker = _attacker;
            this.Element = _element;
            this.Skill = _skill;
        }
    }
}
