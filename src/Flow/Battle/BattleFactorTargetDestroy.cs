/*
 * Succeeds only when CheckDead reports every comma-separated unit ID as dead. The first living ID
 * returns Failure at once. Returns Error when there is no battle manager.
 */
using System;

namespace Fenratro.Flow.Battle
{
    [DescriptionAttribute("條件/目標死亡")]
    [Serializable]
    public class BattleFactorTargetDestroy : ConditionNode
    {
        [InputField("部隊ID表(多數用 , 分隔)")]
        public string IDs = string.Empty;

        public override Status GetValue()
        {
            if (WuxiaBattleManager == null)
            {
                return Status.Error;
            }

            // An empty IDs string still splits into one empty entry, which is passed to CheckDead.
            // IDs are not trimmed.
            string[] IDArray = IDs.Split(new char[] { ',' });

            for (int i = 0; i < IDArray.Length; i++)
            { 
                if (WuxiaBattleManager.CheckDead(IDArray[i]) == false)
                {
                    return Status.Failure;
                }
            }
            
            return Status.Success;
        }

        public override string ToString()
        {
            string temp = "目標 " + IDs;
            return temp + " 全滅";
        }
    }
}
