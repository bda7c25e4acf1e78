/*
 * Record for a character joining a battle: join turn, character ID, spawn tile number and faction.
 */
namespace Fenratro.Data
{
    public class BattleJoinCharacterNode
    {
        [DisplayName("加入回合")]
        public int Turn;
        [DisplayName("角色ID")]
        public int CharID;
        [DisplayName("出生點(格子編號)")]
        public int Tile;
        [DisplayName("陣營")]
        public int Faction;
    }
}
