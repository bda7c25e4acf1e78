/*
 * Describes a dish record: name, remark, description, effect text, a list of effect reward ids,
 * whether the effect reaches all members or only oneself, an unlock condition graph, a price and
 * an NPC message. Every setter returns early when the value is unchanged; otherwise it stores the
 * value and raises OnPropertyChanged. Effect is read through StringListConverter and Condition
 * through BaseFlowGraphConverter. The FieldOrder values 10 to 90 fix the sequence of the fields.
 */
using FileHelpers;
using System;
using System.Collections.Generic;
using Fenratro.Data.Converter;
using Fenratro.Flow;

namespace Fenratro.Data
{
    public class Cuisine : Item
    {
        private string m_Name;
        private string m_Remark;
        private string m_Description;
        private string m_EffectDescription;
        private List<string> m_Effect;
        private bool m_IsAll;
        private BaseFlowGraph m_Condition;
        /// <summary>
        /// Until a value is set, Price is 0 and NPCMessage is empty text rather than null. The
        /// other reference fields start as null.
        /// </summary>
        private int m_Price = 0;
        private string m_NPCMessage = string.Empty;

        [DisplayName("料理名稱")]
        [FieldOrder(10)]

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

        [DisplayName("備註")]
        [FieldOrder(20)]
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

        [DisplayName("料理描述")]
        [FieldOrder(30)]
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

        [DisplayName("效果描述")]
        [FieldOrder(40)]
        public string EffectDescription
        {
            get => m_EffectDescription;
            set
            {
                if (string.Equals(m_EffectDescription, value))
                    return;
                m_EffectDescription = value;
                OnPropertyChanged(nameof(EffectDescription));
            }
        }

        [DisplayName("食堂效果獎勵編號")]
        [FieldConverter(typeof(StringListConverter))]
        [FieldOrder(50)]
        public List<string> Effect
        {
            get => m_Effect;
            set
            {
                // The list is compared by reference. Assigning a new list with the same items
                // still raises a change, while editing the current list in place raises none.
                if (m_Effect == value)
                    return;
                m_Effect = value;
                OnPropertyChanged(nameof(Effect));
            }
        }

        /// <summary>
        /// According to its label, true applies the effect to all members and false applies it only
        /// to oneself.
        /// </summary>
        [DisplayName("有效對象(true : 全員; false : 自身)")]
        [FieldOrder(60)]
        public bool IsAll
        {
            get => m_IsAll;
            set
            {
                if (m_IsAll == value)
                    return;
                m_IsAll = value;
                OnPropertyChanged(nameof(IsAll));
            }
        }

        [DisplayName("開啟條件")]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        [FieldOrder(70)]
        public BaseFlowGraph Condition
        {
            get => m_Condition;
            set
            {
                // The graph is compared by reference, as with Effect, so changes made inside the
                // same graph object are not reported.
                if (m_Condition == value)
                    return;
                m_Condition = value;
                OnPropertyChanged(nameof(Condition));
            }
        }

        [FieldOrder(80)]
        [DisplayName("價格")]
        public int Price
        {
            get => m_Price;
            set
            {
                if (m_Price == value)
                    return;
                m_Price = value;
                OnPropertyChanged(nameof(Price));
            }
        }

        [FieldOrder(90)]
        [DisplayName("NPC訊息")]
        public string NPCMessage
        {
            get => m_NPCMessage;
            set
            {
                // string.Equals treats null and empty as different, so switching NPCMessage
                // between them raises a change.
                if (string.Equals(m_NPCMessage, value))
                    return;
                m_NPCMessage = value;
                OnPropertyChanged(nameof(NPCMessage));
            }
        }
    }
}
