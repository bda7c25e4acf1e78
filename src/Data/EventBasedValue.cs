/*
 * Holds one value and passes each newly set value to ValueChanged, firing even when it equals the
 * old one.
 */
using System;
using Newtonsoft.Json;
using Fenratro.Utility;
using FileHelpers;
using Fenratro.Flow;

namespace Fenratro.Data
{
	/// <summary>
	/// 有更新事件的 value
	/// </summary>
	public class EventBasedValue<T>
    {
		public Action<T> ValueChanged;

		public T Value
		{
			get { return _value; }
			set
			{
				_value = value;
				if (ValueChanged != null)
					ValueChanged(value);
			}
		}

		private T _value;
	}
}
