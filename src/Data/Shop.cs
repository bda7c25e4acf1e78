/*
 * Shop listings: each Shop names an item by PropsId, limits sale to a list of round ranges, and
 * adds a flow-graph condition. ShopPeriod tests whether a round falls within one range.
 */
using FileHelpers;
using Fenratro.Data.Converter;
using Fenratro.Flow;
using System.Collections.Generic;
using System.ComponentModel;

namespace Fenratro.Data
{
    public class ShopPeriod
    {
        [DisplayName("開放回合")]
        public int OpenRound;

        [DisplayName("關閉回合")]
        public int CloseRound;

        /// <summary>
        /// The range is half-open: with OpenRound 3 and CloseRound 5, rounds 3 and 4 return true
        /// and round 5 returns false. If CloseRound is less than or equal to OpenRound, it never
        /// returns true.
        /// </summary>
        public bool CheckInPeriod(int round)
        {
            if (round >= OpenRound && round < CloseRound)
            {
                return true;
            }
            else
                return false;
        }
    }

    public class Shop : Item
    {
        /// <summary>
        /// Starts as the empty string instead of null, so setting null later counts as a change and
        /// notifies.
        /// </summary>
        private string remark = string.Empty;

        [DisplayName("物品編號")]
        [FieldOrder(20)]
        public string PropsId;

        /// <summary>
        /// Serialized into one column by ShopPeriodListConverter; a plain field with no change
        /// notification.
        /// </summary>
        [DisplayName("商店週期")]
        [FieldOrder(30)]
        [FieldConverter(typeof(ShopPeriodListConverter))]
        public List<ShopPeriod> ShopPeriods;

        private BaseFlowGraph condition;

        [FieldOrder(10)]
        [DisplayName("備註")]
        public string Remark
        {
            get => remark;
            set
            {
                if (string.Equals(remark, value)) return;
                remark = value;
                OnPropertyChanged(nameof(Remark));
            }
        }

        [DisplayName("販售條件")]
        [FieldOrder(40)]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph Condition
        {
            get => condition;
            set
            {
                // Reference comparison: only assigning a different graph instance notifies.
                if (condition == value) return;
                condition = value;
                OnPropertyChanged(nameof(Condition));
            }
        }
    }
}
