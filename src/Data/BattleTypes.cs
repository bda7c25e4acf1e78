namespace Fenratro.Data
{
    /// <summary>
    /// Side of a battle unit. Player and Teamofplayer fight together; Enemy fights them; Single
    /// fights everyone. Turns go round in this order, skipping None.
    /// </summary>
    public enum Faction
    {
        [DisplayName("無")]
        None = 0,
        [DisplayName("玩家")]
        Player = 1,
        [DisplayName("玩家AI")]
        Teamofplayer = 2,
        [DisplayName("敵方")]
        Enemy = 3,
        [DisplayName("獨立")]
        Single = 4
    }

    /// <summary>
    /// What a skill does to its targets.
    /// </summary>
    public enum DamageType
    {
        Damage = 0,
        Heal = 1,
        Summon = 2,
        Buff = 3,
        Debuff = 4,
        MpRecover = 5,
        Throwing = 6
    }

    /// <summary>
    /// Which units a skill may pick.
    /// </summary>
    public enum TargetType
    {
        Enemy = 0,
        Ally = 1,
        Self = 2,
        All = 3
    }

    /// <summary>
    /// Shape of the cells a skill reaches: a ring of distances, straight lines, a cone.
    /// </summary>
    public enum TargetArea
    {
        Ring = 0,
        RingGroup = 1,
        Line = 2,
        LineGroup = 3,
        LineCharge = 4,
        Fan = 5
    }

    /// <summary>
    /// How a skill's coefficient is joined to the base value (0 : addition, 1 : multiplication).
    /// </summary>
    public enum Algorithm
    {
        Addition = 0,
        Multiplication = 1,
        Subtraction = 2,
        Division = 3
    }

    /// <summary>
    /// Moments at which a buffer's event nodes run.
    /// </summary>
    public enum BufferTiming
    {
        BufferAdd,
        BufferRemove,
        BeginTurn,
        BeginUnit,
        BeforeAttack,
        AfterAttack,
        BeforeDefend,
        AfterDefend,
        DuringSideAttack,
        DuringBackAttack,
        DuringDodge,
        DuringParry,
        DuringCritical,
        BeforeDead,
        AfterDead
    }

    /// <summary>
    /// Whether a buffer helps or hinders the unit it is on.
    /// </summary>
    public enum BufferOriented
    {
        None = 0,
        Positive = 1,
        Negative = 2
    }

    /// <summary>
    /// Moments of a battle at which scheduled events and win/lose checks run.
    /// </summary>
    public enum BattleEventToggleTime
    {
        BeginBattle,
        BeginTurn,
        PlayerBeginTurn,
        EnemyBeginTurn,
        BeginUnit,
        BeforeAttack,
        BeforeDead,
        AfterDead,
        EndUnit,
        EndTurn,
        EndAITurn,
        EndBattle
    }

    /// <summary>
    /// Result of a battle; None while it is still undecided.
    /// </summary>
    public enum WinLoseType
    {
        None,
        Win,
        Lose
    }

    /// <summary>
    /// Kinds of win or lose condition that battle graphs add while a battle runs.
    /// </summary>
    public enum WinLoseOption
    {
        /// <summary>A unit of the faction (first value) reached one of the cells (second value).</summary>
        FactionExit,
        /// <summary>Every unit of the faction (first value) is down.</summary>
        FactionDefeat,
        /// <summary>Every listed unit (first value, comma separated) is down.</summary>
        UnitDead,
        /// <summary>The turn count passed the number (first value).</summary>
        TurnLimit
    }
}
