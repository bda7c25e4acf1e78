/*
 * Holds one string id for each EquipType slot and reports slot changes through ValueChanged. Both
 * indexers fire the event for the old id before they overwrite a slot, and again for the new id
 * afterward, skipping ids that are null or empty. GetEquip turns a slot's id into a Props record
 * through Game.Data, and EnumArrayFormatter handles MessagePack serialization.
 */
using System;
using Fenratro.Data.Converter;
using Fenratro.Utility;
using MessagePack;
using EnumsNET.Unsafe;

namespace Fenratro.Data
{
    [MessagePackFormatter(typeof(EnumArrayFormatter<EquipType, string, CharacterEquipData>))]
    public class CharacterEquipData : EventBasedEnumArray<EquipType, string>
    {
        /// <summary>
        /// Raised with the slot and the id leaving it, then with the slot and the id entering it.
        /// </summary>
        public event Action<EquipType, string> ValueChanged;

        public override string this[int index]
        {
            get => base[index];
            set
            {
                // The int position is mapped back to its EquipType so that the event can name the
                // slot.
                EquipType key = UnsafeEnums.ToObject<EquipType>(indexToEnumMapping[index]);
                // Example: replacing "A" with "B" raises (slot, "A") and then (slot, "B").
                // Clearing "A" raises only (slot, "A"), and filling an empty slot with "B" raises
                // only (slot, "B").
                if (!string.IsNullOrEmpty(base[index]))
                {
                    ValueChanged?.Invoke(key, base[index]);
                }
                base[index] = value;
                if (!string.IsNullOrEmpty(base[index]))
                {
                    ValueChanged?.Invoke(key, base[index]);
                }
            }
        }

        public override string this[EquipType key]
        {
            get => base[key];
            set
            {
                if (!string.IsNullOrEmpty(base[key]))
                {
                    ValueChanged?.Invoke(key, base[key]);
                }
                base[key] = value;
                if (!string.IsNullOrEmpty(base[key]))
                {
                    ValueChanged?.Invoke(key, base[key]);
                }
            }
        }

        /// <summary>
        /// 初始化 Empty Table
        /// </summary>
        public CharacterEquipData()
        {
            // Every slot starts as an empty string. No handler can be attached during
            // construction, and empty values raise nothing in any case.
            for (int i = 0; i < Count; i++)
            {
                this[i] = "";
            }
        }

        /// <summary>
        /// 初始化 Copy Table
        /// </summary>
        /// <param name="table">Copy From</param>
        public CharacterEquipData(EnumArray<EquipType, string> table)
        {
            // A null source gives the same empty table as the parameterless constructor. Otherwise
            // the slots are copied position by position through the overriding indexer.
            if (table == null)
            {
                for (int i = 0; i < Count; i++)
                {
                    this[i] = "";
                }
            }
            else
            {
                for (int i = 0; i < Count; i++)
                {
                    this[i] = table[i];
                }
            }
        }

        public Props GetEquip(EquipType type)
        {
            // An empty or null slot returns null without a data lookup.
            if (string.IsNullOrEmpty(this[type]))
                return null;
            var item = Game.Data.Get<Props>(this[type]);
            return item;
        }
    }
}
