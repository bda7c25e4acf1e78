/*
 * A condition that is true when the current map id equals any entry in a comma-separated list, and
 * false outside play mode.
 */
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Flow
{
    /// <summary>
    /// 檢查地圖編號
    /// </summary>
    [MenuOrder(1001)]
    [Description("條件/檢查當前地圖編號")]
    public class CheckMapId : ConditionNode
    {
        /// <summary>
        /// 地圖編號
        /// </summary>
        [InputField("地圖編號 (複數用,隔開)", required = true)]
        public string mapId;

        public override bool GetValue()
        {
            if (!Application.isPlaying)
                return false;

            // Only the whole string is trimmed, not each entry. For example, "A, B" yields "A" and
            // " B", and the second entry does not match a map id of B. Empty entries from doubled
            // commas are skipped by the check below.
            string[] mapIds = mapId.Trim().Split(',');

            for (int i = 0; i < mapIds.Length; i++)
            {
                if (!mapIds[i].IsNullOrEmpty() && Game.GameData.MapId == mapIds[i])
                    return true;
            }

            return false;
        }

        public override string ToString()
        {
            return "檢查當前地圖符合 : " + mapId;
        }
    }
}
