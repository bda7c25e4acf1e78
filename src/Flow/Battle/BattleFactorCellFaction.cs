/*
 * Checks whether the unit standing on one grid cell belongs to a chosen faction. GetValue returns
 * Error when there is no battle manager, and Failure when the cell is missing, empty or holds
 * another faction. ToString builds an editor label from the faction's DisplayNameAttribute, or
 * from the enum name when no such attribute exists.
 */
using System.Reflection;
using Fenratro.Data;

namespace Fenratro.Flow.Battle
{
    [DescriptionAttribute("條件/格子上有陣營")]
    public class BattleFactorCellFaction : ConditionNode
    {
        [InputField("陣營")]
        public Faction faction;
        [InputField("格子編號")]
        public int cellIndex;

        public override Status GetValue()
        {
            if (WuxiaBattleManager == null)
            {
                return Status.Error;
            }

            var cell = WuxiaBattleManager.GridGenerator[cellIndex];
            // A missing or empty cell counts as an ordinary Failure here, not an Error, so an
            // unoccupied cell simply means the condition is not met.
            if (cell == null || cell.Unit == null)
            {
                return Status.Failure;
            }

            if (cell.Unit.faction == faction)
            {
                return Status.Success;
            }
            else
            {
                return Status.Failure;
            }
        }

        public override string ToString()
        {
            // Reflection looks up the enum member whose name matches the value's ToString, so the
            // attribute that is read belongs to that exact member.
            var member_info = faction.GetType().GetField(faction.ToString());
            var atribute_info = member_info.GetCustomAttributes(
                            	    typeof(DisplayNameAttribute),
                            	    false
                                );

            // When no DisplayNameAttribute is attached, the raw enum name is used, with 陣營
            // appended.
            if (atribute_info != null && atribute_info.Length > 0) {
                return string.Format("{0} 格子上 有{1}", 
                    cellIndex, 
                    (atribute_info[0] as DisplayNameAttribute).Name
                );
            } else {
                return string.Format(
                    "{0} 格子上 有{1}陣營",
                    cellIndex, 
                    faction
                );
            }
        }

    }
}
