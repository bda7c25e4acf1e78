/*
 * Adds change notification to EnumArray, which is addressed either by an int slot or by an enum
 * key. EventBasedEnumArray raises ValueChanged with the enum key after each assignment through
 * either indexer. It translates int slots to keys through indexToEnumMapping.
 * NotifyPropertyChangedEnumArray also listens to each stored item's PropertyChanged, so an edit
 * inside an item raises ValueChanged for the key that holds it.
 */
using EnumsNET.Unsafe;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Fenratro.Utility
{
	public class EventBasedEnumArray<TEnum, TValue> : EnumArray<TEnum, TValue>
		where TEnum : struct, IConvertible, IComparable, IFormattable
	{
		public event Action<TEnum, TValue> ValueChanged;

		public override TValue this[int index]
		{
			get => base[index];
			set
			{
				var key = UnsafeEnums.ToObject<TEnum>(indexToEnumMapping[index]);
				base[index] = value;
				// Raised after the base write, so handlers that read the array already see the new
				// value.
				OnValueChanged(key, value);
			}
		}

		public override TValue this[TEnum key]
		{
			get => base[key];
			set
			{
				base[key] = value;
				OnValueChanged(key, value);
			}
		}

		public virtual void OnValueChanged(TEnum key, TValue value)
		{
			ValueChanged?.Invoke(key, value);
		}
	}

	public class NotifyPropertyChangedEnumArray<TEnum, TValue> : EventBasedEnumArray<TEnum, TValue>
		where TEnum : struct, IConvertible, IComparable, IFormattable
		where TValue : INotifyPropertyChanged
	{
		private readonly Dictionary<TEnum, PropertyChangedEventHandler> itemHandlers = new Dictionary<TEnum, PropertyChangedEventHandler>();

		public override TValue this[int index]
		{
			get => base[index];
			set
			{
				var key = UnsafeEnums.ToObject<TEnum>(indexToEnumMapping[index]);
				// Detaching the old item's stored handler first keeps a replaced item from raising
				// events for this key; when no handler is stored, -= null does nothing.
				if(base[index] != null)
					base[index].PropertyChanged -= itemHandlers.TryGetValue(key, out var oldHandler) ? oldHandler : null;
				// This goes through EventBasedEnumArray's setter, so the assignment itself also
				// raises ValueChanged once.
				base[index] = value;
				// The lambda captures key, so a later PropertyChanged reports this slot's key with
				// the sender cast back to TValue.
				if(base[index] != null)
					base[index].PropertyChanged += itemHandlers[key] = (object sender, PropertyChangedEventArgs args) => OnValueChanged(key, (TValue)sender);
			}
		}

		public override TValue this[TEnum key]
		{
			get => base[key];
			set
			{
				if(base[key] != null)
					base[key].PropertyChanged -= itemHandlers.TryGetValue(key, out var oldHandler) ? oldHandler : null;
				base[key] = value;
				if(base[key] != null)
					base[key].PropertyChanged += itemHandlers[key] = (object sender, PropertyChangedEventArgs args) => OnValueChanged(key, (TValue)sender);
			}
		}
	}
}
