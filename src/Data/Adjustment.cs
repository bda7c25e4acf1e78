/*
 * Holds one adjustment record as change-notifying properties read from a delimited text table.
 * FileHelpers fills the columns in FieldOrder order (10 through 90), and StringListConverter turns
 * the two member columns into string lists. Every setter returns early when the new value equals
 * the stored one, then calls the inherited OnPropertyChanged, so listeners only hear about real
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FileHelpers;
using Fenratro.Data.Converter;

namespace Fenratro.Data
{
    public class Adjustment : Item
    {
        private string _name;

        [FieldOrder(10)]
        [DisplayName("名稱")]
        public string Name
        {
            get => _name;
            set
            {
                // Ordinal comparison treats a case-only change such as "a" to "A" as a change.
                // Null and "" are distinct, so null to "" also notifies.
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        private string _remark;

        [FieldOrder(20)]
        [DisplayName("備註")]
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

        private string _description;
        [FieldOrder(30)]
        [DisplayName("描述")]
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

        private Element _recommendationElement;

        [FieldOrder(40)]
        [DisplayName("建議功體")]
        public Element RecommendationElement
        {
            get => _recommendationElement;
            set
            {
                // Element values are compared with ==, so assigning the value already held raises
                // nothing.
                if (_recommendationElement == value)
                    return;
                _recommendationElement = value;
                OnPropertyChanged(nameof(RecommendationElement));
            }
        }

        private Element _opposeElement;

        [FieldOrder(50)]
        [DisplayName("不建議功體")]
        public Element OpposeElement
        {
            get => _opposeElement;
            set
            {
                if (_opposeElement == value)
                    return;
                _opposeElement = value;
                OnPropertyChanged(nameof(OpposeElement));
            }
        }

        /// <summary>
        /// New instances start at 1. The setter stores any int, including zero or negatives. It
        /// does not compare against MaxPartyCount, so a minimum of 5 and a maximum of 4 can both be
        /// held.
        /// </summary>
        private int _minPartyCount = 1;

        [FieldOrder(55)]
        [DisplayName("最少出戰人數")]
        public int MinPartyCount
        {
            get => _minPartyCount;
            set
            {
                if (_minPartyCount == value)
                    return;
                _minPartyCount = value;
                OnPropertyChanged(nameof(MinPartyCount));
            }
        }

        /// <summary>
        /// New instances start at 4, and this count is stored independently of MinPartyCount.
        /// </summary>
        private int _maxPartyCount = 4;

        [FieldOrder(60)]
        [DisplayName("最多出戰人數")]
        public int MaxPartyCount
        {
            get => _maxPartyCount;
            set
            {
                if (_maxPartyCount == value)
                    return;
                _maxPartyCount = value;
                OnPropertyChanged(nameof(MaxPartyCount));
            }
        }

        /// <summary>
        /// Initialized to an empty list, so reads see a list rather than null until something else
        /// is assigned.
        /// </summary>
        private List<string> _mustMember = new List<string>();

        [FieldOrder(70)]
        [DisplayName("必定出戰隊友")]
        [FieldConverter(typeof(StringListConverter))]
        public List<string> MustMember
        {
            get => _mustMember;
            set
            {
                // The comparison is by reference. Adding or removing names on the current list
                // raises no notification; only assigning a different list instance does, even one
                // with identical contents.
                if (_mustMember == value)
                    return;
                _mustMember = value;
                OnPropertyChanged(nameof(MustMember));
            }
        }

        private List<string> _prohibitMember = new List<string>();

        [FieldOrder(80)]
        [DisplayName("無法出戰隊友")]
        [FieldConverter(typeof(StringListConverter))]
        public List<string> ProhibitMember
        {
            get => _prohibitMember;
            set
            {
                // Same reference rule as MustMember, so in-place edits to the list stay silent.
                if (_prohibitMember == value)
                    return;
                _prohibitMember = value;
                OnPropertyChanged(nameof(ProhibitMember));
            }
        }

        private string _cinematicId;

        [FieldOrder(90)]
        [DisplayName("接續演出編號")]
        public string CinematicId
        {
            get => _cinematicId;
            set
            {
                // Ordinal comparison as with Name, so null, empty and case-only differences each
                // count as distinct values.
                if (string.Equals(_cinematicId, value, StringComparison.Ordinal))
                    return;
                _cinematicId = value;
                OnPropertyChanged(nameof(CinematicId));
            }
        }
    }
}
