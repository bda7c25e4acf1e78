using System.ComponentModel;
using MessagePack;
using Newtonsoft.Json;

namespace Fenratro.Data
{
    /// <summary>
    /// Something that gains experience and levels: Level runs from 1 to MaxLevel, and MaxExp is
    /// the experience the current level needs (GetMaxExpByLevel). Setters notify only on a change.
    /// </summary>
    public class Upgradeable : INotifyPropertyChanged
    {
        protected int _level = 1;

        protected int _exp;

        protected int _maxLevel = 1;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Level
        {
            get => _level;
            set
            {
                if (_level == value) return;
                _level = value;
                OnPropertyChanged(nameof(Level));
                OnPropertyChanged(nameof(MaxExp));
            }
        }

        public int Exp
        {
            get => _exp;
            set
            {
                if (_exp == value) return;
                _exp = value;
                OnPropertyChanged(nameof(Exp));
            }
        }

        public int MaxLevel
        {
            get => _maxLevel;
            set
            {
                if (_maxLevel == value) return;
                _maxLevel = value;
                OnPropertyChanged(nameof(MaxLevel));
            }
        }

        [IgnoreMember]
        [JsonIgnore]
        public int MaxExp => GetMaxExpByLevel(_level);

        /// <summary>
        /// The experience needed to leave the given level (100 unless a subclass says otherwise).
        /// </summary>
        public virtual int GetMaxExpByLevel(int level) => 100;

        /// <summary>
        /// Adds experience; subclasses level up and down as they need.
        /// </summary>
        public virtual void AddExp(int count)
        {
            Exp += count;
        }

        public virtual void OnLevelUp(int level)
        {
        }

        public virtual void OnLevelDown(int level)
        {
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
