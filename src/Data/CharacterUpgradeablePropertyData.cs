using Fenratro.Data.Converter;
using Fenratro.Utility;
using MessagePack;

namespace Fenratro.Data
{
    /// <summary>
    /// A character's four trained attributes; a change inside one raises ValueChanged.
    /// </summary>
    [MessagePackFormatter(typeof(EnumArrayFormatter<CharacterUpgradableProperty, UpgradeableProperty, CharacterUpgradeablePropertyData>))]
    public class CharacterUpgradeablePropertyData : NotifyPropertyChangedEnumArray<CharacterUpgradableProperty, UpgradeableProperty>
    {
        public CharacterUpgradeablePropertyData()
        {
            for (int i = 0; i < Count; i++)
                this[i] = new UpgradeableProperty();
        }

        /// <summary>
        /// The attributes at the table's levels (0 where it gives none).
        /// </summary>
        public CharacterUpgradeablePropertyData(EnumArray<CharacterUpgradableProperty, int> table) : this()
        {
            if (table == null) return;
            for (int i = 0; i < Count; i++)
                this[i].Level = table[i];
        }
    }
}
