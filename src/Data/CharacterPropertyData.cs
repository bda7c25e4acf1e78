/*
 * Holds one PropertyValue per CharacterProperty, filled either with zeros or from a plain int
 * table whose numbers become each entry's Base.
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
	[MessagePackFormatter(typeof(EnumArrayFormatter<CharacterProperty, PropertyValue, CharacterPropertyData>))]
	public class CharacterPropertyData : NotifyPropertyChangedEnumArray<CharacterProperty, PropertyValue>
	{
		public CharacterPropertyData() : base()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i] = new PropertyValue();
			}
		}

		public CharacterPropertyData(EnumArray<CharacterProperty, int> table)
		{
			// A null table leaves every slot holding a zero PropertyValue rather than null, the
			// same as the default constructor.
			if (table == null)
			{
				for (int i = 0; i < Count; i++)
				{
					this[i] = new PropertyValue();
				}
			}
			else
			{
				for (int i = 0; i < Count; i++)
				{
					this[i] = new PropertyValue(table[i]);
				}
			}
		}
	}
}
