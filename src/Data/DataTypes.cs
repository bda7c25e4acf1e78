namespace Fenratro.Data
{
    /// <summary>
    /// The five elements of a character's inner power; None has no element.
    /// </summary>
    public enum Element
    {
        [DisplayName("無")] None = 0,
        [DisplayName("金")] Metal = 1,
        [DisplayName("木")] Wood = 2,
        [DisplayName("水")] Water = 3,
        [DisplayName("火")] Fire = 4,
        [DisplayName("土")] Earth = 5
    }

    public enum Gender
    {
        [DisplayName("男")] Male = 0,
        [DisplayName("女")] Female = 1,

        /// <summary>
        /// Another name of Female.
        /// </summary>
        FEMALE_GENDER = Female
    }

    /// <summary>
    /// Age of a character's voice and look; the number is part of the generic voice names.
    /// </summary>
    public enum AgeGroup
    {
        [DisplayName("孩童")] Child = 0,
        [DisplayName("青年")] Youth = 1,
        [DisplayName("壯年")] Adult = 2,
        [DisplayName("老年")] Elder = 3
    }

    /// <summary>
    /// Body size of a model.
    /// </summary>
    public enum Size
    {
        S = 0,
        M = 1,
        L = 2
    }

    /// <summary>
    /// Equipment slots of a character.
    /// </summary>
    public enum EquipType
    {
        [DisplayName("武器")] Weapon = 0,
        [DisplayName("衣服")] Cloth = 1,
        [DisplayName("飾品")] Jewelry = 2
    }

    /// <summary>
    /// Kind of a prop: what it is used for.
    /// </summary>
    public enum PropsType
    {
        [DisplayName("武器")] Weapon = 0,
        [DisplayName("防具")] Armor = 1,
        [DisplayName("飾品")] Accessories = 2,
        [DisplayName("藥品")] Medicine = 3,
        [DisplayName("書籍")] Book = 4,
        [DisplayName("配方")] Formula = 5,
        [DisplayName("禮物")] Present = 6,
        [DisplayName("任務")] Quest = 7
    }

    /// <summary>
    /// Category of a prop or a skill: the weapon kinds first, then the rest. The number picks the
    /// category icon.
    /// </summary>
    public enum PropsCategory
    {
        [DisplayName("拳掌")] Fist = 0,
        [DisplayName("腿法")] Leg = 1,
        [DisplayName("劍")] Sword = 2,
        [DisplayName("刀")] Blade = 3,
        [DisplayName("長兵")] Long = 4,
        [DisplayName("短兵")] Short = 5,
        [DisplayName("雙持")] DualWielding = 6,
        [DisplayName("特殊")] Special = 7,
        [DisplayName("藥材")] Herb = 8,
        [DisplayName("丹藥")] Elixir = 9
    }

    /// <summary>
    /// When a prop can be used.
    /// </summary>
    public enum PropsUseTime
    {
        [DisplayName("平時")] Normal = 0,
        [DisplayName("戰鬥")] Battle = 1
    }

    /// <summary>
    /// The effect kinds of a prop, the first part of each effect in a prop's effect cell.
    /// </summary>
    public enum PropsEffectType
    {
        UpgradableProperty = 0,
        BattleProperty = 1,
        Favorable = 2,
        Talent = 3,
        BattleBuffer = 4,
        Hp = 5,
        Mp = 6,
        BattleClearBuffer = 7
    }

    /// <summary>
    /// A character's values outside training: life, inner power and the fighting values.
    /// </summary>
    public enum CharacterProperty
    {
        [DisplayName("生命")] HP = 0,
        [DisplayName("最大生命")] Max_HP = 1,
        [DisplayName("內力")] MP = 2,
        [DisplayName("最大內力")] Max_MP = 3,
        [DisplayName("攻擊")] Attack = 4,
        [DisplayName("防禦")] Defense = 5,
        [DisplayName("命中")] Hit = 6,
        [DisplayName("閃避")] Dodge = 7,
        [DisplayName("暴擊")] Critical = 8,
        [DisplayName("反擊")] Counter = 9,
        [DisplayName("招架")] Parry = 10,
        [DisplayName("移動")] Move = 11
    }

    /// <summary>
    /// The four trained attributes.
    /// </summary>
    public enum CharacterUpgradableProperty
    {
        [DisplayName("臂力")] Str = 0,
        [DisplayName("根骨")] Vit = 1,
        [DisplayName("身法")] Dex = 2,
        [DisplayName("悟性")] Spi = 3
    }

    /// <summary>
    /// The attribute a skill or mantra requires: one of the four, or their sum.
    /// </summary>
    public enum CharacterUpgradablePropertyTable
    {
        Str = 0,
        Vit = 1,
        Dex = 2,
        Spi = 3,
        Sum = 4
    }

    /// <summary>
    /// The trained values that battle buffers and formulas read (attacker_str, defender_vit ...).
    /// </summary>
    public enum NurturanceProperty
    {
        Str = 0,
        Vit = 1,
        Dex = 2,
        Spi = 3
    }

    /// <summary>
    /// A column of the skill bar; None is no column.
    /// </summary>
    public enum SkillColumn
    {
        None = -1,
        First = 0,
        Second = 1,
        Third = 2,
        Fourth = 3
    }

    /// <summary>
    /// The school year of an elective course.
    /// </summary>
    public enum Grade
    {
        [DisplayName("初級")] Primary = 0,
        [DisplayName("中級")] Intermediate = 1,
        [DisplayName("高級")] Advanced = 2
    }

    public enum QuestType
    {
        [DisplayName("師門")] Teacher = 0,
        [DisplayName("打工")] Working = 1,
        [DisplayName("日常")] EveryDay = 2,
        [DisplayName("邀約")] Invitation = 3,
        [DisplayName("緊急")] Emergency = 4
    }

    /// <summary>
    /// What follows a talk line: more lines, or a choice between options.
    /// </summary>
    public enum TalkType
    {
        Message = 0,
        Option = 1
    }

    /// <summary>
    /// A talk line is spoken (Dialog) or is an option to choose; option kinds sort at or above
    /// Option.
    /// </summary>
    public enum MessageType
    {
        Dialog = 0,
        Option = 1
    }

    /// <summary>
    /// The portrait a line is shown with.
    /// </summary>
    public enum EmotionType
    {
        General = 0,
        Happy = 1,
        Angry = 2,
        Sad = 3
    }

    public enum WeatherType
    {
        [DisplayName("晴")] Sunny = 0,
        [DisplayName("陰")] Cloudy = 1,
        [DisplayName("雨")] Rain = 2,
        [DisplayName("雪")] Snow = 3
    }

    /// <summary>
    /// Part of the day of a round; the round's CurrentTime holds its number.
    /// </summary>
    public enum TimeType
    {
        [DisplayName("早上")] Morning = 0,
        [DisplayName("白天")] Day = 1,
        [DisplayName("晚上")] Night = 2
    }

    /// <summary>
    /// The tabs of the reading list.
    /// </summary>
    public enum BookTab
    {
        [DisplayName("武學")] MartialArts = 0,
        [DisplayName("雜學")] Miscellany = 1
    }

    /// <summary>
    /// How a mantra's effect changes a value.
    /// </summary>
    public enum Method
    {
        [DisplayName("增加")] Add = 0,
        [DisplayName("減少")] Sub = 1,
        [DisplayName("百分比")] Multiply = 2,
        [DisplayName("設定")] Assign = 3,
        [DisplayName("清除")] Clear = 4
    }
}
