/*
 * Abstract base for battle event data: attacker, defending units, target cell and skill. The full
 * constructor replaces the default empty defender list with the list passed in, which may be null.
 */
using Fenratro.Data;
using System;
using System.Collections.Generic;

namespace Fenratro.Battle
{
    public abstract class BattleEventArgs : EventArgs
    {
        public WuxiaUnit Attacker { get; set; }

        public List<WuxiaUnit> Defender { get; set; } = new List<WuxiaUnit>();

        public WuxiaCell Point { get; set; }

        public SkillData Skill { get; set; }

        public BattleEventArgs(WuxiaUnit attacker, WuxiaCell point, List<WuxiaUnit> defender, SkillData skill)
        {
            Attacker = attacker;
            Point = point;
            Defender = defender;
            Skill = skill;
        }

        public BattleEventArgs() : base() { }
    }
}
