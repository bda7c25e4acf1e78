using System.Collections.Generic;
using Fenratro.Data;
using Fenratro.UI;

namespace Fenratro.Manager
{
    /// <summary>
    /// The forge: the drawings shown to the player, which were looked at, and forging.
    /// </summary>
    public class ForgeManager
    {
        public List<string> Showed { get; set; } = new List<string>();

        public HashSet<string> IsWatch { get; set; } = new HashSet<string>();

        public bool IsWatched(string id) => IsWatch.Contains(id);

        public void Watch(string id) => IsWatch.Add(id);

        /// <summary>
        /// Shows a drawing at the forge.
        /// </summary>
        public void Show(string id)
        {
            if (!Showed.Contains(id))
                Showed.Add(id);
        }

        public bool HadNewDrawing(int round) => Showed.Exists(x => !IsWatch.Contains(x));

        public void OpenUIForge() => Game.UI.Open<UIForge>();

        /// <summary>
        /// Forges a drawing's prop: pays its price times the discount (truncated, as the forge
        /// shows it) and its materials and adds it to the inventory; a drawing limited in count
        /// leaves the forge. False, and nothing spent, when money or materials are short.
        /// </summary>
        public bool Execute(string id, float discount)
        {
            Forge forge = Game.Data.Get<Forge>(id);
            Props props = forge == null ? null : Game.Data.Get<Props>(forge.PropsId);
            if (props == null)
                return false;
            if (!Craft.Pay((int)(props.Price * discount), forge.Materials, 1))
                return false;
            Game.GameData.Inventory.Add(props.Id, 1, true);
            if (forge.IsRestrictionCount)
                Showed.Remove(id);
            return true;
        }
    }

    /// <summary>
    /// Pays for crafting out of the game's money and inventory.
    /// </summary>
    internal static class Craft
    {
        /// <summary>
        /// Takes price × count money and each material × count; false, and nothing taken, when
        /// any is short.
        /// </summary>
        public static bool Pay(int price, List<BattleDropProp> materials, int count)
        {
            var gameData = Game.GameData;
            if (gameData.Money < price * count)
                return false;
            if (materials != null)
            {
                foreach (var material in materials)
                {
                    if (gameData.Inventory.PropsCount(material.Id) < material.Amount * count)
                        return false;
                }
                foreach (var material in materials)
                    gameData.Inventory.Remove(material.Id, material.Amount * count);
            }
            gameData.AddMoney(-price * count);
            return true;
        }
    }
}
