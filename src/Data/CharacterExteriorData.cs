/*
 * Holds one character's editable appearance data and raises PropertyChanged only when a property
 * really changes. The data is filled from a CharacterExterior by Revert, which the item
 * constructor calls. Revert assigns every property through its setter. When it runs on an instance
 * that already has subscribers, each field that differs raises its own notification. The two
 * weapon flags are not copied; Revert sets both to false.
 */
using Fenratro.Data.Converter;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace Fenratro.Data
{
    public class CharacterExteriorData : ICharacterExteriorData, INotifyPropertyChanged, IRecoverable<CharacterExterior>
    {
        /// <summary>
        /// Leaves every field at its initializer or default. InfoId is therefore "" and AgeGroup is
        /// Youth, while Id and the other strings are null.
        /// </summary>
        public CharacterExteriorData()
        {

        }

        public CharacterExteriorData(CharacterExterior item)
        {
            // Because the constructor has not returned yet, no handler can be attached, so the
            // notifications that Revert raises here reach no one.
            Revert(item);
        }

        private string _id;
        public string Id
        {
            get => _id;
            set
            {
                // Ordinal comparison: case differences count as changes, and assigning null over
                // null returns early.
                if (string.Equals(_id, value, System.StringComparison.Ordinal))
                    return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        private string _remark;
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

        private string _surname;
        public string SurName
        {
            get => _surname;
            set
            {
                if (string.Equals(_surname, value, System.StringComparison.Ordinal))
                    return;
                _surname = value;
                OnPropertyChanged(nameof(SurName));
            }
        }

        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                if (string.Equals(_name, value, System.StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        private string _nickname;
        public string Nickname
        {
            get => _nickname;
            set
            {
                if (string.Equals(_nickname, value, System.StringComparison.Ordinal))
                    return;
                _nickname = value;
                OnPropertyChanged(nameof(Nickname));
            }
        }

        private string _protrait;
        public string Protrait
        {
            get => _protrait;
            set
            {
                if (string.Equals(_protrait, value, System.StringComparison.Ordinal))
                    return;
                _protrait = value;
                OnPropertyChanged(nameof(Protrait));
            }
        }

        /// <summary>
        /// Joins the two parts with no separator, e.g. SurName "A" and Name "B" give "AB". String
        /// concatenation treats a null part as empty, so two nulls give "".
        /// </summary>
        public string FullName()
        {
            return SurName + Name;
        }

        private string _description;
        public string Description
        {
            get => _description;
            set
            {
                if (string.Equals(_description, value, System.StringComparison.Ordinal))
                    return;
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        private Gender _gender;
        public Gender Gender
        {
            get => _gender;
            set
            {
                if (_gender == value)
                    return;
                _gender = value;
                OnPropertyChanged(nameof(Gender));
            }
        }

        private Size _size;
        public Size Size
        {
            get => _size;
            set
            {
                if (_size == value)
                    return;
                _size = value;
                OnPropertyChanged(nameof(Size));
            }
        }

        private string _model;
        public string Model
        {
            get => _model;
            set
            {
                if (string.Equals(_model, value, System.StringComparison.Ordinal))
                    return;
                _model = value;
                OnPropertyChanged(nameof(Model));
            }
        }

        private string _animMapId;
        public string AnimMapId
        {
            get => _animMapId;
            set
            {
                if (string.Equals(_animMapId, value, System.StringComparison.Ordinal))
                    return;
                _animMapId = value;
                OnPropertyChanged(nameof(AnimMapId));
            }
        }

        private float _height;
        public float Height
        {
            get => _height;
            set
            {
                // Exact float equality: a value that differs only in the last bits still counts as
                // a change and notifies.
                if (_height == value)
                    return;
                _height = value;
                OnPropertyChanged(nameof(Height));
            }
        }

        private List<PropsCategory> _preferenceType;
        public List<PropsCategory> PreferenceType
        {
            get => _preferenceType;
            set
            {
                // Only the list reference is compared. Adding or removing items in the current
                // list raises no notification, and assigning the same instance returns early.
                if (_preferenceType == value)
                    return;
                _preferenceType = value;
                OnPropertyChanged(nameof(PreferenceType));
            }
        }

        private bool _isShowProtrait;
        public bool IsShowProtrait
        {
            get => _isShowProtrait;
            set
            {
                if (_isShowProtrait == value)
                    return;
                _isShowProtrait = value;
                OnPropertyChanged(nameof(IsShowProtrait));
            }
        }

        private bool _isWeaponActive;
        public bool IsWeaponActive
        {
            get => _isWeaponActive;
            set
            {
                if (_isWeaponActive == value)
                    return;
                _isWeaponActive = value;
                OnPropertyChanged(nameof(IsWeaponActive));
            }
        }

        private bool _isWeaponHandheld;
        public bool IsWeaponHandheld
        {
            get => _isWeaponHandheld;
            set
            {
                if (_isWeaponHandheld == value)
                    return;
                _isWeaponHandheld = value;
                OnPropertyChanged(nameof(IsWeaponHandheld));
            }
        }

        /// <summary>
        /// 對應到<see cref="CharacterInfo"/>以方便檢索
        /// <para>NPC為CharacterInfo的ID</para>複製體只會對應到本體的ID
        /// </summary>
        private string _infoId = string.Empty;
        public string InfoId
        {
            get => _infoId;
            set
            {
                if (string.Equals(_infoId, value, System.StringComparison.Ordinal))
                    return;
                _infoId = value;
                OnPropertyChanged(nameof(InfoId));
            }
        }

        /// <summary>
        /// A new instance starts in the Youth group until Revert or a setter changes it.
        /// </summary>
        private AgeGroup _ageGroup = AgeGroup.Youth;
        public AgeGroup AgeGroup
        {
            get => _ageGroup;
            set
            {
                if (_ageGroup == value)
                    return;
                _ageGroup = value;
                OnPropertyChanged(nameof(AgeGroup));
            }
        }

        #region Methods

        /// <summary>
        /// Overwrites every property from item. A null item throws at the first line, before
        /// anything is changed. PreferenceType ends up referring to the same list object as item,
        /// so later edits to that list are shared by both.
        /// </summary>
        public void Revert(CharacterExterior item)
        {
            Id = item.Id;
            Remark = item.Remark;
            SurName = item.SurName;
            Name = item.Name;
            Nickname = item.Nickname;
            // A portrait value of "0" falls back to the exterior's Id, e.g. Id "x" with Protrait
            // "0" gives "x". Any other value, including null, is copied as is.
            Protrait = item.Protrait != "0" ? item.Protrait : item.Id;
            Description = item.Description;
            Gender = item.Gender;
            Size = item.Size;
            Model = item.Model;
            AnimMapId = item.AnimMapId;
            Height = item.Height;
            PreferenceType = item.PreferenceType;
            IsShowProtrait = item.IsShowProtrait;
            // The weapon flags are reset instead of copied, so a reverted exterior starts with the
            // weapon neither active nor handheld.
            IsWeaponActive = false;
            IsWeaponHandheld = false;
            InfoId = item.InfoId;
            AgeGroup = item.AgeGroup;
        }

        /// <summary>
        /// The handler is invoked only if one is attached; with no subscribers the call does
        /// nothing. The method is virtual, so derived types can change how notifications are
        /// raised.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
