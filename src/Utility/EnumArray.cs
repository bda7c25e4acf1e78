using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Fenratro.Utility
{
	/// <summary>
	/// A fixed-size array with one slot per member of TEnum, in the order of the members' values,
	/// read and written by member or by position. Slots start at default(TValue).
	/// </summary>
	public class EnumArray<TEnum, TValue> : IEnumerable<KeyValuePair<TEnum, TValue>>
		where TEnum : struct, IConvertible, IComparable, IFormattable
	{
		/// <summary>
		/// The value of the member at each position.
		/// </summary>
		protected static readonly long[] indexToEnumMapping =
			Enum.GetValues(typeof(TEnum)).Cast<object>().Select(x => Convert.ToInt64(x)).Distinct().OrderBy(x => x).ToArray();

		private static readonly Dictionary<long, int> enumToIndexMapping =
			indexToEnumMapping.Select((value, index) => (value, index)).ToDictionary(x => x.value, x => x.index);

		private readonly TValue[] values = new TValue[indexToEnumMapping.Length];

		public int Count => values.Length;

		public virtual TValue this[int index]
		{
			get => values[index];
			set => values[index] = value;
		}

		public virtual TValue this[TEnum key]
		{
			get => values[IndexOf(key)];
			set => values[IndexOf(key)] = value;
		}

		/// <summary>
		/// The position of a member; a value that is no member throws.
		/// </summary>
		public static int IndexOf(TEnum key)
		{
			if (!enumToIndexMapping.TryGetValue(key.ToInt64(null), out int index))
				throw new ArgumentOutOfRangeException(nameof(key), key, $"{typeof(TEnum).Name} has no such member");
			return index;
		}

		/// <summary>
		/// The member at a position.
		/// </summary>
		public static TEnum KeyAt(int index) => (TEnum)Enum.ToObject(typeof(TEnum), indexToEnumMapping[index]);

		/// <summary>
		/// Sets a slot; lets a collection initializer list the members.
		/// </summary>
		public void Add(TEnum key, TValue value) => this[key] = value;

		public IEnumerator<KeyValuePair<TEnum, TValue>> GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
				yield return new KeyValuePair<TEnum, TValue>(KeyAt(i), this[i]);
		}

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
