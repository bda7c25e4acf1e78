/*
 * Describes one character as a tab-delimited record: remark, level, element, equipment slots,
 * base, upgradable and growth properties, a growth factor, talents, learned skills and mantras,
 * and a special skill. Each column's position comes from its FieldOrder number, which sorts
 * ascending, so Remark at 50 comes before Level at 100. Columns that are not plain text or numbers
 * go through the named FieldConverter types. Property setters store the new value and then raise
 * OnPropertyChanged, inherited from Item, only when the value differs from the stored one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FileHelpers;
using Fenratro.Data.Converter;
using Fenratro.Utility;

namespace Fenratro.Data
{

    /// <summary>
    /// 角色資訊定義
    /// </summary>
    [Serializable]
    [DelimitedRecord("\t")]
    public class CharacterInfo : Item
    {
        /// <summary>
        /// Plain field with no change notification; its order of 50 makes it the first column of
        /// this class.
        /// </summary>
        [FieldOrder(50)]
        [DisplayName("備註")]
        public string Remark;

        /// <summary>
        /// Backing store for Equip: an enum-indexed array with one string per EquipType.
        /// </summary>
        private EnumArray<EquipType, string> equip;

        private EnumArray<CharacterProperty, int> property;

        private EnumArray<CharacterUpgradableProperty, int> upgradeableProperty;

        /// <summary>
        /// Backing store for GrowProperty: one ScopeValue per upgradable property, where
        /// UpgradeableProperty holds one int per property.
        /// </summary>
        private EnumArray<CharacterUpgradableProperty, ScopeValue> growProperty;

        private List<string> talents;

        private List<CharacterSkill> skills;

        private List<CharacterMantra> mantras;

        private string special;

        /// <summary>
        /// New records start at level 1 unless the column supplies another value.
        /// </summary>
        [FieldOrder(100)]
        [DisplayName("等級")]
        public int Level = 1;

        /// <summary>
        /// The element column is converted through EnumConverter; a record that sets no element
        /// keeps Element.None.
        /// </summary>
        [FieldOrder(110)]
        [DisplayName("功體")]
        [FieldConverter(typeof(EnumConverter<Element>))]
        public Element Element = Element.None;

        /// <summary>
        /// Defaults to false, so an element change stays off unless the record enables it.
        /// </summary>
        [FieldOrder(120)]
        [DisplayName("是否可轉功體")]
        public bool CanChangeElement = false;

        [FieldOrder(200)]
        [DisplayName("裝備欄位")]
        [FieldConverter(typeof(EnumStringArrayConverter<EquipType>))]
        public EnumArray<EquipType, string> Equip
        {
            get => equip;
            set
            {
                // Equip, Property, UpgradeableProperty and GrowProperty all follow this pattern:
                // assign and notify only when == reports a difference, so reassigning the same
                // instance raises no event.
                if (equip == value) return;
                equip = value;
                OnPropertyChanged(nameof(Equip));
            }
        }

        [FieldOrder(300)]
        [DisplayName("人物屬性")]
        [FieldConverter(typeof(EnumIntArrayConverter<CharacterProperty>))]
        public EnumArray<CharacterProperty, int> Property
        {
            get => property;
            set
            {
                if (property == value) return;
                property = value;
                OnPropertyChanged(nameof(Property));
            }
        }

        [FieldOrder(400)]
        [DisplayName("可升級屬性")]
        [FieldConverter(typeof(EnumIntArrayConverter<CharacterUpgradableProperty>))]
        public EnumArray<CharacterUpgradableProperty, int> UpgradeableProperty
        {
            get => upgradeableProperty;
            set
            {
                if (upgradeableProperty == value) return;
                upgradeableProperty = value;
                OnPropertyChanged(nameof(UpgradeableProperty));
            }
        }

        [FieldOrder(500)]
        [DisplayName("人物成長屬性")]
        [FieldConverter(typeof(EnumScopeValueArrayConverter<CharacterUpgradableProperty>))]
        public EnumArray<CharacterUpgradableProperty, ScopeValue> GrowProperty
        {
            get => growProperty;
            set
            {
                if (growProperty == value) return;
                growProperty = value;
                OnPropertyChanged(nameof(GrowProperty));
            }
        }

        /// <summary>
        /// Starts at 1.0.
        /// </summary>
        private float growthFactor = 1.0f;

        [FieldOrder(550)]
        [DisplayName("人物成長因子")]
        public float GrowthFactor
        {
            get => growthFactor;
            set
            {
                // Float inequality is exact, so 1.0 to 1.0000001 notifies. Because NaN != NaN is
                // true, assigning NaN again notifies every time.
                if (growthFactor != value)
                {
                    growthFactor = value;
                    OnPropertyChanged(nameof(GrowthFactor));
                }

            }
        }

        /// <summary>
        /// Serialized through StringListConverter as a single column.
        /// </summary>
        [FieldOrder(600)]
        [DisplayName("人物天賦列表")]
        [FieldConverter(typeof(StringListConverter))]
        public List<string> Talents
        {
            get => talents;
            set
            {
                // List<T> has no == overload, so this compares references: adding or removing
                // talents in the existing list raises no notification, and only assigning a
                // different list does.
                if (talents == value) return;
                talents = value;
                OnPropertyChanged(nameof(Talents));
            }
        }

        /// <summary>
        /// Each CharacterSkill holds a column, an id and a level. CharacterSkillListConverter turns
        /// the whole list into one column.
        /// </summary>
        [FieldOrder(700)]
        [DisplayName("已學招式列表")]
        [FieldConverter(typeof(CharacterSkillListConverter))]
        public List<CharacterSkill> Skills
        {
            get => skills;
            set
            {
                if (skills == value) return;
                skills = value;
                OnPropertyChanged(nameof(Skills));
            }
        }

        /// <summary>
        /// Same reference-only change check as Skills; CharacterMantraListConverter serializes the
        /// entries.
        /// </summary>
        [FieldOrder(710)]
        [DisplayName("已學心法列表")]
        [FieldConverter(typeof(CharacterMantraListConverter))]
        public List<CharacterMantra> Mantras
        {
            get => mantras;
            set
            {
                if (mantras == value) return;
                mantras = value;
                OnPropertyChanged(nameof(Mantras));
            }
        }

        [FieldOrder(720)]
        [DisplayName("特殊技能")]
        public string Special
        {
            get => special;
            set
            {
                // Static string.Equals is ordinal and accepts null, so null to null is skipped,
                // but null to "" counts as a change and notifies.
                if (string.Equals(special, value)) return;
                special = value;
                OnPropertyChanged(nameof(Special));
            }
        }
    }

}
