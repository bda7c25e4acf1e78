using System.Collections.Generic;
using System.Linq;
using Fenratro.Data;
using Fenratro.UI;
using MessagePack;
using Newtonsoft.Json;

namespace Fenratro.Manager
{
    /// <summary>
    /// The nurturance orders the player has opened (id: still new) and the menu tree built from
    /// them: each opened order of Nurturance.txt under its Parent order, the top orders under
    /// Root.
    /// </summary>
    public class NurturanceOrderManager
    {
        public Dictionary<string, bool> NurturanceOrders { get; set; } = new Dictionary<string, bool>();

        [IgnoreMember]
        [JsonIgnore]
        public NurturanceOrderTree Root { get; private set; }

        /// <summary>
        /// Opens an order; it is new until its node is built and chosen.
        /// </summary>
        public void Set(string id)
        {
            if (!string.IsNullOrEmpty(id) && !NurturanceOrders.ContainsKey(id))
                NurturanceOrders.Add(id, true);
        }

        public void Remove(string id) => NurturanceOrders.Remove(id);

        /// <summary>
        /// Builds Root from the opened orders.
        /// </summary>
        public void CteateDevelopOrderTree()
        {
            var rows = NurturanceOrders.Keys.Select(id => Game.Data.Get<Nurturance>(id)).Where(x => x != null).ToList();
            Root = new NurturanceOrderTree(null, null, "Root", null);
            AddChildren(Root, string.Empty, rows);
        }

        private void AddChildren(NurturanceOrderTree parent, string parentId, List<Nurturance> rows)
        {
            foreach (Nurturance row in rows.Where(x => (x.Parent ?? string.Empty) == parentId))
            {
                string doorPlate = string.IsNullOrEmpty(row.DoorPlate) ? row.Id : row.DoorPlate;
                var node = new NurturanceOrderTree(parent, null, doorPlate, row) { isNew = NurturanceOrders[row.Id] };
                AddChildren(node, row.Id, rows);
            }
        }
    }
}
