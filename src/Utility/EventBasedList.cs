using System;
using System.Collections.ObjectModel;

namespace Fenratro.Utility
{
	/// <summary>
	/// A list that raises ListChanged after every add, insert, set, remove and clear.
	/// </summary>
	public class EventBasedList<T> : Collection<T>
	{
		public event Action ListChanged;

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			ListChanged?.Invoke();
		}

		protected override void SetItem(int index, T item)
		{
			base.SetItem(index, item);
			ListChanged?.Invoke();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			ListChanged?.Invoke();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			ListChanged?.Invoke();
		}
	}
}
