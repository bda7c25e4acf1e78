/*
 * Holds one battle area record: the battle grid and schedule ids, a drop list, the opening music,
 * a remark, and the movies to play after a win or a loss. Every property setter returns early when
 * the new value matches the old one; otherwise it stores the value and raises OnPropertyChanged
 * with the property's name. AddDropProps is the only runtime behavior. During play it walks
 * DropProps and credits each entry to the game data, either as money or as an inventory item.
 */
using FileHelpers;
using Fenratro.Data.Converter;
using Fenratro.Resource;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// One drop entry, an id plus a count. BattleArea.AddDropProps treats the id "Money" as
    /// currency.
    /// </summary>
    public class BattleDropProp
    {
        [DisplayName("編號")]
        public string Id;
        [DisplayName("數量")]
        public int Amount;

        public string ToText()
        {
           // Formats the entry as a parenthesized pair, so Id "Potion" with Amount 3 gives
           // "(Potion,3)".
           return $"({Id},{Amount})";
        }
    }

    public class BattleArea : Item, IAfterItemParse
    {
        [FieldOrder(10)]
        [DisplayName("戰鬥網格編號")]
        public string BattleMap
        {
            get => battleMap;
            set
            {
                // Ordinal comparison is case-sensitive, so changing "abc" to "ABC" still raises a
                // notification, while assigning the same text raises none.
                if (string.Equals(battleMap, value, System.StringComparison.Ordinal))
                    return;
                battleMap = value;
                OnPropertyChanged(nameof(BattleMap));
            }
        }
        private string battleMap = string.Empty;

        [FieldOrder(20)]
        [DisplayName("使用的戰鬥排程編號")]
        public string ScheduleID
        {
            get => scheduleID;
            set
            {
                if (string.Equals(scheduleID, value, System.StringComparison.Ordinal))
                    return;
                scheduleID = value;
                OnPropertyChanged(nameof(ScheduleID));
            }
        }
        private string scheduleID = string.Empty;

        [FieldOrder(25)]
        [FieldConverter(typeof(BattleDropPropListConverter))]
        [DisplayName("戰鬥掉落物 (編號 : 道具編號, 除了錢用特殊字串表示)")]
        public System.Collections.Generic.List<BattleDropProp> DropProps
        {
            get => dropProps;
            set
            {
                // This is a reference comparison. Assigning a different list with equal contents
                // still notifies, but editing the current list in place never does.
                if(dropProps == value)
                    return;
                dropProps = value;
                OnPropertyChanged(nameof(DropProps));
            }
        }
        /// <summary>
        /// Starts null, which is why AddDropProps checks for null before iterating.
        /// </summary>
        private System.Collections.Generic.List<BattleDropProp> dropProps;

        [FieldOrder(30)]
        [DisplayName("一開始戰鬥音樂(預設有值)")]
        public string MusicName
        {
            get => musicName;
            set
            {
                if (string.Equals(musicName, value, System.StringComparison.Ordinal))
                    return;
                musicName = value;
                OnPropertyChanged(nameof(MusicName));
            }
        }
        /// <summary>
        /// Unlike the other strings, this one has a non-empty default, so a battle has opening
        /// music unless the value is overwritten.
        /// </summary>
        private string musicName = "In_battle_01.wav";

        [FieldOrder(40)]
        [DisplayName("備註說明")]
        public string Remark
        {
            get => remark;
            set
            {
                if (string.Equals(remark, value, System.StringComparison.Ordinal))
                    return;
                remark = value;
                OnPropertyChanged(nameof(Remark));
            }
        }
        private string remark = string.Empty;


        [FieldOrder(50)]
        [DisplayName("戰鬥結束後【獲勝】MOVIE(不填不進)")]
        public string AfterWinMovie
        {
            get => afterWinMovie;
            set
            {
                if (string.Equals(afterWinMovie, value, System.StringComparison.Ordinal))
                    return;
                afterWinMovie = value;
                OnPropertyChanged(nameof(AfterWinMovie));
            }
        }
        private string afterWinMovie= string.Empty;

        [FieldOrder(60)]
        [DisplayName("戰鬥結束後【失敗】MOVIE(不填不進)")]
        public string AfterLoseMovie
        {
            get => afterLoseMovie;
            set
            {
                if (string.Equals(afterLoseMovie, value, System.StringComparison.Ordinal))
                    return;
                afterLoseMovie = value;
                OnPropertyChanged(nameof(AfterLoseMovie));
            }
        }
        private string afterLoseMovie = string.Empty;


        public void OnAfterItemParse(IResourceProvider res, IDataProvider data) { }

        public void AddDropProps() 
        {
            // Outside play mode, for example while editing data, the method returns without
            // touching the game data.
            if (!Application.isPlaying)
                return;
            

            // Each call grants every entry again, so calling it twice for the same battle doubles
            // the rewards.
            if(this.DropProps != null)
            {
                for (int i = 0; i < this.DropProps.Count; i++) 
                {
                    BattleDropProp dropProp = this.DropProps[i];
                    // 掉落物
                    if(dropProp.Id == "Money")
                    {
                        // The "Money" match is exact and case-sensitive. An entry with Id "Money"
                        // and Amount 50 raises Money by 50 and never reaches the inventory.
                        Game.GameData.Money += dropProp.Amount; 
                    }
                    else
                    {
                        Game.GameData.Inventory.Add(dropProp.Id, dropProp.Amount, true);
                    }
                
                }
            }




        }

    }
}
