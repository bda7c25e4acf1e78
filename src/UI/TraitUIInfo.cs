using System.Collections.Generic;
using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// The traits that registration shows: the ones still open to pick, the picked ones, and the
    /// points left.
    /// </summary>
    public class TraitUIInfo
    {
        public List<string> Unselect = new List<string>();
        public List<string> Selected = new List<string>();
        public int Point;
    }

    /// <summary>
    /// One trait's table row, for its tip.
    /// </summary>
    public class TraitData
    {
        public Trait Item { get; private set; }

        public TraitData(string id)
        {
            Item = Game.Data.Get<Trait>(id);
        }
    }
}
