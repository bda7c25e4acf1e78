/*
 * Defines one tab-delimited Talk record: the speaker, emotion, message type and text, an
 * animation, a condition and a behaviour flow graph, and ids linking to a fail talk and the next
 * talk. Editable columns are properties that skip unchanged values and raise a notification named
 * after the property. The link ids are plain fields, each paired with a hidden member that is not
 * a column.
 */
using Fenratro.Flow;
using FileHelpers;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Fenratro.Data.Converter;

namespace Fenratro.Data
{
    public class Talk : Item
    {
        private EmotionType emotionType;
        private MessageType messageType;
        private TalkType nextTalkType;
        private string animation;
        private BaseFlowGraph condition;
        private BaseFlowGraph behaviour;
        private string message = string.Empty;

        //條件
        [DisplayName("條件")]
        [FieldOrder(1000)]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph Condition
        {
            // FieldOrder 1000 places this column after Animation (400) even though it is declared
            // first, and Behaviour follows at 1100.
            get => condition;
            set
            {
                // Graphs are compared by reference, so editing the graph in place raises no
                // notification.
                if (condition == value)
                    return;
                condition = value;
                OnPropertyChanged("Condition");
            }
        }
        //行為
        [DisplayName("行為")]
        [FieldOrder(1100)]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph Behaviour
        {
            get => behaviour;
            set
            {
                if (behaviour == value)
                    return;
                behaviour = value;
                OnPropertyChanged("Behaviour");
            }
        }
        //說話的人
        [DisplayName("NPC 編號(說話的人)")]
        [FieldOrder(10)]
        [LinkTo("Talker")]
        public string TalkerId;

        /// <summary>
        /// Talker is not a column but TalkerId is, and LinkTo names Talker as the member that id
        /// refers to.
        /// </summary>
        [FieldHidden]
        [Filter]
        public Npc Talker;

        [DisplayName("情感")]
        [FieldOrder(30)]
        [FieldConverter(typeof(EnumConverter<EmotionType>))]
        public EmotionType EmotionType
        {
            get => emotionType;
            set
            {
                if (emotionType == value)
                    return;
                emotionType = value;
                OnPropertyChanged("EmotionType");
            }
        }
        [DisplayName("訊息類型")]
        [FieldOrder(100)]
        [FieldConverter(typeof(EnumConverter<MessageType>))]
        public MessageType MessageType
        {
            get => messageType;
            set
            {
                if (messageType == value)
                    return;
                messageType = value;
                OnPropertyChanged("MessageType");
            }
        }
        //"訊息" 訊息內容，也就是說話的內容
        [DisplayName("訊息")]
        [FieldOrder(110)]
        public string Message
        {
            get => message;
            set
            {
                // Message starts as an empty string, so setting it to empty raises nothing but
                // setting it to null does.
                if (String.Equals(message, value, StringComparison.Ordinal))
                    return;
                message = value;
                OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Starts as empty rather than null, and like the other link ids it is a field that raises
        /// no change notification.
        /// </summary>
        [LinkTo("FailTalk")]
        [DisplayName("條件失敗對話編號")]
        [FieldOrder(150)]
        public string FailTalkId = string.Empty;

        [FieldHidden]
        [Filter]
        public Talk FailTalk;

        /// <summary>
        /// This column is read through EnumConverter&lt;TalkType&gt;, in the same way as
        /// EmotionType and MessageType.
        /// </summary>
        [DisplayName("下一個對話類型")]
        [FieldOrder(200)]
        [FieldConverter(typeof(EnumConverter<TalkType>))]
        public TalkType NextTalkType
        {
            get => nextTalkType;
            set
            {
                if (nextTalkType == value)
                    return;
                nextTalkType = value;
                OnPropertyChanged("NextTalkType");
            }
        }

        [LinkTo("NextTalk")]
        [DisplayName("下一個對話")]
        [FieldOrder(210)]
        public string NextTalkId = string.Empty;

        /// <summary>
        /// This list starts empty even though NextTalkId is a single id column, and FieldHidden
        /// keeps it out of the record.
        /// </summary>
        [FieldHidden]
        [Filter]
        public List<Talk> NextTalk = new List<Talk>();

        [DisplayName("動畫")]
        [FieldOrder(400)]
        public string Animation
        {
            get => animation;
            set
            {
                if (String.Equals(animation, value, StringComparison.Ordinal))
                    return;
                animation = value;
                OnPropertyChanged("Animation");
            }
        }
    }
}
