/*
 * Conditions on quest progress: one checks a single quest against a chosen state, the other
 * compares a completed-quest count through the comparator.
 */
using Fenratro.Data;
using Fenratro.Manager;
using Fenratro.Utility;

namespace Fenratro.Flow
{
    [MenuOrder(1140)]
    [Description("條件/檢查任務狀態")]
    public class CheckQuestState : ConditionNode
    {
        public enum QuestState
        {
            [DisplayName("沒觸發過")]
            NoTriggered,

            [DisplayName("觸發過")]
            Triggered,

            [DisplayName("進行中")]
            InProgress,

            [DisplayName("成功")]
            Passed
        }

        [InputField("任務狀態", true)]
        public QuestState state;

        [InputField("任務編號", true)]
        public string id;

        public override bool GetValue()
        {
            if (!UnityEngine.Application.isPlaying) return false;

            var gdQuest = Game.GameData.Quest;
            switch (state)
            {
                case QuestState.NoTriggered:
                    // Not triggered is simply the negation of the triggered check.
                    return !gdQuest.IsTriggered(id);

                case QuestState.Triggered:
                    return gdQuest.IsTriggered(id);

                case QuestState.InProgress:
                    return gdQuest.IsInProgress(id);

                case QuestState.Passed:
                    return gdQuest.IsPassed(id);
            }
            // An enum value that matches no case passes the condition.
            return true;
        }

        public override string ToString()
        {
            var state = EnumDisplayName.GetEnumDisplayName(typeof(QuestState), this.state.ToString());
            return $"檢查任務: {id}, 是否為 {state}";
        }
    }

    [MenuOrder(1150)]
    [Description("條件/檢查完成任務數量")]
    public class CheckCompleteQuestCount : Comparator
    {
        /// <summary>
        /// This id is passed straight to the completed-quest count lookup as its key.
        /// </summary>
        [InputField("比較字串", true)]
        public string id;

        public override bool GetValue()
        {
            if (!UnityEngine.Application.isPlaying) return false;

            // The count comes from quest data and goes to the comparator's Execute, which decides
            // the result.
            var num = Game.GameData.Quest.GetCompleteQuestCount(id);
            return Execute(num);
        }

        public override string ToString()
        {
            return $"檢查傳書數量 {base.ToString()}";
        }
    }
}
