/*
 * Succeeds when the unit on cell cellIndex has exactly the UnitID unitId, and fails when it is
 * another unit. Returns Error when there is no battle manager.
 */
using Fenratro.Data;

namespace Fenratro.Flow.Battle
{
    [DescriptionAttribute("條件/格子上有unit")]
    public class BattleFactorUnitCell : ConditionNode
    {
        [InputField("unitID")]
        public string unitId = string.Empty;
        [InputField("格子編號")]
        public int cellIndex;

        public override Status GetValue()
        {
            if (WuxiaBattleManager == null)
            {
                return Status.Error;
            }

            var cell = WuxiaBattleManager.GridGenerator[cellIndex];
            // Unlike the faction-on-cell check, an empty or missing cell here is Error rather than
            // Failure.
            if (cell == null || cell.Unit == null)
            {
                return Status.Error;
            }

            // String == is an ordinal comparison, so the ID must match exactly, including case.
            if (cell.Unit.UnitID == unitId)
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
            return string.Format("{0} 站在 {1} 格子上", unitId, cellIndex);
        }
    }
}
