/*
 * Wires a battle schedule's event graph into four priority buckets and fires them on demand.
 * Initialized resets the buckets and loads the schedule named by the battle area. Each child of
 * the graph's root node is then added to the bucket for its priority, under its event type.
 * DoAction invokes the handlers registered for a toggle time, bucket by bucket from 0 to 3, and
 * stops as soon as the battle state machine reports OnEvent.
 */
using Fenratro.Data;
using Fenratro.FSM.Battle;
using Fenratro.Flow;
using Fenratro.Flow.Battle;
using Fenratro.Resource;
using Fenratro.Utility;
using System.Collections.Generic;
using System.Text;

namespace Fenratro.Battle
{
    public class WuxiaBattleSchedule : WuxiaBattleBase
    {

        public override void Initialized(WuxiaBattleManager manager)
        {
            base.Initialized(manager);
            this.eventTables.Clear();
            // Four buckets indexed by priority 0 to 3; InitBattleScheduleData clamps priorities
            // into this range and indexes bucket 3 directly, so the count has to stay four.
            eventTables.Add(new EnumArray<BattleEventToggleTime, BattleEventHandler>());
            eventTables.Add(new EnumArray<BattleEventToggleTime, BattleEventHandler>());
            eventTables.Add(new EnumArray<BattleEventToggleTime, BattleEventHandler>());
            eventTables.Add(new EnumArray<BattleEventToggleTime, BattleEventHandler>());
            this.InitBattleScheduleData(manager.BattleArea.ScheduleID);
        }

        public BattleSchedule BattleSchedule {get; private set;} = null;

        public void InitBattleScheduleData(string ScheduleID)
        {
            // With a null or empty ID nothing is loaded, and BattleSchedule keeps whatever value
            // it already had.
            if (!ScheduleID.IsNullOrEmpty())
            {
                try
                {
                    string path = string.Format(GameConfig.BattleSchedulePath, GameConfig.Language, ScheduleID + ".json");
                    string jsonData = Game.Resource.LoadString(path);
                    FileHelpers.FileHelperEngine<BattleSchedule> engine = new FileHelpers.FileHelperEngine<BattleSchedule>(Encoding.UTF8);
                    // Only the first parsed record is used; any read or parse failure goes to the
                    // catch below, is logged and is swallowed.
                    BattleSchedule = engine.ReadString(jsonData)[0];
                }
                catch 
                {
                    UnityEngine.Debug.Log("無法讀取 : " + string.Format(GameConfig.BattleSchedulePath, GameConfig.Language, ScheduleID + ".json"));
                }
                
            }
            if (BattleSchedule?.BattleSchedules != null)
            {
                // Graph variables are reset before the manager is stored under
                // "WuxiaBattleManager", so no variable from an earlier setup survives.
                BattleSchedule.BattleSchedules.Variables.Clear();
                BattleSchedule.BattleSchedules.SetVariable("WuxiaBattleManager", manager);
                if (BattleSchedule.BattleSchedules.Output is BattleRootNode rootNode)
                {
                    for (int i = 0; i < rootNode.child.Count; i++)
                    {
                        var eventNode = rootNode.child[i];
                        var item = this.eventTables[0];
                        // Priority is clamped to the bucket range: -2 goes to bucket 0, 7 to
                        // bucket 3 and 2 to bucket 2.
                        if (eventNode.priority < 0)
                            item = this.eventTables[0];
                        else if (eventNode.priority > 3)
                            item = this.eventTables[3];
                        else
                            item = this.eventTables[eventNode.priority];

                        // eventNode is declared inside the loop body, so each lambda captures its
                        // own node; handlers for the same event type in one bucket combine into
                        // one delegate.
                        if (item != null)
                        {
                            #region 處理 按照 enum 來存放的方式
                            ///每調用一次新增進去
                            item[eventNode.eventType] +=(BattleEventHandler)(()=>eventNode.OnEvent());
                            #endregion
                        }
                    }
                }
            }
        }

        private List<EnumArray<BattleEventToggleTime, BattleEventHandler>> eventTables = new List<EnumArray<BattleEventToggleTime, BattleEventHandler>>();

        public void DoAction(BattleEventToggleTime time)
        {
            for (int i = 0; i < eventTables.Count; i++)
            {
                var eventTable = eventTables[i];
                // Checked before each bucket, so once manager.BattleFSM.OnEvent is true this
                // bucket and all later ones are skipped.
                if (manager.BattleFSM.OnEvent) return ;
                #region 處理 按照 enum 來存放的方式
                eventTable[time]?.Invoke();
                #endregion
            }
        }

        public delegate void BattleEventHandler();
    }
}
