using System;

namespace Fenratro.Utility
{
	/// <summary>
	/// A dictionary that raises ValueChanged with the key and the new value on every add and
	/// set, and with the key and default(TValue) on a remove.
	/// </summary>
	public class EventBasedDictionary<TKey, TValue> : InheritableDictionary<TKey, TValue>
	{
		public event Action<TKey, TValue> ValueChanged;

		public override TValue this[TKey key]
		{
			get => base[key];
			set
			{
				base[key] = value;
				ValueChanged?.Invoke(key, value);
			}
		}

		public override void Add(TKey key, TValue value)
		{
			base.Add(key, value);
			ValueChanged?.Invoke(key, value);
		}

		public override bool Remove(TKey key)
		{
			if (!base.Remove(key))
				return false;
			ValueChanged?.Invoke(key, default);
			return true;
		}
	}
}
