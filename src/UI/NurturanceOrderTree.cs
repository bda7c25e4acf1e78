using System.Collections.Generic;
using Fenratro.Data;
using Fenratro.Tree;

namespace Fenratro.UI
{
    /// <summary>
    /// One order of the nurturance menu: its Nurturance row and the orders under it. A new order
    /// carries the notice until it is first chosen.
    /// </summary>
    public class NurturanceOrderTree : Tree<Nurturance>
    {
        public bool isNew { get; set; }

        public NurturanceOrderTree(NurturanceOrderTree parent, IEnumerable<NurturanceOrderTree> children, string doorPlate, Nurturance value)
            : base(parent, children, doorPlate, value)
        {
        }

        /// <summary>
        /// Clears the new mark once the order is chosen, also in the saved orders.
        /// </summary>
        public void Used()
        {
            isNew = false;
            var orders = Game.GameData.NurturanceOrder.NurturanceOrders;
            if (Value != null && orders.ContainsKey(Value.Id)) orders[Value.Id] = false;
        }

        /// <summary>
        /// Orders without a Nurturance row are not shown.
        /// </summary>
        public bool CheckShow() => Value != null;
    }
}
