using System.Collections.Generic;
using Fenratro.Data;
using Fenratro.UI;

namespace Fenratro.Manager
{
    /// <summary>
    /// Alchemy: the recipes learned, which were looked at, and refining elixirs.
    /// </summary>
    public class AlchemyManager
    {
        public List<string> Learned { get; set; } = new List<string>();

        public HashSet<string> Watched { get; set; } = new HashSet<string>();

        public bool IsWatched(string id) => Watched.Contains(id);

        public void Watch(string id) => Watched.Add(id);

        public void Learn(string id)
        {
            if (!Learned.Contains(id))
                Learned.Add(id);
        }

        public bool HadNewAlchemy() => Learned.Exists(x => !Watched.Contains(x));

        public void OpenUIAlchemy() => Game.UI.Open<UIAlchemy>();

        /// <summary>
        /// Refines count elixirs of a recipe: pays the elixir's price and the materials for each
        /// and adds them to the inventory. False, and nothing spent, when money or materials are
        /// short.
        /// </summary>
        public bool Execute(string id, int count)
        {
            Alchemy alchemy = Game.Data.Get<Alchemy>(id);
            Props elixir = alchemy == null ? null : Game.Data.Get<Props>(alchemy.PropsId);
            if (elixir == null || count <= 0)
                return false;
            if (!Craft.Pay(elixir.Price, alchemy.Materials, count))
                return false;
            Game.GameData.Inventory.Add(elixir.Id, count, true);
            return true;
        }
    }
}
