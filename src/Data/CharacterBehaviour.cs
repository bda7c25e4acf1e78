/*
 * Holds one row of character behaviour data: placement, dialogue, animation, schedule, click
 * handling and the flow-graph conditions for a character. Each value lives in a private backing
 * field and is exposed through a property. The property's setter stores a new value and raises
 * OnPropertyChanged only when it differs from the old one. FieldOrder fixes the order of the
 * record's columns, ascending from Remark (20) to AppearCondition (2100). FieldConverter names the
 * converter that maps a column's text to a Vector3, ClickType or BaseFlowGraph.
 */
using FileHelpers;
using System;
using System.Diagnostics;
using Fenratro.Data.Converter;
using Fenratro.Flow;
using UnityEngine;

namespace Fenratro.Data
{
    public class CharacterBehaviour : Item
    {
        /// <summary>
        /// Backing fields are hidden from the debugger, so a watch window lists each value once,
        /// through its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string remark = string.Empty;
        [DisplayName("備註")]
        [FieldOrder(20)]
        public string Remark
        {
            get => remark;
            set
            {
                // The static string.Equals(string, string) compares contents ordinally and treats
                // two nulls as equal, so assigning the same text again returns early and raises no
                // change event.
                if (string.Equals(remark, value))
                    return;
                remark = value;
                OnPropertyChanged(nameof(Remark));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Vector3 position;
        /// <summary>
        /// Vector3Converter maps this column to and from a Vector3 instead of plain text.
        /// </summary>
        [FieldConverter(typeof(Vector3Converter))]
        [FieldOrder(30)]
        [DisplayName("位置")]
        public Vector3 Position
        {
            get => position;
            set
            {
                // Unity's Vector3 equality is approximate. A new position that differs from the
                // stored one by a tiny amount, such as 0.000001 on one axis, counts as unchanged,
                // so it is neither stored nor reported.
                if (value == position) return;
                position = value;
                OnPropertyChanged(nameof(Position));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Vector3 rotation;
        [FieldConverter(typeof(Vector3Converter))]
        [DisplayName("旋轉值")]
        [FieldOrder(40)]
        public Vector3 Rotation
        {
            get => rotation;
            set
            {
                // Rotation uses the same approximate comparison as Position: a value within
                // Unity's small tolerance of the stored one is dropped and fires no
                // OnPropertyChanged.
                if (value == rotation) return;
                rotation = value;
                OnPropertyChanged(nameof(Rotation));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool isTuen = false;
        [DisplayName("對話是否轉身")]
        [FieldOrder(50)]
        public bool IsTuen
        {
            get => isTuen;
            set
            {
                if (value == isTuen) return;
                isTuen = value;
                OnPropertyChanged(nameof(IsTuen));
            }
        }
        /// <summary>
        /// TalkId defaults to string.Empty, so setting it to an empty string on a fresh record
        /// returns early without notifying.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string talkId = string.Empty;
        [DisplayName("對話編號")]
        [FieldOrder(60)]
        public string TalkId
        {
            get => talkId;
            set
            {
                if (string.Equals(talkId, value))
                    return;
                talkId = value;
                OnPropertyChanged(nameof(TalkId));
            }
        }
        /// <summary>
        /// Animation and SchedulerId sit in adjacent columns 70 and 80, before the click-related
        /// columns that start at 1000.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string animation = string.Empty;
        [FieldOrder(70)]
        [DisplayName("動畫名稱(依排程為主)")]
        public string Animation
        {
            get => animation;
            set
            {
                if (string.Equals(animation, value))
                    return;
                animation = value;
                OnPropertyChanged(nameof(Animation));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string schedulerId = string.Empty;
        [FieldOrder(80)]
        [DisplayName("排程編號")]
        public string SchedulerId
        {
            get => schedulerId;
            set
            {
                if (string.Equals(schedulerId, value))
                    return;
                schedulerId = value;
                OnPropertyChanged(nameof(SchedulerId));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ClickType clickType;
        /// <summary>
        /// EnumConverter maps the column to a ClickType value, and FieldOrder 1000 places it after
        /// every placement, dialogue and schedule column.
        /// </summary>
        [DisplayName("點擊的類型")]
        [FieldConverter(typeof(EnumConverter<ClickType>))]
        [FieldOrder(1000)]
        public ClickType ClickType
        {
            get => clickType;
            set
            {
                if (clickType == value) return;
                clickType = value;
                OnPropertyChanged(nameof(ClickType));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string interactiveName = string.Empty;
        [FieldOrder(1100)]
        [DisplayName("互動名稱")]
        public string InteractiveName
        {
            get => interactiveName;
            set
            {
                if (string.Equals(interactiveName, value))
                    return;
                interactiveName = value;
                OnPropertyChanged(nameof(InteractiveName));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        BaseFlowGraph interactiveEvent = null;
        /// <summary>
        /// InteractiveEvent is stored as a BaseFlowGraph that BaseFlowGraphConverter builds from
        /// its column.
        /// </summary>
        [DisplayName("互動事件")]
        [FieldOrder(1300)]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph InteractiveEvent
        {
            get => interactiveEvent;
            set
            {
                // The == check returns early when the graph already held is assigned again, so
                // re-setting the same graph raises nothing.
                if (interactiveEvent == value)
                    return;
                interactiveEvent = value;
                OnPropertyChanged(nameof(InteractiveEvent));
            }
        }
        /// <summary>
        /// The create and appear conditions are separate graphs in columns 2000 and 2100. Each is
        /// converted on its own and notifies on its own.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        BaseFlowGraph createCondition = null;
        [DisplayName("生成條件")]
        [FieldOrder(2000)]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph CreateCondition
        {
            get => createCondition;
            set
            {
                if (createCondition == value)
                    return;
                createCondition = value;
                OnPropertyChanged(nameof(CreateCondition));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        BaseFlowGraph appearCondition = null;
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        [FieldOrder(2100)]
        [DisplayName("出現條件")]
        public BaseFlowGraph AppearCondition
        {
            get => appearCondition;
            set
            {
                if (appearCondition == value)
                    return;
                appearCondition = value;
                OnPropertyChanged(nameof(AppearCondition));
            }
        }
    }
}
