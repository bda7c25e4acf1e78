/*
 * Defines a character's look as one tab-delimited record. Appearance holds gender, body size, a
 * base model, string slots for hair, head and body, and attachment slots at the hands, pelvis and
 * back, plus a ColorChannel for clothing tint. Each setter compares the new value with the stored
 * one and only assigns and calls OnPropertyChanged when they differ, so writing an equal value
 * again does nothing. FieldOrder numbers set the column order. Enum columns go through
 * EnumConverter, and the whole ColorChannel goes into one column through JsonConverter.
 * ColorChannel is that payload: three colors, each written through ShortColorConverter, and an
 * opacity.
 */
using System;
using FileHelpers;
using Fenratro.Data.Converter;
using UnityEngine;

namespace Fenratro.Data
{
    [DelimitedRecord("\t")]
    public class Appearance : Item
    {
        /// <summary>
        /// The string fields start as empty strings, not null, so a new Appearance writes empty
        /// columns. string.Equals treats null and empty as different, so assigning null to a fresh
        /// instance still raises a change.
        /// </summary>
        private string m_Description = string.Empty;
        /// <summary>
        /// A new record is Male and size S until a parsed column or a caller sets these.
        /// </summary>
        private Gender m_Gender = Gender.Male;
        private Size m_Size = Size.S;
        private string m_ElementModel = string.Empty;
        private string m_Hair = string.Empty;
        private string m_Head = string.Empty;
        private string m_Body = string.Empty;
        /// <summary>
        /// Each Appearance gets its own ColorChannel instance, with all three channels white and
        /// Opacity 0.
        /// </summary>
        private ColorChannel m_BodyColor = new ColorChannel();
        private string m_Hand_L = string.Empty;
        private string m_Hand_R = string.Empty;
        private string m_Pelvis_F = string.Empty;
        private string m_Pelvis_L = string.Empty;
        private string m_Pelvis_R = string.Empty;
        private string m_Spine1_B = string.Empty;

        [FieldOrder(10)]
        [DisplayName("描述")]
        public string Description
        {
            get => m_Description;
            set
            {
                // InvariantCulture is a culture-aware comparison, not an ordinal one. Every string
                // setter here repeats this check, so keep them the same when you add a field.
                if (string.Equals(m_Description, value, StringComparison.InvariantCulture)) return;
                m_Description = value; OnPropertyChanged("Description");
            }
        }
        [FieldOrder(20)]
        [DisplayName("性別")]
        [FieldConverter(typeof(EnumConverter<Gender>))]
        public Gender Gender
        {
            get => m_Gender;
            set
            {
                if (m_Gender == value) return;
                m_Gender = value; OnPropertyChanged("Gender");
            }
        }
        [FieldOrder(30)]
        [DisplayName("體型")]
        [FieldConverter(typeof(EnumConverter<Size>))]
        public Size Size
        {
            get => m_Size;
            set
            {
                if (m_Size == value) return;
                m_Size = value; OnPropertyChanged("Size");
            }
        }
        [FieldOrder(40)]
        [DisplayName("素體模型")]
        public string ElementModel
        {
            get => m_ElementModel;
            set
            {
                if (string.Equals(m_ElementModel, value, StringComparison.InvariantCulture)) return;
                m_ElementModel = value; OnPropertyChanged("ElementModel");
            }
        }
        [FieldOrder(50)]
        [DisplayName("頭髮")]
        public string Hair
        {
            get => m_Hair;
            set
            {
                if (string.Equals(m_Hair, value, StringComparison.InvariantCulture)) return;
                m_Hair = value; OnPropertyChanged("Hair");
            }
        }
        [FieldOrder(60)]
        [DisplayName("頭部")]
        public string Head
        {
            get => m_Head;
            set
            {
                if (string.Equals(m_Head, value, StringComparison.InvariantCulture)) return;
                m_Head = value; OnPropertyChanged("Head");
            }
        }
        [FieldOrder(70)]
        [DisplayName("身體")]
        public string Body
        {
            get => m_Body;
            set
            {
                if (string.Equals(m_Body, value, StringComparison.InvariantCulture)) return;
                m_Body = value; OnPropertyChanged("Body");
            }
        }
        [FieldOrder(80)]
        [DisplayName("衣服顏色")]
        [FieldConverter(typeof(JsonConverter<ColorChannel>))]
        public ColorChannel BodyColor
        {
            get => m_BodyColor;
            set
            {
                // ColorChannel is a class with no equality operator, so this is a reference check.
                // Assigning a new ColorChannel with identical colors still raises a change.
                // Editing Channel_1 on the existing instance raises none.
                if (m_BodyColor == value) return;
                m_BodyColor = value; OnPropertyChanged("BodyColor");
            }
        }
        /// <summary>
        /// The attachment slots use FieldOrder 510 to 560, leaving a gap after 80. Only the
        /// relative order of the numbers decides the column order, so new core columns can go below
        /// 510 without renumbering these.
        /// </summary>
        [FieldOrder(510)]
        [DisplayName("左手")]
        public string Hand_L
        {
            get => m_Hand_L;
            set
            {
                if (string.Equals(m_Hand_L, value, StringComparison.InvariantCulture)) return;
                m_Hand_L = value; OnPropertyChanged("Hand_L");
            }
        }
        [FieldOrder(520)]
        [DisplayName("右手")]
        public string Hand_R
        {
            get => m_Hand_R;
            set
            {
                if (string.Equals(m_Hand_R, value, StringComparison.InvariantCulture)) return;
                m_Hand_R = value; OnPropertyChanged("Hand_R");
            }
        }
        [FieldOrder(530)]
        [DisplayName("腰部前面")]
        public string Pelvis_F
        {
            get => m_Pelvis_F;
            set
            {
                if (string.Equals(m_Pelvis_F, value, StringComparison.InvariantCulture)) return;
                m_Pelvis_F = value; OnPropertyChanged("Pelvis_F");
            }
        }
        [FieldOrder(540)]
        [DisplayName("腰部左邊")]
        public string Pelvis_L
        {
            get => m_Pelvis_L;
            set
            {
                if (string.Equals(m_Pelvis_L, value, StringComparison.InvariantCulture)) return;
                m_Pelvis_L = value; OnPropertyChanged("Pelvis_L");
            }
        }
        [FieldOrder(550)]
        [DisplayName("腰部右邊")]
        public string Pelvis_R
        {
            get => m_Pelvis_R;
            set
            {
                if (string.Equals(m_Pelvis_R, value, StringComparison.InvariantCulture)) return;
                m_Pelvis_R = value; OnPropertyChanged("Pelvis_R");
            }
        }
        [FieldOrder(560)]
        [DisplayName("背後")]
        public string Spine1_B
        {
            get => m_Spine1_B;
            set
            {
                if (string.Equals(m_Spine1_B, value, StringComparison.InvariantCulture)) return;
                m_Spine1_B = value; OnPropertyChanged("Spine1_B");
            }
        }
    }

    /// <summary>
    /// Serialized as a whole into the BodyColor column. Each Color member passes through
    /// ShortColorConverter, while Opacity is written as a plain number.
    /// </summary>
    public class ColorChannel
    {
        [Newtonsoft.Json.JsonConverter(typeof(ShortColorConverter))]
        public Color Channel_1 { get; set; } = Color.white;
        [Newtonsoft.Json.JsonConverter(typeof(ShortColorConverter))]
        public Color Channel_2 { get; set; } = Color.white;
        [Newtonsoft.Json.JsonConverter(typeof(ShortColorConverter))]
        public Color Channel_3 { get; set; } = Color.white;
        /// <summary>
        /// Opacity defaults to 0, while the channels default to white. Nothing here limits its
        /// range.
        /// </summary>
        public float Opacity { get; set; } = 0;
    }
}
