using System.Collections.Generic;
using System.Linq;
using Fenratro.Data;
using Fenratro.UI;

namespace Fenratro.Manager
{
    /// <summary>
    /// A commission on the board: its Quest row and whether the player has looked at it.
    /// </summary>
    public class CommissionData
    {
        public string Id { get; set; }

        public Quest Item { get; set; }

        public bool IsWatch { get; set; }
    }

    /// <summary>
    /// The commission board: quests offered (shown by their ShowCondition, not running, not yet
    /// passed unless repeatable), which were looked at, and taking one on.
    /// </summary>
    public class CommissionManager
    {
        public HashSet<string> Watched { get; set; } = new HashSet<string>();

        private static QuestManager Quest => Game.GameData.Quest;

        public List<CommissionData> GetCommissionDatas()
        {
            return Game.Data.Get<Quest>().Values
                .Where(q => !Quest.IsInProgress(q.Id) && (q.IsRepeat || !Quest.IsPassed(q.Id)))
                .Where(q => q.ShowCondition == null || q.ShowCondition.GetValue())
                .Select(ToData).ToList();
        }

        public List<CommissionData> GetPassedCommission()
        {
            return Quest.Passed.Keys.Select(id => Game.Data.Get<Quest>(id)).Where(q => q != null).Select(ToData).ToList();
        }

        public bool HadNewCommission() => GetCommissionDatas().Any(x => !x.IsWatch);

        public void Watch(string id) => Watched.Add(id);

        /// <summary>
        /// Takes the commission on: its quest runs in the commission slot, and the party is
        /// adjusted for it when the quest names an adjustment.
        /// </summary>
        public void Execute(string id)
        {
            Watched.Add(id);
            Quest.Start(id, QuestManager.QuestKind.Commission);
            string adjustmentId = Game.Data.Get<Quest>(id)?.AdjustmentId;
            if (!string.IsNullOrEmpty(adjustmentId))
                Game.UI.Open<UIAdjustment>()?.OpenAdjustment(adjustmentId);
        }

        private CommissionData ToData(Quest quest) => new CommissionData
        {
            Id = quest.Id,
            Item = quest,
            IsWatch = Watched.Contains(quest.Id)
        };
    }
}
