/*
 * Defines one tab-delimited Round record with its name, weather, practice flags, map and cinematic
 * ids for a beginning event and a forced event, and a flow-graph condition for the beginning
 * event. Editable columns are properties that skip unchanged values and raise a notification named
 * after the property. The two message links are plain id fields, each paired with a hidden member
 * that is not a column.
 */
using Fenratro.Data.Converter;
using Fenratro.Flow;
using FileHelpers;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace Fenratro.Data
{
    public class Round : Item
    {
        private string name;
        private bool isGroupPractice;
        private bool isInternalPractice;
        private string beginMapId;
        private string beginCinematicId;
        private string forceMapId;
        private string forceCinematicId;
        private BaseFlowGraph beginCondition;
        private string remark = string.Empty;
        private WeatherType weatherType = WeatherType.Sunny;

        /// <summary>
        /// Column order comes from FieldOrder, not declaration order, so Remark (20) is read after
        /// Name (10).
        /// </summary>
        [FieldOrder(20)]
        [DisplayName("備註")]
        public string Remark
        {
            get => remark;
            set
            {
                // Comparison is ordinal, so any difference in letter case or characters counts as
                // a change.
                if (String.Equals(remark, value, StringComparison.Ordinal))
                    return;
                remark = value;
                OnPropertyChanged("Remark");
            }
        }
        [FieldOrder(10)]
        [DisplayName("名稱(節日名稱??)")]
        public string Name{
            get => name;
            set
            {
                if (String.Equals(name, value, StringComparison.Ordinal))
                    return;
                name = value;
                OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// This column is read through EnumConverter&lt;WeatherType&gt; and starts as Sunny before
        /// any value is assigned.
        /// </summary>
        [FieldOrder(30)]
        [DisplayName("天氣")]
        [FieldConverter(typeof(EnumConverter<WeatherType>))]
        public WeatherType WeatherType
        {
            get => weatherType;
            set
            {
                if (weatherType == value)
                    return;
                weatherType = value;
                OnPropertyChanged("WeatherType");
            }
        }

        /// <summary>
        /// Only the id is a column, and LinkTo names FriendMessaging as the member this id refers
        /// to. Because it is a field, it raises no change notification.
        /// </summary>
        [FieldOrder(40)]
        [DisplayName("朋友訊息")]
        [LinkTo("FriendMessaging")]
        public string FriendMessagingId;
        /// <summary>
        /// FieldHidden keeps this member out of the record. It is a list while ToolManMessaging is
        /// a single Messaging, though each has one id column.
        /// </summary>
        [FieldHidden]
        [Filter]
        public List<Messaging> FriendMessaging;

        [FieldOrder(50)]
        [DisplayName("工具人訊息")]
        [LinkTo("ToolManMessaging")]
        public string ToolManMessagingId;
        [FieldHidden]
        [Filter]
        public Messaging ToolManMessaging;

        /// <summary>
        /// Each flag is its own column, and the setter returns early when the value is unchanged,
        /// so no duplicate notification is raised.
        /// </summary>
        [FieldOrder(60)]
        [DisplayName("是否團練")]
        public bool IsGroupPractice
        {
            get => isGroupPractice;
            set
            {
                if (isGroupPractice == value)
                    return;
                isGroupPractice = value;
                OnPropertyChanged("IsGroupPractice");
            }
        }
        
        [FieldOrder(70)]
        [DisplayName("是否內修")]
        public bool IsInternalPractice
        {
            get => isInternalPractice;
            set
            {
                if (isInternalPractice == value)
                    return;
                isInternalPractice = value;
                OnPropertyChanged("IsInternalPractice");
            }
        }

        [FieldOrder(80)]
        [DisplayName("開始事件場景編號")]
        public string BeginMapId
        {
            get => beginMapId;
            set
            {
                // Ids are compared ordinally, and null and empty count as different, so switching
                // between them raises a notification.
                if (String.Equals(beginMapId, value, StringComparison.Ordinal))
                    return;
                beginMapId = value;
                OnPropertyChanged("BeginMapId");
            }
        }
        
        [FieldOrder(90)]
        [DisplayName("開始事件演出編號")]
        public string BeginCinematicId
        {
            get => beginCinematicId;
            set
            {
                if (String.Equals(beginCinematicId, value, StringComparison.Ordinal))
                    return;
                beginCinematicId = value;
                OnPropertyChanged("BeginCinematicId");
            }
        }

        [FieldOrder(100)]
        [DisplayName("強制事件場景編號")]
        public string ForceMapId
        {
            get => forceMapId;
            set
            {
                if (String.Equals(forceMapId, value, StringComparison.Ordinal))
                    return;
                forceMapId = value;
                OnPropertyChanged("ForceMapId");
            }
        }

        [FieldOrder(110)]
        [DisplayName("強制事件演出編號")]
        public string ForceCinematicId
        {
            get => forceCinematicId;
            set
            {
                if (String.Equals(forceCinematicId, value, StringComparison.Ordinal))
                    return;
                forceCinematicId = value;
                OnPropertyChanged("ForceCinematicId");
            }
        }

        /// <summary>
        /// This condition is read through BaseFlowGraphConverter and compared by reference, so
        /// editing the existing graph in place raises no notification.
        /// </summary>
        [FieldOrder(120)]
        [DisplayName("開始事件觸發條件")]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph BeginCondition
        {
            get => beginCondition;
            set
            {
                if (beginCondition == value)
                    return;
                beginCondition = value;
                OnPropertyChanged("BeginCondition");
            }
        }
    }
}
