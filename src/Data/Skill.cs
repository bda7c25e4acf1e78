/*
 * Describes a combat skill record. It holds the name and text, rank, attribute requirement, icon,
 * weapon category, damage and targeting settings, range and splash, the damage formula and its
 * coefficient algorithm, the required AP, cooldown, two buff lists, the effect id, displacement, a
 * summon id and rewards. As in the other items, each setter returns when the value equals the
 * current one; otherwise it stores the value and raises OnPropertyChanged. After parsing,
 * OnAfterItemParse resolves IconName into the Icon sprite through the resource provider. If the
 * named sprite cannot be loaded, it falls back to a fixed icon name.
 */
using System;
using System.Collections.Generic;
using FileHelpers;
using Fenratro.Data.Converter;
using Fenratro.Flow;
using Fenratro.Resource;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Data
{
    public class Skill : Item, IAfterItemParse
    {
        private string m_Name;
        private string m_Description;
        /// <summary>
        /// Remark starts as empty text, while Name, Description and IconName start as null.
        /// </summary>
        private string m_Remark = string.Empty;
        private int m_Rank;
        /// <summary>
        /// The attribute requirement defaults to Str until the parsed data sets another value.
        /// </summary>
        private CharacterUpgradablePropertyTable m_RequireAttribute = CharacterUpgradablePropertyTable.Str;
        private int m_RequireValue;
        private string m_IconName;
        /// <summary>
        /// Icon is not a parsed column. Only OnAfterItemParse fills it, working from IconName.
        /// </summary>
        private Sprite m_Icon;
        private PropsCategory m_Type;
        private DamageType m_DamageType;
        private TargetType m_TargetType;
        private TargetArea m_TargetArea;
        /// <summary>
        /// Range defaults are maximum 1, minimum 0 and splash 0.
        /// </summary>
        private int m_MaxRange = 1;
        private int m_MinRange = 0;
        private int m_AOE = 0;

        /// <summary>
        /// Damage is a public field holding the formula text at position 140. Unlike the
        /// properties, it raises no change notification when it is written.
        /// </summary>
        [LinkTo("DamageFormula")]
        [DisplayName("傷害公式")]
        [FieldOrder(140)]
        public string Damage;

        /// <summary>
        /// Hidden from the field layout. The LinkTo attribute on Damage names this field.
        /// </summary>
        [FieldHidden]
        public GameFormula DamageFormula;
        /// <summary>
        /// Defaults to Multiplication. The column label maps 0 to addition and 1 to multiplication.
        /// </summary>
        private Algorithm m_Algorithm = Algorithm.Multiplication;

        private int m_RequestAP = 0;
        private int m_MaxCD = 0;
        private List<string> m_TargetBuffList;
        private List<string> m_SelfBuffList;
        private string m_Effect;
        private int m_PushDistance = 0;
        /// <summary>
        /// The summon id starts as empty text rather than null.
        /// </summary>
        private string m_SummonId = string.Empty;
        private BaseFlowGraph m_Rewards;

        [FieldOrder(10)]
        [DisplayName("名稱")]
        public string Name
        {
            get => m_Name;
            set
            {
                if (string.Equals(m_Name, value))
                    return;
                m_Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        [FieldOrder(20)]
        [DisplayName("描述")]
        public string Description
        {
            get => m_Description;
            set
            {
                if (string.Equals(m_Description, value))
                    return;
                m_Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        [FieldOrder(30)]
        [DisplayName("備註")]
        public string Remark
        {
            get => m_Remark;
            set
            {
                if (string.Equals(m_Remark, value))
                    return;
                m_Remark = value;
                OnPropertyChanged(nameof(Remark));
            }
        }

        [FieldOrder(40)]
        [DisplayName("武學階級")]
        public int Rank
        {
            get => m_Rank;
            set
            {
                if (m_Rank == value)
                    return;
                m_Rank = value;
                OnPropertyChanged(nameof(Rank));
            }
        }

        [FieldOrder(50)]
        [DisplayName("基本功需求四維")]
        public CharacterUpgradablePropertyTable RequireAttribute
        {
            get => m_RequireAttribute;
            set
            {
                if (m_RequireAttribute == value)
                    return;
                m_RequireAttribute = value;
                OnPropertyChanged(nameof(RequireAttribute));
            }
        }

        /// <summary>
        /// Order 55 places the threshold between the required attribute at 50 and IconName at 60,
        /// so the attribute and its required value sit next to each other.
        /// </summary>
        [FieldOrder(55)]
        [DisplayName("基本功需求值")]
        public int RequireValue
        {
            get => m_RequireValue;
            set
            {
                if (m_RequireValue == value)
                    return;
                m_RequireValue = value;
                OnPropertyChanged(nameof(RequireValue));
            }
        }

        [FieldOrder(60)]
        [DisplayName("Icon 名稱")]
        public string IconName
        {
            get => m_IconName;
            set
            {
                if (string.Equals(m_IconName, value))
                    return;
                m_IconName = value;
                OnPropertyChanged(nameof(IconName));
            }
        }

        [FieldHidden]
        [Filter]
        public Sprite Icon
        {
            get => m_Icon;
            // The setter is private, so only code in this class, namely OnAfterItemParse, assigns
            // the sprite. ReferenceEquals compares identity and bypasses Unity's overloaded == on
            // objects.
            private set
            {
                if (ReferenceEquals(m_Icon, value))
                    return;
                m_Icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }

        /// <summary>
        /// Enum columns are read through EnumConverter, one converter per enum type.
        /// </summary>
        [FieldConverter(typeof(EnumConverter<PropsCategory>))]
        [DisplayName("武器類型")]
        [FieldOrder(70)]
        public PropsCategory Type
        {
            get => m_Type;
            set
            {
                if (m_Type == value)
                    return;
                m_Type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        [FieldConverter(typeof(EnumConverter<DamageType>))]
        [DisplayName("傷害類型")]
        [FieldOrder(80)]
        public DamageType DamageType
        {
            get => m_DamageType;
            set
            {
                if (m_DamageType == value)
                    return;
                m_DamageType = value;
                OnPropertyChanged(nameof(DamageType));
            }
        }

        [FieldOrder(90)]
        [DisplayName("目標種類")]
        [FieldConverter(typeof(EnumConverter<TargetType>))]
        public TargetType TargetType
        {
            get => m_TargetType;
            set
            {
                if (m_TargetType == value)
                    return;
                m_TargetType = value;
                OnPropertyChanged(nameof(TargetType));
            }
        }

        [FieldOrder(100)]
        [DisplayName("目標區域")]
        [FieldConverter(typeof(EnumConverter<TargetArea>))]
        public TargetArea TargetArea
        {
            get => m_TargetArea;
            set
            {
                if (m_TargetArea == value)
                    return;
                m_TargetArea = value;
                OnPropertyChanged(nameof(TargetArea));
            }
        }

        [FieldOrder(110)]
        [DisplayName("最大距離")]
        public int MaxRange
        {
            get => m_MaxRange;
            set
            {
                if (m_MaxRange == value)
                    return;
                m_MaxRange = value;
                OnPropertyChanged(nameof(MaxRange));
            }
        }

        [FieldOrder(120)]
        [DisplayName("最小距離")]
        public int MinRange
        {
            get => m_MinRange;
            set
            {
                if (m_MinRange == value)
                    return;
                m_MinRange = value;
                OnPropertyChanged(nameof(MinRange));
            }
        }

        [FieldOrder(130)]
        [DisplayName("濺射範圍")]
        public int AOE
        {
            get => m_AOE;
            set
            {
                if (m_AOE == value)
                    return;
                m_AOE = value;
                OnPropertyChanged(nameof(AOE));
            }
        }

        /// <summary>
        /// Order 145 places the algorithm right after the damage formula at 140 and before
        /// RequestAP at 150.
        /// </summary>
        [FieldOrder(145)]
        [DisplayName("係數算法(0 : 加法  1 : 乘法)")]
        [FieldConverter(typeof(EnumConverter<Algorithm>))]
        public Algorithm Algorithm
        {
            get => m_Algorithm;
            set
            {
                if (m_Algorithm == value)
                    return;
                m_Algorithm = value;
                OnPropertyChanged(nameof(Algorithm));
            }
        }

        [FieldOrder(150)]
        [DisplayName("需求內力")]
        public int RequestAP
        {
            get => m_RequestAP;
            set
            {
                if (m_RequestAP == value)
                    return;
                m_RequestAP = value;
                OnPropertyChanged(nameof(RequestAP));
            }
        }

        [FieldOrder(160)]
        [DisplayName("冷卻時間")]
        public int MaxCD
        {
            get => m_MaxCD;
            set
            {
                if (m_MaxCD == value)
                    return;
                m_MaxCD = value;
                OnPropertyChanged(nameof(MaxCD));
            }
        }

        [FieldOrder(170)]
        [DisplayName("附加狀態(目標受擊後)")]
        [FieldConverter(typeof(StringListConverter))]
        public List<string> TargetBuffList
        {
            get => m_TargetBuffList;
            set
            {
                if (m_TargetBuffList == value)
                    return;
                m_TargetBuffList = value;
                OnPropertyChanged(nameof(TargetBuffList));
            }
        }

        [FieldOrder(180)]
        [DisplayName("附加狀態(自己施放前)")]
        [FieldConverter(typeof(StringListConverter))]
        public List<string> SelfBuffList
        {
            get => m_SelfBuffList;
            set
            {
                if (m_SelfBuffList == value)
                    return;
                m_SelfBuffList = value;
                OnPropertyChanged(nameof(SelfBuffList));
            }
        }

        [FieldOrder(190)]
        [DisplayName("技能特效編號")]
        public string Effect
        {
            get => m_Effect;
            set
            {
                if (string.Equals(m_Effect, value))
                    return;
                m_Effect = value;
                OnPropertyChanged(nameof(Effect));
            }
        }

        /// <summary>
        /// According to its label, 0 means no displacement, -1 means grabbing the target, and a
        /// positive value is the distance moved. The setter itself accepts any int.
        /// </summary>
        [FieldOrder(200)]
        [DisplayName("位移距離(0:沒位移; -1:抓取; 大於0:距離)")]
        public int PushDistance
        {
            get => m_PushDistance;
            set
            {
                if (m_PushDistance == value)
                    return;
                m_PushDistance = value;
                OnPropertyChanged(nameof(PushDistance));
            }
        }

        /// <summary>
        /// The property is named Summonid while the field is m_SummonId. The notification uses
        /// nameof(Summonid), so it carries the property's spelling.
        /// </summary>
        [FieldOrder(210)]
        [DisplayName("招喚物的id")]
        public string Summonid
        {
            get => m_SummonId;
            set
            {
                if (string.Equals(m_SummonId, value))
                    return;
                m_SummonId = value;
                OnPropertyChanged(nameof(Summonid));
            }
        }

        [FieldConverter(typeof(BaseFlowGraphConverter))]
        [FieldOrder(230)]
        [DisplayName("可獲得的獎勵")]
        public BaseFlowGraph Rewards
        {
            get => m_Rewards;
            set
            {
                // Compared by reference like Condition on other items, so changes made inside the
                // same graph are not reported.
                if (m_Rewards == value)
                    return;
                m_Rewards = value;
                OnPropertyChanged(nameof(Rewards));
            }
        }

        /// <summary>
        /// Called after the item is parsed, with resource and data providers; only the resource
        /// provider is used here. A null or empty IconName skips loading, so Icon keeps its current
        /// value, which is null on a fresh item.
        /// </summary>
        public void OnAfterItemParse(IResourceProvider res, IDataProvider data)
        {
            if (!IconName.IsNullOrEmpty())
            {
                // The icon name fills the format placeholder of GameConfig.IconPath to build the
                // load path.
                Icon = res.Load<Sprite>(string.Format(GameConfig.IconPath, IconName));
                // A failed load retries with a fixed icon name through the same path format. If
                // that load fails as well, Icon remains null.
                if (Icon == null) {
                    Icon = res.Load<Sprite>(string.Format(GameConfig.IconPath, "si010001"));
                }
            }
        }
    }
}
