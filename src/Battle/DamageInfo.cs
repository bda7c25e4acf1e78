using System.Collections.Generic;
using Fenratro.Data;

namespace Fenratro.Battle
{
    /// <summary>
    /// One use of a skill: the damage done to each defender and what flows back to the attacker.
    /// </summary>
    public class DamageInfo
    {
        public WuxiaUnit Attacker { get; private set; }
        public SkillData Skill { get; private set; }

        public List<Damage> damages = new List<Damage>();

        /// <summary>
        /// HP the attacker drains from all hits together.
        /// </summary>
        public int DamageHPRecover = 0;

        /// <summary>
        /// MP the attacker drains from all hits together.
        /// </summary>
        public int DamageMPRecover = 0;

        /// <summary>
        /// Damage reflected back to the attacker.
        /// </summary>
        public int DamageToAttacker = 0;

        public DamageInfo(WuxiaUnit attacker, SkillData skill)
        {
            Attacker = attacker;
            Skill = skill;
        }
    }
}
