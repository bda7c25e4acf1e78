/*
 * Defines the rows of the nurturance menu table and the enums their cells use, read through
 * FileHelpers with the column order given by FieldOrder. After a row is parsed, OnAfterItemParse
 * turns the icon name into a loaded Sprite. The reward cell goes through
 * NurturanceRewardListConverter, which reads each group's first part as a NurturanceRewardType and
 * builds the matching NurturanceReward subclass. Writing turns each subclass back into the same
 * group layout.
 */
using System.Collections.Generic;
using Fenratro.Data.Converter;
using Fenratro.Flow;
using Fenratro.Resource;
using FileHelpers;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// What an order of the nurturance menu does when chosen.
    /// </summary>
    public enum NurturanceFunction
    {
        [DisplayName("無")] None = 0,
        [DisplayName("進入子選單")] Enter = 1,
        [DisplayName("返回")] Back = 2,
        [DisplayName("上一頁")] Previous = 3,
        [DisplayName("下一頁")] Next = 4,
        [DisplayName("養成")] DoNurturance = 5,
        [DisplayName("休閒")] Recreation = 6,
        [DisplayName("招式修練")] Skill = 7,
        [DisplayName("心法修練")] Mantra = 8,
        [DisplayName("朋友")] Firend = 9,
        [DisplayName("介面")] UI = 10,
        /// <summary>
        /// OpenUI has the same value as UI, so at run time both names are one member.
        /// </summary>
        [DisplayName("開啟介面")] OpenUI = UI,
        [DisplayName("進入回合")] EnterRound = 12
    }

    /// <summary>
    /// The form a UI order opens.
    /// </summary>
    public enum OpenUIType
    {
        [DisplayName("無")] None = 0,
        [DisplayName("狀態")] UIStaus = 1,
        [DisplayName("煉器")] UIForge = 2,
        [DisplayName("煉丹")] UIRefining = 3,
        [DisplayName("選修")] UIElective = 4,
        [DisplayName("商店")] UIShop = 5,
        [DisplayName("當鋪")] UIPawnshop = 6,
        [DisplayName("閱讀")] UIReading = 7,
        [DisplayName("委託")] UICommission = 8
    }

    /// <summary>
    /// An order of the nurturance menu (Nurturance.txt). Orders hang under their Parent order
    /// (empty: the top of the menu); DoorPlate names the node (the skill or mantra an order
    /// trains), the order's id when empty. Rewards are "(UpgradableProperty, Str, 10)(Money, 50)".
    /// </summary>
    public class Nurturance : Item, IAfterItemParse
    {
        [FieldOrder(10)]
        [DisplayName("名稱")]
        public string Name { get; set; } = string.Empty;

        [FieldOrder(20)]
        [DisplayName("上層選單編號")]
        public string Parent { get; set; } = string.Empty;

        [FieldOrder(30)]
        [DisplayName("門牌 (招式/心法編號)")]
        public string DoorPlate { get; set; } = string.Empty;

        [FieldOrder(40)]
        [DisplayName("功能")]
        [FieldConverter(typeof(EnumConverter<NurturanceFunction>))]
        public NurturanceFunction Fuction { get; set; }

        [FieldOrder(50)]
        [DisplayName("開啟介面")]
        [FieldConverter(typeof(EnumConverter<OpenUIType>))]
        public OpenUIType UIType { get; set; }

        [FieldOrder(60)]
        [DisplayName("圖示")]
        public string IconName { get; set; } = string.Empty;

        /// <summary>
        /// Has no FieldOrder and is set only in OnAfterItemParse; it stays null when IconName is
        /// empty.
        /// </summary>
        public Sprite Icon { get; set; }

        [FieldOrder(70)]
        [DisplayName("背景")]
        public string BackGround { get; set; } = string.Empty;

        [FieldOrder(80)]
        [DisplayName("影片編號")]
        public string MovieNumber { get; set; } = string.Empty;

        [FieldOrder(90)]
        [DisplayName("心情變化")]
        public int Emotion { get; set; }

        [FieldOrder(100)]
        [DisplayName("獎勵")]
        [FieldConverter(typeof(NurturanceRewardListConverter))]
        public List<NurturanceReward> Rewards { get; set; } = new List<NurturanceReward>();

        [FieldOrder(110)]
        [DisplayName("加成條件")]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph AdditionCondition { get; set; }

        [FieldOrder(120)]
        [DisplayName("加成百分比")]
        public int AdditionValue { get; set; }

        [FieldOrder(130)]
        [DisplayName("加成提示")]
        public string AdditionTip { get; set; } = string.Empty;

        [FieldOrder(140)]
        [DisplayName("開啟條件")]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph OpenCondition { get; set; }

        [FieldOrder(150)]
        [DisplayName("未開啟提示")]
        public string NotOpenTip { get; set; } = string.Empty;

        [FieldOrder(160)]
        [DisplayName("設施提示")]
        public string FacilityTip { get; set; } = string.Empty;

        [FieldOrder(170)]
        [DisplayName("其他提示")]
        public string OtherTip { get; set; } = string.Empty;

        public void OnAfterItemParse(IResourceProvider res, IDataProvider data)
        {
            if (!string.IsNullOrEmpty(IconName))
                Icon = res.Load<Sprite>(string.Format(GameConfig.IconPath, IconName));
        }
    }

    /// <summary>
    /// The first part of each reward group names one of these, which chooses the NurturanceReward
    /// subclass that is built.
    /// </summary>
    public enum NurturanceRewardType
    {
        UpgradableProperty = 0,
        CharacterProperty = 1,
        Money = 2
    }

    /// <summary>
    /// A gain of a nurturance order; see its subclasses.
    /// </summary>
    public class NurturanceReward
    {
        /// <summary>
        /// The converter sets Type to the value it parsed, so for rows read from the table it
        /// matches the subclass.
        /// </summary>
        public NurturanceRewardType Type;
    }

    /// <summary>
    /// "(UpgradableProperty, Str, 10)": experience of a trained attribute.
    /// </summary>
    public class NurturanceRewardUpgradableProperty : NurturanceReward
    {
        public CharacterUpgradableProperty Prop;

        public int Value;
    }

    /// <summary>
    /// "(CharacterProperty, HP, 10)": a character value.
    /// </summary>
    public class NurturanceRewardCharacterProperty : NurturanceReward
    {
        public CharacterProperty Prop;

        public int Value;
    }

    /// <summary>
    /// "(Money, 50)": money earned (negative: paid).
    /// </summary>
    public class NurturanceRewardMoney : NurturanceReward
    {
        public int Value;
    }
}

namespace Fenratro.Data.Converter
{
    public class NurturanceRewardListConverter : GroupListConverter<NurturanceReward>
    {
        protected override NurturanceReward Parse(string[] parts)
        {
            // parts[0] chooses the subclass. UpgradableProperty and CharacterProperty need three
            // parts and Money two; a group with fewer parts throws.
            var type = EnumConverter<NurturanceRewardType>.Parse(parts[0]);
            switch (type)
            {
                case NurturanceRewardType.UpgradableProperty:
                    return new NurturanceRewardUpgradableProperty { Type = type, Prop = EnumConverter<CharacterUpgradableProperty>.Parse(parts[1]), Value = int.Parse(parts[2]) };
                case NurturanceRewardType.CharacterProperty:
                    return new NurturanceRewardCharacterProperty { Type = type, Prop = EnumConverter<CharacterProperty>.Parse(parts[1]), Value = int.Parse(parts[2]) };
                default:
                    // Every type other than the two property kinds, which in this enum is only
                    // Money, reads as a money reward from parts[1].
                    return new NurturanceRewardMoney { Type = type, Value = int.Parse(parts[1]) };
            }
        }

        protected override string ToText(NurturanceReward item)
        {
            switch (item)
            {
                // Writes the enum names in the same "(Type, Prop, Value)" layout, with ", "
                // between parts, that Parse reads.
                case NurturanceRewardUpgradableProperty u: return $"({u.Type}, {u.Prop}, {u.Value})";
                case NurturanceRewardCharacterProperty c: return $"({c.Type}, {c.Prop}, {c.Value})";
                case NurturanceRewardMoney m: return $"({m.Type}, {m.Value})";
                default: return $"({item.Type})";
            }
        }
    }
}
