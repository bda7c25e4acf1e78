/*
 * Adds a lose condition to the battle's win/lose tracker under WinLoseID. The condition is of kind
 * FactionExit and carries the chosen faction as its numeric string. It returns Success right after
 * registering, so it acts as an action rather than a test.
 */
using Fenratro.Data;
using System;

namespace Fenratro.Flow.Battle
{
    [DescriptionAttribute("動作/增加失敗條件/陣營到達目標點")]
    [Serializable]
    public class BattleResultLoseFactionExit : BattleResultWinLose
    {
        [InputField("選擇陣營")]
        public Faction Faction;

        public override Status GetValue()
        {
            if (WuxiaBattleManager == null)
            {
                return Status.Error;
            }

            // The faction is passed as its integer value in text form, for example 2 becomes "2".
            var id = (int)Faction;
            WuxiaBattleManager.BattleWinLose.AddLoseNode(
                WinLoseID,
                WinLoseOption.FactionExit,
                id.ToString(),
                ""
            );

            return Status.Success;
        }

        public override string ToString()
        {
            // Only three factions have a label; any other faction shows an empty string.
            return (Faction == Faction.Player) ? "玩家陣營到達目標點失敗" :
                        (Faction == Faction.Enemy) ? "敵方AI陣營到達目標點失敗" :
                        (Faction == Faction.Teamofplayer) ? "玩家AI陣營到達目標點失敗" :
                        "";
                
        }

    }
}
