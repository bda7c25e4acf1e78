using System;
using Fenratro.Data;
using Fenratro.Data.Converter;
using Fenratro.Utility;
using MessagePack;

namespace Fenratro.Manager
{
    /// <summary>
    /// The player's props by id. Reading an id that is not held gives null.
    /// </summary>
    [MessagePackFormatter(typeof(InheritableDictionaryFormatter<string, InventoryData, Inventory>))]
    public class Inventory : InheritableDictionary<string, InventoryData>
    {
        public const int MaxCount = 99;

        public override InventoryData this[string id]
        {
            get => id != null && TryGetValue(id, out InventoryData data) ? data : null;
            set
            {
                if (ContainsKey(id))
                    Remove(id);
                if (value != null)
                    Add(id, value);
            }
        }

        /// <summary>
        /// Adds count of a prop, at most MaxCount held; isNew marks it new for the forms.
        /// </summary>
        public void Add(string id, int count, bool isNew)
        {
            if (string.IsNullOrEmpty(id) || count <= 0)
                return;
            InventoryData data = this[id];
            if (data == null)
            {
                data = new InventoryData();
                Add(id, data);
            }
            data.Count = Math.Min(MaxCount, data.Count + count);
            data.IsNew |= isNew;
        }

        /// <summary>
        /// Takes count of a prop away; false, and nothing taken, when fewer are held. A prop
        /// used up leaves the inventory.
        /// </summary>
        public bool Remove(string id, int count)
        {
            InventoryData data = this[id];
            if (data == null || data.Count < count)
                return false;
            data.Count -= count;
            if (data.Count <= 0)
                Remove(id);
            return true;
        }

        public int PropsCount(string id) => this[id]?.Count ?? 0;

        /// <summary>
        /// Uses a prop on a character: equipment is put on (the piece taken off goes back to the
        /// inventory), anything else gives its effects when its condition passes and is spent.
        /// A held prop is taken from the inventory; one not held (an NPC's equipment set by an
        /// event) is only applied.
        /// </summary>
        public bool UseProps(string id, CharacterInfoData user)
        {
            Props props = Game.Data.Get<Props>(id);
            if (props == null || user == null)
                return false;

            bool held = PropsCount(id) > 0;
            EquipType? slot = GetEquipType(props.PropsType);
            if (slot.HasValue)
            {
                string old = user.Equip[slot.Value];
                user.Equip[slot.Value] = id;
                if (held)
                {
                    Remove(id, 1);
                    if (!string.IsNullOrEmpty(old))
                        Add(old, 1, false);
                }
                return true;
            }

            if (props.Condition != null)
            {
                props.Condition.SetVariable("CharacterId", user.Id);
                if (!props.Condition.GetValue())
                    return false;
            }
            if (props.PropsEffect != null)
            {
                foreach (PropsEffect effect in props.PropsEffect)
                    effect.AttachPropsEffect(user);
            }
            if (held)
                Remove(id, 1);
            return true;
        }

        /// <summary>
        /// The slot a prop type is worn in, or null for props that are not worn.
        /// </summary>
        public static EquipType? GetEquipType(PropsType type)
        {
            switch (type)
            {
                case PropsType.Weapon: return EquipType.Weapon;
                case PropsType.Armor: return EquipType.Cloth;
                case PropsType.Accessories: return EquipType.Jewelry;
                default: return null;
            }
        }
    }
}
