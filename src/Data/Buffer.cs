/*
 * Describes one buff as a FileHelpers record. Each property's FieldOrder fixes its place in the
 * record and DisplayName gives it a label. Each setter returns early on an unchanged value;
 * otherwise it stores the value and calls OnPropertyChanged with the property name, so listeners
 * hear only real changes. BufferEffect is read and written through BufferBehaviourConverter
 * instead of as a plain field value.
 */
using FileHelpers;
using Fenratro.Flow.Battle;
using Fenratro.Data.Converter;

namespace Fenratro.Data
{
    public class Buffer : Item
    {
        private string _name;

        /// <summary>
        /// FileHelpers orders fields by ascending FieldOrder, so Name (5) comes first and
        /// BufferEffect (60) last. The gaps between numbers let a new field sit between two
        /// existing ones without renumbering them.
        /// </summary>
        [FieldOrder(5)]
        [DisplayName("名稱")]
        public string Name
        {
            get => _name;
            set
            {
                // The comparison is ordinal, so "ab" to "AB" counts as a change, while null to
                // null returns early with no notification.
                if (string.Equals(_name, value, System.StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        private string _desc;

        [DisplayName("描述")]
        [FieldOrder(10)]
        public string Desc
        {
            get => _desc;
            set
            {
                if (string.Equals(_desc, value, System.StringComparison.Ordinal))
                    return;
                _desc = value;
                OnPropertyChanged(nameof(Desc));
            }
        }

        /// <summary>
        /// Remark starts as an empty string, while Name, Desc and IconName start as null.
        /// </summary>
        private string _remark = string.Empty;
        [FieldOrder(20)]
        [DisplayName("備註")]
        public string Remark
        {
            get => _remark;
            set
            {
                if (string.Equals(_remark, value, System.StringComparison.Ordinal))
                    return;
                _remark = value;
                OnPropertyChanged(nameof(Remark));
            }
        }

        private string _iconName;
        [DisplayName("圖片")]
        [FieldOrder(30)]
        public string IconName
        {
            get => _iconName;
            set
            {
                if (string.Equals(_iconName, value, System.StringComparison.Ordinal))
                    return;
                _iconName = value;
                OnPropertyChanged(nameof(IconName));
            }
        }

        /// <summary>
        /// A new buff has orientation None until a value is assigned.
        /// </summary>
        private BufferOriented _buffAffected = BufferOriented.None;
        [FieldOrder(40)]
        [DisplayName("效果面向")]
        public BufferOriented Oriented
        {
            get => _buffAffected;
            set
            {
                if (_buffAffected == value)
                    return;
                _buffAffected = value;
                OnPropertyChanged(nameof(Oriented));
            }
        }

        private int _times;
        [FieldOrder(50)]
        [DisplayName("持續作用次數")]
        public int Times
        {
            get => _times;
            set
            {
                // Any int is stored as given, including zero or a negative count.
                if (_times == value)
                    return;
                _times = value;
                OnPropertyChanged(nameof(Times));
            }
        }

        private int _overlap;

        /// <summary>
        /// 0表示無法重複疊加 其他數字表示疊加層數
        /// </summary>
        [FieldOrder(55)]
        [DisplayName("是否可疊加(數字=疊加層數)")]
        public int Overlay
        {
            get => _overlap;
            set
            {
                if (_overlap == value)
                    return;
                _overlap = value;
                OnPropertyChanged(nameof(Overlay));
            }
        }

        private BufferBehaviourGraph _buffeffect;
        [FieldOrder(60)]
        [DisplayName("增益效果")]
        [FieldConverter(typeof(BufferBehaviourConverter))]
        public BufferBehaviourGraph BufferEffect
        {
            get => _buffeffect;
            set
            {
                // The check uses ==, so for a reference type without an overloaded operator, a
                // different graph instance with equal content still counts as a change and
                // notifies.
                if (_buffeffect == value)
                    return;
                _buffeffect = value;
                OnPropertyChanged(nameof(BufferEffect));
            }
        }
    }
}
