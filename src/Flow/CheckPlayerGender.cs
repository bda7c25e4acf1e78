/*
 * A condition that reads the player's gender from the Exterior entry keyed by GameConfig.Player;
 * isMale chooses which gender must match.
 */
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.Flow
{
    [MenuOrder(1002)]
    [Description("條件/檢查玩家性別")]
    public class CheckPlayerGender : ConditionNode
    {
        /// <summary>
        /// 依什麼檢查
        /// </summary>
        [InputField("是否為男性(打勾 = 男性, 沒打勾 = 女性)", required = true)]
        public bool isMale;

        public override bool GetValue()
        {
            if (!Application.isPlaying)
                return false;

            Gender gender = Game.GameData.Exterior[GameConfig.Player].Gender;

            // Any Gender value other than Male and Female gives false in both modes.
            if (isMale)
                return gender == Gender.Male;
            else
                return gender == Gender.Female;
        }

        public override string ToString()
        {
            return $"檢查玩家性別 : 是否為" + (isMale ? "男性" : "女性");
        }
    }
}
