using System.Collections.Generic;
using System.Linq;
using Fenratro.Data;

namespace Fenratro.Manager
{
    /// <summary>
    /// Which shop goods the player has looked at.
    /// </summary>
    public class ShopManager
    {
        public HashSet<string> Watched { get; set; } = new HashSet<string>();

        /// <summary>
        /// The goods on sale in a round: in one of their periods and passing their condition.
        /// </summary>
        public List<Shop> GetCommodities(int round)
        {
            return Game.Data.Get<Shop>().Values
                .Where(x => x.ShopPeriods == null || x.ShopPeriods.Count == 0 || x.ShopPeriods.Any(p => p.CheckInPeriod(round)))
                .Where(x => x.Condition == null || x.Condition.GetValue())
                .ToList();
        }

        public bool HadNewCommodity(int round) => GetCommodities(round).Any(x => !Watched.Contains(x.Id));

        public void Watch(string id) => Watched.Add(id);
    }
}
