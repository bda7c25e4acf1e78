/*
 * Succeeds when the battle manager reports no remaining units for the chosen faction. Returns
 * Failure while any unit remains, and Error when there is no manager.
 */
using Fenratro.Battle;
using Fenratro.Data;
using System;

namespace Fenratro.Flow.Battle
{
    [DescriptionAttribute("條件/陣營全滅")]
    [Serializable]
    public class BattleFactorFactionDefeat : ConditionNode
    {
        [InputField("陣營")]
        public Faction Faction;

        public override Status GetValue()
        {
            if (WuxiaBattleManager == null)
            {
                return Status.Error;
            }

            int n = WuxiaBattleManager.GetUnitCount(Faction);
            // A count of zero or below counts as wiped out, so a negative count also yields
            // Success.
            return (n <= 0) ? Status.Success : Status.Failure;
        }

        public override string ToString()
        {
            return $"陣營 {Faction} 全滅";
        }
    }
}
