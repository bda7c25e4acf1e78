/*
 * Describes one elective course record: name, remark, teacher exterior id, description, grade,
 * learnable skills, a condition graph and a repeat flag. Most values notify on change in the same
 * way as the other Item records. Columns follow FieldOrder rather than declaration order. For
 * example, Description (30) comes before LearnableSkillsId (60) even though it is declared after
 * it. LearnableSkillsId holds the column text, while LearnableSkills is kept out of the file and
 * is named by LinkTo on that column.
 */
using FileHelpers;
using Fenratro.Data.Converter;
using Fenratro.Flow;
using System.Collections.Generic;
using System.Diagnostics;

namespace Fenratro.Data
{
    /// <summary>
    /// 選修課
    /// </summary>
    public class Elective : Item
    {
        /// <summary>
        /// Unlike remark, the fields name, exteriorId, description and conditionDescription start
        /// as null rather than string.Empty. Because string.Equals treats null and null as equal,
        /// assigning null to an untouched field raises nothing.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string name;
        [DisplayName("名稱")]
        [FieldOrder(10)]
        public string Name
        {
            get => name;
            set
            {
                if (string.Equals(name, value))
                    return;
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string remark = string.Empty;
        [DisplayName("備註")]
        [FieldOrder(15)]
        public string Remark
        {
            get => remark;
            set
            {
                if (string.Equals(remark, value))
                    return;
                remark = value;
                OnPropertyChanged(nameof(Remark));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string exteriorId;

        [DisplayName("授課教師編號 (CharacterExterior 編號)")]
        [FieldOrder(20)]
        public string ExteriorId
        {
            get => exteriorId;
            set
            {
                if (string.Equals(exteriorId, value))
                    return;
                exteriorId = value;
                OnPropertyChanged(nameof(ExteriorId));
            }
        }
        /// <summary>
        /// This column is a public field rather than a property, so changing it raises no
        /// OnPropertyChanged.
        /// </summary>
        [FieldOrder(60)]
        [LinkTo("LearnableSkills")]
        [DisplayName("可習得招式編號")]
        public string LearnableSkillsId = string.Empty;

        /// <summary>
        /// FieldHidden keeps this list out of the record's columns. It starts empty and is not
        /// filled anywhere in this class.
        /// </summary>
        [FieldHidden]
        [Filter]
        public List<Skill> LearnableSkills = new List<Skill>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string description;
        [FieldOrder(30)]
        [DisplayName("描述")]
        public string Description
        {
            get => description;
            set
            {
                if (string.Equals(description, value))
                    return;
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Grade grade;
        [FieldOrder(50)]
        [DisplayName("階段")]
        [FieldConverter(typeof(EnumConverter<Grade>))]
        public Grade Grade
        {
            get => grade;
            set
            {
                if (grade == value)
                    return;
                grade = value;
                OnPropertyChanged(nameof(Grade));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string conditionDescription;
        [DisplayName("條件描述")]
        [FieldOrder(1000)]
        public string ConditionDescription
        {
            get => conditionDescription;
            set
            {
                if (string.Equals(conditionDescription, value))
                    return;
                conditionDescription = value;
                OnPropertyChanged(nameof(ConditionDescription));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        BaseFlowGraph condition;
        [FieldOrder(1005)]
        [DisplayName("條件")]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph Condition
        {
            get => condition;
            set
            {
                // Flow graphs are compared with ==, so reassigning the graph already stored is
                // ignored.
                if (condition == value)
                    return;
                condition = value;
                OnPropertyChanged(nameof(Condition));
            }
        }

        /// <summary>
        /// isRepeat starts false, so setting IsRepeat to false on a new record returns early
        /// without notifying.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool isRepeat;
        [FieldOrder(1010)]
        [DisplayName("是否重復開啟")]
        public bool IsRepeat
        {
            get => isRepeat;
            set
            {
                if (isRepeat == value)
                    return;
                isRepeat = value;
                OnPropertyChanged(nameof(IsRepeat));
            }
        }
    }
}
