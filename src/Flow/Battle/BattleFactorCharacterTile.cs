/*
 * Succeeds when any listed unit ID stands on any listed tile index. Both lists are comma-separated
 * strings that are split again on every evaluation. Each ID's current tile comes from
 * GetUnitAtTile and is compared with every parsed tile. Returns Error when there is no battle
 * manager.
 */
using System;

namespace Fenratro.Flow.Battle
{
    [DescriptionAttribute("條件/目標到達格子")]
    [Serializable]
    public class BattleFactorCharacterTile : ConditionNode
    {
        [InputField("格子表(多數用 , 分隔)")]
        public string Tiles = string.Empty;

        [InputField("部隊ID表(多數用 , 分隔)")]
        public string IDs = string.Empty;

        public override Status GetValue()
        {
            if (WuxiaBattleManager == null)
            {
                return Status.Error;
            }

            bool check = false;

            // IDs are not trimmed, so "a, b" passes " b" with its space. Tile entries may carry
            // spaces, because int.TryParse accepts surrounding whitespace.
            string[] IDArray = IDs.Split(new char[] { ',' });
            string[] tileArray = Tiles.Split(new char[] { ',' });

            for (int i = 0; i < IDArray.Length; i++)
            {
                for (int j = 0; j < tileArray.Length; j++)
                {
                    int tile;
                    // An entry that fails to parse is skipped, so a blank or bad entry
                    // matches no tile.
                    if (!int.TryParse(tileArray[j], out tile))
                    {
                        continue;
                    }
                    if (WuxiaBattleManager.GetUnitAtTile(IDArray[i]) == tile)
                    {
                        check = true;
                        // The break only leaves the inner loop; the outer loop keeps running, but
                        // check stays true. For example, IDs "A,B" and Tiles "5,7" succeed if
                        // either unit is on 5 or 7.
                        break;
                    }
                }
            }
            
            return (check) ? Status.Success : Status.Failure;
        }

        public override string ToString()
        {
            string temp = "目標 " + IDs;
            temp += " 走到 格子 " + Tiles;
            return temp + " 上";
        }
    }
}
