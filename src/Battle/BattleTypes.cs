namespace Fenratro.Battle
{
    /// <summary>
    /// Battle stats of a unit. The members up to Element are the ones battle formulas read; HP and
    /// MP are each followed by their maximum.
    /// </summary>
    public enum BattleProperty
    {
        HP,
        Max_HP,
        MP,
        Max_MP,
        Attack,
        Defense,
        Hit,
        Dodge,
        Parry,
        Critical,
        Counter,
        Move,
        Element,
        Hit_Rate,
        Dodge_Rate,
        Parry_Rate,
        Critical_Rate,
        Counter_Rate,
        Critical_Damage_Add,
        Attack_Damage_Add,
        Attack_Damage_Sub,
        Defend_Damage_Add,
        Defend_Damage_Sub,
        Attack_Weak_Add,
        Defend_Weak_Sub,
        Back_Attack_Damage_Add,
        Back_Defend_Damage_Sub,
        Side_Attack_Damage_Add,
        Side_Defend_Damage_Sub,
        Parry_Damage_Sub,
        Defend_Counter_Add,
        Counter_Range,
        Pursuit_Attack,
        Pursuit_Range,
        Support_Counter,
        Skill_HP_Expend,
        Skill_MP_Expend,
        HPMP_Damage_Add,
        HP_Change_MP_OF_HP_Ratio,
        HP_Change_MP_OF_MP_Ratio,
        Damage_HP_Recover,
        Damage_MP_Recover,
        DamageBack
    }

    /// <summary>
    /// Helpful states a buffer may put on a unit (counted in stacks).
    /// </summary>
    public enum BattlePositiveState
    {
        Regeneration,
        Concentration
    }

    /// <summary>
    /// Harmful states a buffer may put on a unit (counted in stacks).
    /// </summary>
    public enum BattleNegativeState
    {
        Poison,
        Bleed
    }

    /// <summary>
    /// States that lift a rule of battle for the unit.
    /// </summary>
    public enum BattleLiberatedState
    {
        Force_Hit,
        Force_Dodge,
        Force_Parry,
        Force_Critical,
        Force_Counter,
        Invincibility,
        One_Shot,
        MoveAgain,
        No_Consumption
    }

    /// <summary>
    /// States that take an ability away from the unit.
    /// </summary>
    public enum BattleRestrictedState
    {
        Daze,
        Seal,
        No_Dodge,
        No_Parry,
        No_Critical,
        No_Counter
    }

    /// <summary>
    /// The groups of values a BattleAttributes holds.
    /// </summary>
    public enum BattleAttributesType
    {
        NurturanceProperty,
        BattleProperty,
        PositiveState,
        NegativeState,
        LiberatedState,
        RestrictedState
    }

    /// <summary>
    /// Side of the defender that an attack comes from.
    /// </summary>
    public enum DamageDirection
    {
        Front,
        Side,
        Back
    }

    /// <summary>
    /// Style of a floating battle message.
    /// </summary>
    public enum MessageType
    {
        Normal,
        Critical,
        Crit,
        Heal,
        Weak,
        Miss,
        Dodge,
        Parry,
        Invincibility
    }

    /// <summary>
    /// How a cell is highlighted.
    /// </summary>
    public enum CellMarkType
    {
        None,
        WalkRange,
        WalkPath,
        AttackRange,
        AttackTarget
    }
}
