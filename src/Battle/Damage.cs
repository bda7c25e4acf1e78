namespace Fenratro.Battle
{
    /// <summary>
    /// Outcome of one attacker striking one defender: the rolls, the coefficients that
    /// BattleComputer fills in, and the final HP and MP amounts.
    /// </summary>
    public class Damage
    {
        public WuxiaUnit Attacker { get; private set; }
        public WuxiaUnit Defender { get; private set; }

        public DamageDirection direction = DamageDirection.Front;

        public float basic_damage = 0;
        public float dir_coefficient = 1;
        public float coefficient_of_critical = 1;
        public float element_coefficient = 1;
        public float skill_coefficient = 1;
        public float damage_add_of_counter = 1;

        public int final_damage = 0;
        public int mp_damage = 0;
        public int mp_recover_damage = 0;

        /// <summary>
        /// A hit lands unless the roll says otherwise; a critical skips the roll.
        /// </summary>
        public bool IsHit = true;
        public bool IsCritical = false;
        public bool IsDodge = false;
        public bool IsParry = false;
        public bool IsCounterAttack = false;
        public bool IsInvincibility = false;
        public bool IsHeal = false;

        /// <summary>
        /// Set when the defender stepped in front of GuardedUnit to take the blow.
        /// </summary>
        public bool guarded = false;
        public WuxiaUnit GuardedUnit;

        public Damage(WuxiaUnit attacker, WuxiaUnit defender)
        {
            Attacker = attacker;
            Defender = defender;
        }
    }
}
