using FileHelpers;
using Fenratro.Flow.Battle;

namespace Fenratro.Data
{
    /// <summary>
    /// The scripted events of a battle: one graph whose event nodes run at their moments of the
    /// battle, in priority order.
    /// </summary>
    [DelimitedRecord("\t")]
    public class BattleSchedule
    {
        [FieldOrder(0)]
        [DisplayName("編號")]
        public string Id { get; set; }

        [FieldOrder(10)]
        [DisplayName("戰鬥排程")]
        [FieldConverter(typeof(BattleBehaviourConverter))]
        public BattleBehaviourGraph BattleSchedules { get; set; }
    }
}
