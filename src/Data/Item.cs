using System;
using System.ComponentModel;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>
    /// Base of every table row: a tab-separated record whose first column is its Id, keyed by it in
    /// the data provider. Setters of the rows raise PropertyChanged only on a real change.
    /// </summary>
    [Serializable]
    [DelimitedRecord("\t")]
    public class Item : INotifyPropertyChanged
    {
        private string m_Id;

        [FieldOrder(0)]
        [DisplayName("編號")]
        public string Id
        {
            get => m_Id;
            set
            {
                if (string.Equals(m_Id, value, StringComparison.Ordinal))
                    return;
                m_Id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A shallow copy of the row, or null when the row is not a T. The copy starts with no
        /// PropertyChanged subscribers.
        /// </summary>
        public virtual T Clone<T>() where T : Item
        {
            var clone = MemberwiseClone() as Item;
            if (clone != null)
                clone.PropertyChanged = null;
            return clone as T;
        }

        public override string ToString() => $"{GetType().Name}({Id})";
    }
}
