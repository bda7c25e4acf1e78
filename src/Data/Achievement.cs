/*
 * Defines an achievement record with a name, a description and a maximum value. Each setter stores
 * the new value and raises OnPropertyChanged only when the value differs from the current one.
 * DisplayName gives each property a label, and the FieldOrder values 10, 20 and 30 set their
 * sequence.
 */
using System;
using FileHelpers;
using Fenratro.Data.Converter;
using Newtonsoft.Json;

namespace Fenratro.Data
{
    public class Achievement : Item
    {
        private string m_Name;
        private string m_Desc;
        private int m_MaxValue;

        [DisplayName("成就名稱")]
        [FieldOrder(10)]
        public string Name
        {
            get => m_Name;
            set
            {
                // The static string.Equals is ordinal and accepts nulls, so assigning null over
                // null or the same text again raises no notification.
                if (string.Equals(m_Name, value))
                    return;
                m_Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        [DisplayName("描述")]
        [FieldOrder(20)]
        public string Desc
        {
            get => m_Desc;
            set
            {
                if (string.Equals(m_Desc, value))
                    return;
                m_Desc = value;
                OnPropertyChanged(nameof(Desc));
            }
        }

        [FieldOrder(30)]
        [DisplayName("最大值")]
        public int MaxValue
        {
            get => m_MaxValue;
            set
            {
                if (m_MaxValue == value)
                    return;
                m_MaxValue = value;
                OnPropertyChanged(nameof(MaxValue));
            }
        }
    }
}
