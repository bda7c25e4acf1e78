using Newtonsoft.Json;
using Fenratro.Utility;
using FileHelpers;
using System.ComponentModel;
using Fenratro.Flow;
using MessagePack;

namespace Fenratro.Data
{
	/// <summary>
	/// A Min/Max pair. Nothing here enforces Min &lt;= Max.
	/// </summary>
	public class ScopeValue : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// 最小值
		/// </summary>
		[DisplayName("最小值")]
		public int Min
		{
			get
			{
				return _min;
			}
			set
			{
				// Only a real change notifies.
				if (_min != value)
				{
					_min = value;
					// 數值的改變須通知給 Unity UI 知道
					OnPropertyChanged("Min");
				}
			}
		}

		/// <summary>
		/// 最大值
		/// </summary>
		[DisplayName("最大值")]
		public int Max
		{
			get
			{
				return _max;
			}
			set
			{
				if (_max != value)
				{
					_max = value;
					// 數值的改變須通知給 Unity UI 知道
					OnPropertyChanged("Max");
				}
			}
		}

		/// <summary>
		/// 預設初始值為 0
		/// </summary>
		public ScopeValue()
		{
			_min = 0;
			_max = 0;
		}

		/// <summary>
		/// 資料初始化賦值
		/// </summary>
		/// <param name="min"></param>
		/// <param name="max"></param>
		public ScopeValue(int min, int max)
		{
			// Fields are set directly, so construction raises no PropertyChanged.
			_min = min;
			_max = max;
		}

		public ScopeValue Clone()
		{
			// Only the two bounds are copied; handlers subscribed to this instance are not carried
			// over.
			ScopeValue newProp = new ScopeValue(this.Min, this.Max);
			return newProp;
		}

		/// <summary>
		/// 通知 Unity UI 這個變數有更新
		/// </summary>
		/// <param name="propertyName"></param>
		public virtual void OnPropertyChanged(string propertyName)
		{

			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		private int _min;
		private int _max;
	}
}
