/*
 * Models an item as a record. Its columns cover naming, classification, visuals, price, use
 * timing, trade and backpack flags, attached buffs, a use-condition flow graph, allowed NPC ids
 * and a list of effects. PropsEffect's two Create overloads map a PropsEffectType to a concrete
 * effect subclass, either empty or built from a split string array. Concrete effects override
 * AttachPropsEffect, DettachPropsEffect or ToText, and the base versions succeed without doing
 * anything. PropsUpgradableProperty is the one subclass shown; it turns a property name and an
 * integer into experience added to a character.
 */
using FileHelpers;
using Fenratro.Data.Converter;
using Fenratro.Flow;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.Data
{
    public class Props : Item, IAfterItemParse
    {
        /// <summary>
        /// Unlike Remark, these fields start as null. The list and graph fields stay null until
        /// they are parsed or assigned, so code that iterates BuffList or PropsEffect must handle
        /// null.
        /// </summary>
        private string m_Name;
        private string m_Remark = string.Empty;
        private string m_Description;
        private PropsType m_PropsType;
        /// <summary>
        /// The sub-category defaults to Fist, while PropsType and UseTime default to their zero
        /// enum value.
        /// </summary>
        private PropsCategory m_PropsCategory = PropsCategory.Fist;
        private string m_Model;
        private string m_Icon;
        private int m_Price;
        private PropsUseTime m_UseTime;
        private bool m_CanDeals;
        private bool m_IsShow;
        private List<string> m_BuffList;
        private BaseFlowGraph m_Condition;
        private string m_ConditionDescription;
        private List<PropsEffect> m_PropsEffect;
        private string m_PropsEffectDescription;

        [FieldOrder(10)]
        [DisplayName("物品名稱")]
        public string Name
        {
            get => m_Name;
            set
            {
                if (string.Equals(m_Name, value, StringComparison.InvariantCulture)) return;
                m_Name = value; OnPropertyChanged("Name");
            }
        }
        [FieldOrder(15)]
        [DisplayName("備註")]
        public string Remark
        {
            get => m_Remark;
            set
            {
                if (string.Equals(m_Remark, value, StringComparison.InvariantCulture)) return;
                m_Remark = value; OnPropertyChanged("Remark");
            }
        }
        [FieldOrder(20)]
        [DisplayName("描述")]
        public string Description
        {
            get => m_Description;
            set
            {
                if (string.Equals(m_Description, value, StringComparison.InvariantCulture)) return;
                m_Description = value; OnPropertyChanged("Description");
            }
        }
        [FieldOrder(30)]
        [DisplayName("大分類")]
        [FieldConverter(typeof(EnumConverter<PropsType>))]
        [Filter]
        public PropsType PropsType
        {
            get => m_PropsType;
            set
            {
                if (m_PropsType == value) return;
                m_PropsType = value; OnPropertyChanged("PropsType");
            }
        }
        [FieldOrder(40)]
        [DisplayName("小分類")]
        [FieldConverter(typeof(EnumConverter<PropsCategory>))]
        public PropsCategory PropsCategory
        {
            get => m_PropsCategory;
            set
            {
                if (m_PropsCategory == value) return;
                m_PropsCategory = value; OnPropertyChanged("PropsCategory");
            }
        }
        [FieldOrder(50)]
        [DisplayName("模型")]
        public string Model
        {
            get => m_Model;
            set
            {
                if (string.Equals(m_Model, value, StringComparison.InvariantCulture)) return;
                m_Model = value; OnPropertyChanged("Model");
            }
        }
        [FieldOrder(60)]
        [DisplayName("圖示")]
        public string Icon
        {
            get => m_Icon;
            set
            {
                if (string.Equals(m_Icon, value, StringComparison.InvariantCulture)) return;
                m_Icon = value; OnPropertyChanged("Icon");
            }
        }
        [FieldOrder(70)]
        [DisplayName("價格")]
        public int Price
        {
            get => m_Price;
            set
            {
                if (m_Price == value) return;
                m_Price = value; OnPropertyChanged("Price");
            }
        }
        [FieldOrder(80)]
        [DisplayName("使用時機")]
        [FieldConverter(typeof(EnumConverter<PropsUseTime>))]
        public PropsUseTime UseTime
        {
            get => m_UseTime;
            set
            {
                if (m_UseTime == value) return;
                m_UseTime = value; OnPropertyChanged("UseTime");
            }
        }
        [FieldOrder(90)]
        [DisplayName("是否可以買賣")]
        public bool CanDeals
        {
            get => m_CanDeals;
            set
            {
                if (m_CanDeals == value) return;
                m_CanDeals = value; OnPropertyChanged("CanDeals");
            }
        }
        [FieldOrder(95)]
        [DisplayName("是否要顯示在背包")]
        public bool IsShow
        {
            get => m_IsShow;
            set
            {
                if (m_IsShow == value) return;
                m_IsShow = value; OnPropertyChanged("IsShow");
            }
        }
        [FieldOrder(100)]
        [DisplayName("附加狀態(裝備者本身)")]
        [FieldConverter(typeof(StringListConverter))]
        public List<string> BuffList
        {
            get => m_BuffList;
            set
            {
                // This is a reference comparison. Adding or removing entries in the existing list
                // raises no change; only assigning a different list does.
                if (m_BuffList == value) return;
                m_BuffList = value; OnPropertyChanged("BuffList");
            }
        }
        [FieldOrder(110)]
        [DisplayName("使用條件")]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph Condition
        {
            get => m_Condition;
            set
            {
                // The graph is also compared by reference. Its contents come from
                // BaseFlowGraphConverter reading the column text.
                if (m_Condition == value) return;
                m_Condition = value; OnPropertyChanged("Condition");
            }
        }
        [FieldOrder(115)]
        [DisplayName("使用條件描述")]
        public string ConditionDescription
        {
            get => m_ConditionDescription;
            set
            {
                if (string.Equals(m_ConditionDescription, value, StringComparison.InvariantCulture)) return;
                m_ConditionDescription = value; OnPropertyChanged("ConditionDescription");
            }
        }
        /// <summary>
        /// CanUseID is a public field, not a property. Writes go straight in with no equality check
        /// and no OnPropertyChanged call, and it defaults to null.
        /// </summary>
        [FieldOrder(116)]
        [DisplayName("可使用的NPC編號")]
        [FieldConverter(typeof(StringListConverter))]
        public List<string> CanUseID;
        [FieldOrder(120)]
        [DisplayName("使用效果")]
        [FieldConverter(typeof(CustomEffectListConverter<PropsEffectType, PropsEffect>))]
        public List<PropsEffect> PropsEffect
        {
            get => m_PropsEffect;
            set
            {
                if (m_PropsEffect == value) return;
                m_PropsEffect = value;
                OnPropertyChanged("PropsEffect");
            }
        }
        [FieldOrder(130)]
        [DisplayName("使用效果描述")]
        public string PropsEffectDescription
        {
            get => m_PropsEffectDescription;
            set
            {
                if (string.Equals(m_PropsEffectDescription, value, StringComparison.InvariantCulture)) return;
                m_PropsEffectDescription = value; OnPropertyChanged("PropsEffectDescription");
            }
        }
        /// <summary>
        /// Implements IAfterItemParse with an empty body. It is virtual, so a subclass can override
        /// it.
        /// </summary>
        public virtual void OnAfterItemParse(Resource.IResourceProvider res, IDataProvider data)
        {
        }
    }

    /// <summary>
    /// Type records which kind of effect this is, and each subclass constructor sets it. Create
    /// does not read the instance's own state, so any instance can serve as the factory.
    /// </summary>
    public class PropsEffect : ICustomEffect<PropsEffectType>
    {
        public PropsEffectType Type;

        /// <summary>
        /// Builds an empty effect of the given kind. Any type not listed here yields null, so
        /// callers must check the result.
        /// </summary>
        public ICustomEffect<PropsEffectType> Create(PropsEffectType type)
        {
            switch (type)
            {
                case PropsEffectType.UpgradableProperty:
                    return new PropsUpgradableProperty();
                case PropsEffectType.BattleProperty:
                    return new PropsBattleProperty();
                case PropsEffectType.Favorable:
                    return new PropsFavorable();
                case PropsEffectType.Talent:
                    return new PropsTalent();
                case PropsEffectType.BattleBuffer:
                    return new PropsBuffer();
                case PropsEffectType.Hp:
                    return new PropsHp();
                case PropsEffectType.Mp:
                    return new PropsMp();
                case PropsEffectType.BattleClearBuffer:
                    return new PropsClearBuffer();

                default:
                    return null;
            }
        }

        /// <summary>
        /// Index 0 of from is not read here. Slots 1 and 2, plus slot 3 for BattleProperty, Hp and
        /// Mp, are trimmed and passed to the subclass constructor. A shorter array throws
        /// IndexOutOfRangeException, and parse errors from the constructors propagate. Example: for
        /// UpgradableProperty, {x, " P ", " 5 "} becomes new PropsUpgradableProperty("P", "5").
        /// </summary>
        public ICustomEffect<PropsEffectType> Create(PropsEffectType type, string[] from)
        {
            switch (type)
            {
                case PropsEffectType.UpgradableProperty:
                    return new PropsUpgradableProperty(from[1].Trim(), from[2].Trim());
                case PropsEffectType.BattleProperty:
                    return new PropsBattleProperty(from[1].Trim(), from[2].Trim(), from[3].Trim());
                case PropsEffectType.Favorable:
                    return new PropsFavorable(from[1].Trim(), from[2].Trim());
                case PropsEffectType.Talent:
                    return new PropsTalent(from[1].Trim(), from[2].Trim());
                case PropsEffectType.BattleBuffer:
                    return new PropsBuffer(from[1].Trim(), from[2].Trim());
                case PropsEffectType.Hp:
                    return new PropsHp(from[1].Trim(), from[2].Trim(), from[3].Trim());
                case PropsEffectType.Mp:
                    return new PropsMp(from[1].Trim(), from[2].Trim(), from[3].Trim());
                case PropsEffectType.BattleClearBuffer:
                    return new PropsClearBuffer(from[1].Trim(), from[2].Trim());
                default:
                    return null;
            }
        }

        /// <summary>
        /// By default, attach succeeds without changing the character. A subclass overrides only
        /// the overloads it supports, and the rest return true.
        /// </summary>
        public virtual bool AttachPropsEffect(CharacterInfoData user)
        {
            return true;
        }

        /// <summary>
        /// The battle-unit overload has the same no-op default.
        /// </summary>
        public virtual bool AttachPropsEffect(Battle.WuxiaUnit user)
        {
            return true;
        }

        /// <summary>
        /// Detach also defaults to a no-op success. An effect that overrides only attach therefore
        /// keeps its change in place after being detached.
        /// </summary>
        public virtual bool DettachPropsEffect(CharacterInfoData user)
        {
            return true;
        }

        public virtual bool DettachPropsEffect(Battle.WuxiaUnit user)
        {
            return true;
        }

        /// <summary>
        /// Returns empty text by default; overrides build a readable summary.
        /// </summary>
        public virtual string ToText()
        {
            return string.Empty;
        }
    }

    [Description("升級屬性")]
    public class PropsUpgradableProperty : PropsEffect
    {
        [DisplayName("更改屬性")]
        public CharacterUpgradableProperty Property;
        [DisplayName("更改數值")]
        public int Value;

        /// <summary>
        /// Create(type) uses this constructor, so Property and Value stay at their zero defaults.
        /// </summary>
        public PropsUpgradableProperty()
        {
            Type = PropsEffectType.UpgradableProperty;
        }

        public PropsUpgradableProperty(string property, string value)
        {
            Type = PropsEffectType.UpgradableProperty;
            // Enum.Parse is case-sensitive, also accepts numeric strings, and throws
            // ArgumentException for an unknown name. int.Parse throws FormatException for a
            // non-integer: "5" gives 5, but "5.0" fails.
            Property = (CharacterUpgradableProperty)Enum.Parse(typeof(CharacterUpgradableProperty), property);
            Value = int.Parse(value);
        }

        public override bool AttachPropsEffect(CharacterInfoData user)
        {
            // Value is added as experience to the chosen property, and a negative Value passes
            // through unchanged. There is no detach override, so this experience is not removed on
            // detach.
            user.AddUpgradeablePropertyExp(Property, Value);
            return true;
        }

        public override string ToText()
        {
            // Example: Type UpgradableProperty, Property P and Value 5 give "(UpgradableProperty,
            // P, 5)".
            return string.Format("({0}, {1}, {2})", Type.ToString(), Property.ToString(), Value);
        }
    }
}
