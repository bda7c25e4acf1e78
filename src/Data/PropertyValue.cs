/*
 * Extends GameValue with equipment and four-attribute bonuses. With Base 10, equipment bonus 5 and
 * attribute bonus 3, Value is 18 and BaseValue is 13.
 */
using MessagePack;
using Newtonsoft.Json;
using Fenratro.Utility;
using FileHelpers;
using Fenratro.Flow;

namespace Fenratro.Data
{
    public class PropertyValue : GameValue
    {
		/// <summary>
		/// 四屬性加成
		/// </summary>
		public int Four_Attribute_Attach
		{
			get
			{
				return _four_attribute_attach;
			}
			set
			{
				if (_four_attribute_attach != value)
				{
					_four_attribute_attach = value;
					// 數值的改變須通知給 Unity UI 知道
					OnPropertyChanged("Value");
					// BaseValue also depends on this bonus, so its listeners are told as well.
					// Equip_Attach does not affect BaseValue.
					OnPropertyChanged("BaseValue");
					OnPropertyChanged("Four_Attribute_Attach");
				}
			}
		}

		/// <summary>
		/// 額外數值
		/// </summary>
		[JsonIgnore]
		[IgnoreMember]
		[Filter]
		public int Equip_Attach
		{
			get
			{
				return _equip_attach;
			}
			set
			{
				if (_equip_attach != value)
				{
					_equip_attach = value;
					// 數值的改變須通知給 Unity UI 知道
					OnPropertyChanged("Value");
					OnPropertyChanged("Equip_Attach");
				}
			}
		}

		/// <summary>
		/// 實際數值 = Base + 裝備加成 + 四屬性加成
		/// </summary>
		[JsonIgnore]
		[IgnoreMember]
		[Filter]
		public new int Value { get { return Base + Equip_Attach + Four_Attribute_Attach; } }

		/// <summary>
		/// BaseValue leaves out the equipment bonus. The new Value above only hides
		/// GameValue.Value, so a caller typed as GameValue still reads Base + Extra.
		/// </summary>
		[JsonIgnore]
		[IgnoreMember]
		[Filter]
		public int BaseValue { get { return Base + Four_Attribute_Attach; } }

		/// <summary>
		/// 預設初始值為 0
		/// </summary>
		public PropertyValue() : base()
		{
			Base = 0;
			Equip_Attach = 0;
		}

		/// <summary>
		/// 資料初始化賦值
		/// </summary>
		/// <param name="value"></param>
		public PropertyValue(int value) : base(value)
		{
			Base = value;
			_equip_attach = 0;
			_four_attribute_attach = 0;
		}

		public PropertyValue Clone()
		{
			// Fields are copied directly, so the copy raises no change events, and Extra is not
			// carried over.
			PropertyValue newProp = new PropertyValue(this.Base);
			newProp._equip_attach = this._equip_attach;
			newProp._four_attribute_attach = this._four_attribute_attach;
			return newProp;
		}
		private int _four_attribute_attach;
		private int _equip_attach;
    }
}
