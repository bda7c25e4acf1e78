/*
 * Declares the table row for a character's appearance and name, with FileHelpers attributes fixing
 * each column's order and converter. It also declares two small interfaces for save data: one for
 * the appearance values a save keeps, and one that lets runtime data be reset from its row.
 */
using System.Collections.Generic;
using Fenratro.Data.Converter;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>
    /// Look and name of a character (CharacterExterior.txt), copied into a
    /// CharacterExteriorData for each save.
    /// </summary>
    public class CharacterExterior : Item
    {
        /// <summary>
        /// Columns are read in FieldOrder order, so a new column needs a number not used here.
        /// </summary>
        [FieldOrder(10)]
        [DisplayName("備註")]
        public string Remark { get; set; } = string.Empty;

        [FieldOrder(20)]
        [DisplayName("姓")]
        public string SurName { get; set; } = string.Empty;

        [FieldOrder(30)]
        [DisplayName("名")]
        public string Name { get; set; } = string.Empty;

        [FieldOrder(40)]
        [DisplayName("暱稱")]
        public string Nickname { get; set; } = string.Empty;

        [FieldOrder(50)]
        [DisplayName("頭像 (0 : 同編號)")]
        public string Protrait { get; set; } = "0";

        [FieldOrder(60)]
        [DisplayName("描述")]
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Gender, Size and AgeGroup are read through EnumConverter, and PreferenceType through
        /// EnumListConverter into a list.
        /// </summary>
        [FieldOrder(70)]
        [DisplayName("性別")]
        [FieldConverter(typeof(EnumConverter<Gender>))]
        public Gender Gender { get; set; }

        [FieldOrder(80)]
        [DisplayName("體型")]
        [FieldConverter(typeof(EnumConverter<Size>))]
        public Size Size { get; set; }

        [FieldOrder(90)]
        [DisplayName("模型")]
        public string Model { get; set; } = string.Empty;

        [FieldOrder(100)]
        [DisplayName("動作對應編號")]
        public string AnimMapId { get; set; } = string.Empty;

        /// <summary>
        /// A new instance starts with Height at 1, AgeGroup at Youth, and empty strings and an
        /// empty list rather than null.
        /// </summary>
        [FieldOrder(110)]
        [DisplayName("身高")]
        public float Height { get; set; } = 1f;

        [FieldOrder(120)]
        [DisplayName("喜好的禮物類別")]
        [FieldConverter(typeof(EnumListConverter<PropsCategory>))]
        public List<PropsCategory> PreferenceType { get; set; } = new List<PropsCategory>();

        [FieldOrder(130)]
        [DisplayName("是否顯示頭像")]
        public bool IsShowProtrait { get; set; }

        [FieldOrder(140)]
        [DisplayName("角色資訊編號")]
        public string InfoId { get; set; } = string.Empty;

        [FieldOrder(150)]
        [DisplayName("年齡層")]
        [FieldConverter(typeof(EnumConverter<AgeGroup>))]
        public AgeGroup AgeGroup { get; set; } = AgeGroup.Youth;
    }

    /// <summary>
    /// The appearance values of a character that a save keeps.
    /// </summary>
    public interface ICharacterExteriorData
    {
        string Id { get; set; }

        string Name { get; set; }

        string SurName { get; set; }

        Gender Gender { get; set; }

        string Protrait { get; set; }

        string Model { get; set; }

        /// <summary>
        /// FullName is a method, so each implementer builds the name from its own parts.
        /// </summary>
        string FullName();
    }

    /// <summary>
    /// Runtime data that can be set back to its table row.
    /// </summary>
    public interface IRecoverable<T>
    {
        /// <summary>
        /// Implementers take their values back from item, the row of type T.
        /// </summary>
        void Revert(T item);
    }
}
