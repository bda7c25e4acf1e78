/*
 * Removes the lose condition registered under WinLoseID, the same key the add nodes register
 * under. Returns Success whenever a manager exists, without checking what was removed.
 */
using Fenratro.Data;
using System;

namespace Fenratro.Flow.Battle
{
    [DescriptionAttribute("動作/移除失敗條件")]
    [Serializable]
    public class BattleResultLoseRemove : BattleResultWinLose
    {
        public override Status GetValue()
        {
            if (WuxiaBattleManager == null)
            {
                return Status.Error;
            }

            WuxiaBattleManager.BattleWinLose.RemoveLoseNode(WinLoseID);

            return Status.Success;
        }

        public override string ToString()
        {
            return $"移除失敗條件 : {WinLoseID}";
        }
    }
}
