using System;
using Newtonsoft.Json;
using Fenratro.Utility;
using FileHelpers;
using System.ComponentModel;
using Fenratro.Flow;
using MessagePack;

namespace Fenratro.Data
{
	/// <summary>
	/// 遊戲數值 = 基礎數值 + 額外數值
	/// </summary>
	[Serializable]
	public class GameValue : IValue, INotifyPropertyChanged
	{
		/// <summary>
		/// Raised only for real changes. Value is announced alongside Base and Extra because it
		/// derives from both.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// 基礎數值
		/// </summary>
		[DisplayName("目前值")]
		public int Base
		{
			get { return _base; }
			set
			{
				// Listeners bound to Value must refresh too, since Value is Base + Extra.
				if (_base != value)
				{
					_base = value;
					// 數值的改變須通知給 Unity UI 知道
					OnPropertyChanged("Value");
					OnPropertyChanged("Base");
				}
			}
		}
		/// <summary>
		/// 額外數值
		/// </summary>
		[Filter]
		[JsonIgnore]
		[IgnoreMember]
		public int Extra
		{
			// Extra is excluded from JSON and MessagePack, so it is never written with the value.
			get { return _extra; }
			set
			{
				if (_extra != value)
				{
					_extra = value;
					// 數值的改變須通知給 Unity UI 知道
					OnPropertyChanged("Value");
					OnPropertyChanged("Extra");
				}
			}
		}

		/// <summary>
		/// 實際數值 = Base + Extra
		/// </summary>
		[Filter]
		[JsonIgnore]
		public int Value { get { return Base + Extra; } }

		/// <summary>
		/// 預設初始值為 0
		/// </summary>
		public GameValue()
		{
			// This goes through the setter, but no handler can be subscribed yet, so nothing is
			// notified.
			Base = 0;
			_extra = 0;
		}

		/// <summary>
		/// 資料初始化賦值
		/// </summary>
		/// <param name="value"></param>
		public GameValue(int value)
		{
			Base = value;
			_extra = 0;
		}

		/// <summary>
		/// 目前值增減
		/// </summary>
		/// <param name="val"></param>
		public void Add(int val)
		{
			Base += val;
		}

		/// <summary>
		/// 通知 Unity UI 這個變數有更新
		/// </summary>
		/// <param name="propertyName"></param>
		public virtual void OnPropertyChanged(string propertyName)
		{

			// With no subscribers, this call does nothing.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		private int _base;
		private int _extra;
	}
}
