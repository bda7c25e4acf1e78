using System.Collections;
using System.Collections.Generic;

namespace Fenratro.Utility
{
	/// <summary>
	/// A dictionary whose indexer subclasses may override (to create entries on first read, say).
	/// Add, Remove and the rest act on the stored entries directly.
	/// </summary>
	public class InheritableDictionary<TKey, TValue> : IDictionary<TKey, TValue>
	{
		private readonly Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

		public virtual TValue this[TKey key]
		{
			get => dictionary[key];
			set => dictionary[key] = value;
		}

		/// <summary>
		/// The stored entries themselves (not a copy).
		/// </summary>
		public Dictionary<TKey, TValue> GetDictionary() => dictionary;

		public ICollection<TKey> Keys => dictionary.Keys;

		public ICollection<TValue> Values => dictionary.Values;

		public int Count => dictionary.Count;

		public bool IsReadOnly => false;

		public virtual void Add(TKey key, TValue value) => dictionary.Add(key, value);

		public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

		public virtual void Clear() => dictionary.Clear();

		public bool Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Contains(item);

		public bool ContainsKey(TKey key) => dictionary.ContainsKey(key);

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).CopyTo(array, arrayIndex);

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => dictionary.GetEnumerator();

		public virtual bool Remove(TKey key) => dictionary.Remove(key);

		public bool Remove(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Remove(item) ;

		public bool TryGetValue(TKey key, out TValue value) => dictionary.TryGetValue(key, out value);

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
