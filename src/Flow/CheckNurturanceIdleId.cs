/*
 * A condition that is true when the nurturance idle id in game data equals id, and false outside
 * play mode.
 */
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Flow
{
    [MenuOrder(1004)]
    [Description("條件/檢查當前養成待機編號")]
    public class CheckNurturanceIdleId : ConditionNode
    {
        /// <summary>
        /// 養成編號
        /// </summary>
        [InputField("養成ID", required = false)]
        public string id;

        public override bool GetValue()
        {
            if (!Application.isPlaying) return false;

            // Evaluating this condition writes a default id into game data when none is set, so
            // the comparison below runs against that default.
            if (Game.GameData.NurturanceIdleId.IsNullOrEmpty())
            {
                //寫死 首見王位
                Game.GameData.NurturanceIdleId = "Ni0001";
            }

            if (Game.GameData.NurturanceIdleId == id)
                return true;

            return false;
        }

        public override string ToString()
        {
            return "檢查當前養成待機編號 : 是否為" + id;
        }
    }
}
