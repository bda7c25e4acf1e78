/*
 * Defines the tab-delimited Mantra record and its level-gated effect entries. Each editable column
 * is a property whose setter ignores unchanged values and raises a change notification named after
 * the property, and the list and flow-graph columns go through dedicated converters. After
 * parsing, OnAfterItemParse loads the icon sprite from IconName. Each of the three effect classes
 * carries a required level: below it, description text is greyed, property effects contribute 0
 * and no buffer id is returned.
 */
using Fenratro.Battle;
using Fenratro.Data.Converter;
using Fenratro.Flow;
using FileHelpers;
using System;
using UnityEngine;
using Fenratro.Utility;
using System.Collections.Generic;

namespace Fenratro.Data
{

    /// <summary>
    /// FileHelpers reads each record from one tab-separated line, FieldOrder sets the column order
    /// and FieldHidden keeps a member out of the columns.
    /// </summary>
    [DelimitedRecord("\t")]
    [Serializable()]
    public class Mantra : Item,IAfterItemParse
    {
        private string name;
        private string description;
        private string iconName;
        private Sprite icon;
        private int requireValue;
        private List<MantraEffectDescription> mantraRunEffectDescription;
        private List<MantraEffectDescription> mantraPracticeEffectDescription;
        private List<MantraPropertyEffect> mantraPropertyEffects;
        private List<MantraBufferEffect> bufferEffects;
        private BaseFlowGraph levelUpRewards;
        private string remark = string.Empty;
        private CharacterUpgradablePropertyTable requireAttribute = CharacterUpgradablePropertyTable.Str;

        [DisplayName("名稱")]
        [FieldOrder(10)]
        public string Name
        {
            get => name;
            set
            {
                // Ordinal comparison means a change in letter case alone still counts as a change
                // and raises the notification.
                if (String.Equals(name, value, StringComparison.Ordinal))
                    return;
                name = value;
                OnPropertyChanged("Name");
            }
        }
        [DisplayName("描述")]
        [FieldOrder(20)]
        public string Description
        {
            get => description;
            set
            {
                if (String.Equals(description, value, StringComparison.Ordinal))
                    return;
                description = value;
                OnPropertyChanged("Description");
            }
        }
        [DisplayName("備註")]
        [FieldOrder(30)]  public string Remark
        {
            get => remark;
            set
            {
                if (String.Equals(remark, value, StringComparison.Ordinal))
                    return;
                remark = value;
                OnPropertyChanged("Remark");
            }
        }
        [DisplayName("圖片")]
        [FieldOrder(40)]
        public string IconName
        {
            get => iconName;
            set
            {
                if (String.Equals(iconName, value, StringComparison.Ordinal))
                    return;
                iconName = value;
                OnPropertyChanged("IconName");
            }
        }
        /// <summary>
        /// Icon is not a column: its private setter is only reached from OnAfterItemParse, and it
        /// compares by reference.
        /// </summary>
        [Filter]
        [FieldHidden]
        public Sprite Icon
        {
            get => icon;
            private set
            {
                if (ReferenceEquals(icon, value))
                    return;
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        [DisplayName("基本功需求四維")]
        [FieldOrder(50)]
        public CharacterUpgradablePropertyTable RequireAttribute
        {
            get => requireAttribute;
            set
            {
                if (requireAttribute == value)
                    return;
                requireAttribute = value;
                OnPropertyChanged("RequireAttribute");
            }
        }
        [DisplayName("基本功需求值")]
        [FieldOrder(60)]
        public int RequireValue
        {
            get => requireValue;
            set
            {
                if (requireValue == value)
                    return;
                requireValue = value;
                OnPropertyChanged("RequireValue");
            }
        }
        [DisplayName("運行效果描述")]
        [FieldConverter(typeof(MantraEffectDescriptionListConverter))]
        [FieldOrder(70)]
        public List<MantraEffectDescription> MantraRunEffectDescription
        {
            get => mantraRunEffectDescription;
            set
            {
                // The list columns compare by reference, so adding to or editing the existing list
                // in place raises no notification, and only assigning a new list does.
                if (mantraRunEffectDescription == value)
                    return;
                mantraRunEffectDescription = value;
                OnPropertyChanged("MantraRunEffectDescription");
            }
        }
        [DisplayName("修練效果描述")]
        [FieldConverter(typeof(MantraEffectDescriptionListConverter))]
        [FieldOrder(80)]
        public List<MantraEffectDescription> MantraPracticeEffectDescription
        {
            get => mantraPracticeEffectDescription;
            set
            {
                if (mantraPracticeEffectDescription == value)
                    return;
                mantraPracticeEffectDescription = value;
                OnPropertyChanged("MantraPracticeEffectDescription");
            }
        }

        /// <summary>
        /// MantraPropertyEffectListConverter parses this column into entries that
        /// MantraPropertyEffect.GetValue evaluates per level.
        /// </summary>
        [DisplayName("內功運行效果")]
        [FieldConverter(typeof(MantraPropertyEffectListConverter))]
        [FieldOrder(90)]
        public List<MantraPropertyEffect> MantraPropertyEffects
        {
            get => mantraPropertyEffects;
            set
            {
                if (mantraPropertyEffects == value)
                    return;
                mantraPropertyEffects = value;
                OnPropertyChanged("MantraPropertyEffects");
            }
        }

        [DisplayName("特殊效果(buffer)")]
        [FieldOrder(100)]
        [FieldConverter(typeof(MantraBufferEffectListConverter))]
        public List<MantraBufferEffect> BufferEffects
        {
            get => bufferEffects;
            set
            {
                if (bufferEffects == value)
                    return;
                bufferEffects = value;
                OnPropertyChanged("BufferEffects");
            }
        }

        /// <summary>
        /// This flow graph is read through BaseFlowGraphConverter, and its setter compares by
        /// reference like the list columns.
        /// </summary>
        [DisplayName("升級提升屬性")]
        [FieldOrder(110)]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph LevelUpRewards
        {
            get => levelUpRewards;
            set
            {
                if (levelUpRewards == value)
                    return;
                levelUpRewards = value;
                OnPropertyChanged("LevelUpRewards");
            }
        }


        /// <summary>
        /// Called after the record is parsed. Only res is used here, to load Icon from the path
        /// that GameConfig.IconPath formats with IconName, and a null or empty IconName leaves Icon
        /// unchanged.
        /// </summary>
        public void OnAfterItemParse(Resource.IResourceProvider res, IDataProvider data)
        {
            if (!IconName.IsNullOrEmpty())
            {
                Icon = res.Load<Sprite>(string.Format(GameConfig.IconPath, IconName));
            }
        }
        //複製物件
        public override T Clone<T>()
        {
            // The base clone is cast to Mantra through object, and if it is not a Mantra or not a
            // T the result is default(T).
            var clone = (object)base.Clone<T>() as Mantra
;            return clone is T ? clone as T : default(T);
        }
    }


    /// <summary>
    /// Holds one line of effect text that unlocks at MartraLevel, made of a title and a body
    /// separated by a full-width colon.
    /// </summary>
    public class MantraEffectDescription
    {
        [DisplayName("內功需求等級")]  public int MartraLevel;
        [DisplayName("內功效果敘述")] public string EffectDescription;

        public string GetDescription(int _level,bool lightBackground = false)
        {
            // EffectDescription must hold at least one full-width colon or text[1] is out of
            // range, and with more than one, everything past the second part is dropped. For
            // example, "Title：Body" gives "Title" and "Body".
            string[] text = EffectDescription.Split('：');
            // Once _level reaches MartraLevel, the title and body are colored separately, using
            // darker tones when lightBackground is true, and below that level both parts share one
            // grey color.
            if (_level >= MartraLevel)
            {
                if (!lightBackground)
                return  string.Format("<color=#F5CE78>{0}：</color>\n<color=#00ff00>{1}</color>", text[0],text[1]);
                else
                    return string.Format("<color=#977C00>{0}：</color>\n<color=#00BB00>{1}</color>", text[0], text[1]);
            }
            else
            {
                return string.Format("<color=#8A8A8A>{0}：\n{1}</color>", text[0],text[1]);
            }
        }

        /// <summary>
        /// Returns the raw text with the colon included and no color tags.
        /// </summary>
        public string GetDescription()
        {
            return this.EffectDescription;
        }

        public string ToText()
        {
            return string.Format("({0}, {1})",MartraLevel, EffectDescription);
        }
    }

    public class MantraPropertyEffect
    {
        [DisplayName("內功需求等級")]  public int MartraLevel;
        [DisplayName("內功效果屬性")]
        public BattleProperty Property;
        [DisplayName("提升的方式")]
        public Method Method;
        [DisplayName("等級最高提升值")]
        public int MaxValue;
        /// <summary>
        /// Returns this effect's contribution for the given level, which is 0 below MartraLevel and
        /// otherwise MaxValue applied to _now_value according to Method.
        /// </summary>
        public int GetValue(int _level, int _max_level ,int _now_value)
        {
            if (_level < MartraLevel) return 0;

            var nowCurrentValue = execute(MaxValue, _now_value);
            
            return  nowCurrentValue;
        }

        /// <summary>
        /// Assign and Add both yield the value, Sub yields its negation, Clear yields 0, Multiply
        /// yields a percentage of the current value, and any other method returns the current value
        /// unchanged. For Multiply, a current value of 200 and a value of 15 give (int)(200 * 0.15)
        /// = 30, and the cast truncates toward zero.
        /// </summary>
        private int execute(float _value,float _current)
        {
            switch (Method)
            {
                case Method.Assign:
                    return (int)_value;
                case Method.Add:
                    return (int)_value;
                case Method.Sub:
                    return -(int)_value;
                case Method.Clear:
                    return 0;
                case Method.Multiply:
                    return (int)(_current * (_value / 100));

                default:return (int)_current;
            }
        }

        public string ToText()
        {
            return string.Format("({0}, {1}, {2}, {3})", 
                MartraLevel, Property.ToString(), Method.ToString(), MaxValue);
        }
    }

    /// <summary>
    /// Grants BufferId once the level reaches MartraLevel, and because GetBufferId returns null
    /// below that level, callers must handle null.
    /// </summary>
    public class MantraBufferEffect
    {
        [DisplayName("內功需求等級")]  public int MartraLevel;
        [DisplayName("buffer編號")]  public string BufferId;
        public string GetBufferId(int _level)
        {
            if(_level < MartraLevel) return null;
            return this.BufferId;
        }

        /// <summary>
        /// Produces "(level, id)" text in the same bracketed style as the other effect classes'
        /// ToText.
        /// </summary>
        public string ToText()
        {
            return string.Format("({0}, {1})", MartraLevel, BufferId);
        }
    }


}
