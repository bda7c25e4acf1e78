/*
 * Describes one book record read from a delimited table and completes it after parsing.
 * FileHelpers fills the numbered columns in FieldOrder order, while StringListConverter and
 * BaseFlowGraphConverter turn list and condition columns into objects. The hidden Icon is never
 * read from the table. OnAfterItemParse, the IAfterItemParse method, loads that sprite from
 * IconName through the resource provider. Each setter returns early on an equal value before
 * raising OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using FileHelpers;
using Fenratro.Flow;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Data
{
    public class Book : Item, IAfterItemParse
    {
        private string _name;

        [FieldOrder(10)]
        [DisplayName("書籍名稱")]
        public string Name
        {
            get => _name;
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, unlike Name and Description.
        /// </summary>
        private string _remark = string.Empty;

        [DisplayName("備註")]
        [FieldOrder(13)]
        public string Remark
        {
            get => _remark;
            set
            {
                if (string.Equals(_remark, value, StringComparison.Ordinal))
                    return;
                _remark = value;
                OnPropertyChanged(nameof(Remark));
            }
        }

        private bool _isLibary = true;

        [DisplayName("是否為藏經閣書籍")]
        [FieldOrder(15)]
        public bool IsLibary
        {
            get => _isLibary;
            set
            {
                if (_isLibary == value)
                    return;
                _isLibary = value;
                OnPropertyChanged(nameof(IsLibary));
            }
        }

        private BookTab _bookTab = default;

        [DisplayName("書籍分類")]
        [FieldOrder(17)]
        public BookTab BookTab
        {
            get => _bookTab;
            set
            {
                if (_bookTab == value)
                    return;
                _bookTab = value;
                OnPropertyChanged(nameof(BookTab));
            }
        }

        private string _description;

        [DisplayName("書籍描述")]
        [FieldOrder(20)]
        public string Description
        {
            get => _description;
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal))
                    return;
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// This is only the key that OnAfterItemParse uses to build the sprite path. Assigning a
        /// new name later does not reload Icon, because the load happens only in that method.
        /// </summary>
        private string _iconName;

        [DisplayName("Icon 名稱")]
        [FieldOrder(25)]
        public string IconName
        {
            get => _iconName;
            set
            {
                if (string.Equals(_iconName, value, StringComparison.Ordinal))
                    return;
                _iconName = value;
                OnPropertyChanged(nameof(IconName));
            }
        }

        private Sprite _icon;

        /// <summary>
        /// FieldHidden keeps FileHelpers from treating this as a column. The private setter means
        /// the shown code assigns it only in OnAfterItemParse.
        /// </summary>
        [FieldHidden, Filter]
        public Sprite Icon 
        {
            get => _icon;
            private set
            {
                // ReferenceEquals compares identity directly, bypassing UnityEngine.Object's
                // overloaded ==. Only a different sprite instance raises a notification.
                if (ReferenceEquals(_icon, value))
                    return;
                _icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }

        /// <summary>
        /// New instances allow 5 reads, and the setter accepts any int with no range check.
        /// </summary>
        private int _maxReadTime = 5;

        [FieldOrder(30)]
        [DisplayName("最大閱讀次數")]
        public int MaxReadTime
        {
            get => _maxReadTime;
            set
            {
                if (_maxReadTime == value)
                    return;
                _maxReadTime = value;
                OnPropertyChanged(nameof(MaxReadTime));
            }
        }

        /// <summary>
        /// This field has no initializer. ReadEffect, TipsCanRead and TipsCanNotRead stay null
        /// until assigned, unlike the lists on Adjustment, which start empty.
        /// </summary>
        private List<string> _readEffectId;

        [FieldOrder(40)]
        [DisplayName("閱讀效果獎勵編號")]
        [FieldConverter(typeof(Data.Converter.StringListConverter))]
        public List<string> ReadEffect
        {
            get => _readEffectId;
            set
            {
                // Compared by reference, so editing the current list in place does not notify.
                if (_readEffectId == value)
                    return;
                _readEffectId = value;
                OnPropertyChanged(nameof(ReadEffect));
            }
        }

        /// <summary>
        /// The default is a literal placeholder text rather than empty or null. A new instance
        /// carries that text until a value is assigned.
        /// </summary>
        private string _learnSkill = "武學/心法/物品Id";

        [FieldOrder(50)]
        [DisplayName("獲得武學/心法/物品Id")]
        public string LearnSkill
        {
            get => _learnSkill;
            set
            {
                if (string.Equals(_learnSkill, value, StringComparison.Ordinal))
                    return;
                _learnSkill = value;
                OnPropertyChanged(nameof(LearnSkill));
            }
        }


        /// <summary>
        /// Built from its column by BaseFlowGraphConverter. The field has no initializer, so it can
        /// be null.
        /// </summary>
        private BaseFlowGraph _readCondition;

        [FieldOrder(60)]
        [DisplayName("閱讀條件")]
        [FieldConverter(typeof(Data.Converter.BaseFlowGraphConverter))]
        public BaseFlowGraph ReadCondition
        {
            get => _readCondition;
            set
            {
                if (_readCondition == value)
                    return;
                _readCondition = value;
                OnPropertyChanged(nameof(ReadCondition));
            }
        }

        /// <summary>
        /// Defaults to a fixed text, so the description is non-null even when ReadCondition is
        /// null. The two values are set independently and never checked against each other.
        /// </summary>
        private string _readConditionDescription = "無閱讀條件";

        [FieldOrder(70)]
        [DisplayName("閱讀條件描述")]
        public string ReadConditionDescription
        {
            get => _readConditionDescription;
            set
            {
                if (string.Equals(_readConditionDescription, value, StringComparison.Ordinal))
                    return;
                _readConditionDescription = value;
                OnPropertyChanged(nameof(ReadConditionDescription));
            }
        }

        private BaseFlowGraph _showCondition;

        [FieldConverter(typeof(Data.Converter.BaseFlowGraphConverter))]
        [DisplayName("顯示條件(決定是否可見)")]
        [FieldOrder(75)]
        public BaseFlowGraph ShowCondition
        {
            get => _showCondition;
            set
            {
                if (_showCondition == value)
                    return;
                _showCondition = value;
                OnPropertyChanged(nameof(ShowCondition));
            }
        }

        private List<string> _tipsCanRead;

        [FieldOrder(80)]
        [DisplayName("NPC訊息提示(可閱讀)")]
        [FieldConverter(typeof(Data.Converter.StringListConverter))]
        public List<string> TipsCanRead
        {
            get => _tipsCanRead;
            set
            {
                if (_tipsCanRead == value)
                    return;
                _tipsCanRead= value;
                OnPropertyChanged(nameof(TipsCanRead));
            }
        }

        private List<string> _tipsCanNotRead;

        [FieldConverter(typeof(Data.Converter.StringListConverter))]
        [DisplayName("NPC訊息提示(不可閱讀)")]
        [FieldOrder(90)]
        public List<string> TipsCanNotRead
        {
            get => _tipsCanNotRead;
            set
            {
                if (_tipsCanNotRead == value)
                    return;
                _tipsCanNotRead = value;
                OnPropertyChanged(nameof(TipsCanNotRead));
            }
        }

        
        private string _notReadFinishMovie;

        [DisplayName("未閱讀完畢Movie編號")]
        [FieldOrder(100)]
        public string NotReadFinishMovie
        {
            get => _notReadFinishMovie;
            set
            {
                if (string.Equals(_notReadFinishMovie, value, StringComparison.Ordinal))
                    return;
                _notReadFinishMovie = value;
                OnPropertyChanged(nameof(NotReadFinishMovie));
            }
        }
        private string _readFinishMovie;

        [FieldOrder(110)]
        [DisplayName("閱讀完畢Movie編號")]
        public string ReadFinishMovie
        {
            get => _readFinishMovie;
            set
            {
                if (string.Equals(_readFinishMovie, value, StringComparison.Ordinal))
                    return;
                _readFinishMovie = value;
                OnPropertyChanged(nameof(ReadFinishMovie));
            }
        }

        /// <summary>
        /// Resolves Icon from IconName. The name is substituted into GameConfig.IconPath and loaded
        /// as a Sprite. If that load returns null, the same path pattern is tried with the fixed
        /// fallback name. If the fallback also returns null, Icon remains null.
        /// </summary>
        public void OnAfterItemParse(Resource.IResourceProvider res, IDataProvider data)
        {
            // A null or empty IconName skips loading entirely and leaves Icon as it was, which is
            // null on a fresh instance.
            if (!string.IsNullOrEmpty(IconName))
            {
                Icon = res.Load<Sprite>(string.Format(GameConfig.IconPath, IconName));
                // Checked after assigning, so on a miss Icon holds null before the fallback load
                // replaces it. This uses Unity's == on the sprite.
                if (Icon == null)
                {
                    Icon = res.Load<Sprite>(string.Format(GameConfig.IconPath, "si010001"));
                }
            }
        }
    }
}
