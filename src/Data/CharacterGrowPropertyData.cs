/*
 * Holds a min/max ScopeValue for every CharacterUpgradableProperty slot, and no slot is null once
 * construction finishes.
 */
using UnityEngine;
using MessagePack;
using Newtonsoft.Json;
using FileHelpers;
using Fenratro.Data.Converter;
using Fenratro.Flow;
using Fenratro.Utility;

namespace Fenratro.Data
{
	[MessagePackFormatter(typeof(EnumArrayFormatter<CharacterUpgradableProperty, ScopeValue, CharacterGrowPropertyData>))]
	public class CharacterGrowPropertyData : NotifyPropertyChangedEnumArray<CharacterUpgradableProperty, ScopeValue>
	{
        public CharacterGrowPropertyData() : base()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i] = new ScopeValue();
			}
		}

		public CharacterGrowPropertyData(EnumArray<CharacterUpgradableProperty, ScopeValue> table)
		{
			if (table == null)
			{
				for (int i = 0; i < Count; i++)
				{
					this[i] = new ScopeValue();
				}
			}
			else
			{
				for (int i = 0; i < Count; i++)
				{
					// Entries are cloned, so this table shares no ScopeValue with the source. A
					// null source entry becomes a zero range.
					this[i] = table[i] == null ? new ScopeValue() : table[i].Clone();
				}
			}
		}
    }
}
