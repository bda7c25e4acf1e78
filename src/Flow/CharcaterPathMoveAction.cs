/*
 * Makes a character follow a named path over a set duration by sending a PATHMOVE event, with the
 * path id, to the entity's state machine of type T. A static table per closed generic type holds
 * at most one running action per target id. Starting a new action on the same id first forces the
 * older one to finish and complete, which removes its entry. OnComplete removes the entry and
 * invokes the completion callback, and Reset empties the table. Stop and Pause both send FINISHED,
 * and Resume sends PATHMOVE again without arguments.
 */
using Artemis;
using Fenratro.Data;
using Fenratro.FSM;
using Fenratro.Features;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.Flow
{
    public abstract class CharacterPathMoveAction<T> : RunnableAction
        where T : GameStateMachine, IGameComponent
    {

        [InputField("路徑編號", required = true)]
        public string pathId;

        [InputField("持續時間", required = true)]
        public float duration;

        /// <summary>
        /// 目前執行的Action
        /// </summary>
        [JsonIgnore]
        public static Dictionary<string, CharacterPathMoveAction<T>> InRunnableActionList
            = new Dictionary<string, CharacterPathMoveAction<T>>();

        [JsonIgnore] protected GameStateMachine fsm;

        /// <summary>
        /// 取得編號 (NPC => NPC 編號 , Player => Player)
        /// </summary>
        /// <returns>
        /// 目標編號
        /// </returns>
        protected abstract string GetId();

        public override bool GetValue()
        {
            if (!Application.isPlaying) return false;

            Entity entity = GetEntity(GetId());
            if (entity == null) return false;
            // An empty pathId fails before the action is registered, so Start completes it at
            // once.
            if (string.IsNullOrEmpty(pathId)) return false;

            //執行特殊處理
            CheckRunnableAction();

            // OnComplete is handed to the state machine as the completion callback, so the action
            // finishes when the move ends.
            MoveEventArgs moveEventArgs = new MoveEventArgs()
            {
                Mode = MoveMode.Path,
                PathId = pathId,
                Duration = duration,
                OnCompleted = new Action(OnComplete),
            };

            // fsm is kept so that Stop, Pause and Resume later reach the same state machine.
            fsm = entity.GetComponent<T>();
            fsm.SendEvent("PATHMOVE", moveEventArgs);

            return true;
        }
        public override void Start()
        {
            if (!GetValue())
            {
                OnComplete();
            }
        }
        public override void Stop()
        {
            fsm?.SendEvent("FINISHED");
        }
        public override void Resume()
        {
            fsm?.SendEvent("PATHMOVE", null);
        }
        public override void Pause()
        {
            fsm?.SendEvent("FINISHED");
        }
        public void EnforceCompleted()
        {
            fsm.SendEvent("FINISHED");
        }
        private void CheckRunnableAction()
        {
            string id = GetId();
            if (InRunnableActionList.ContainsKey(id))
            {
                //把目標停止並設定為定位後的位置
                var oldAction = InRunnableActionList[id];
                // The old action is stopped and then completed. Its OnComplete removes its own
                // entry, and this must happen before the Add below, or Add would throw for the
                // duplicate key.
                oldAction.EnforceCompleted();
                oldAction.OnComplete();
            }
            InRunnableActionList.Add(GetId(), this);
        }
        public override void OnComplete()
        {
            //移除執行成功
            InRunnableActionList.Remove(GetId());
            // The callback is skipped when null.
            onCompleted?.Invoke();
        }
        public override void Reset()
        {
            // Clears the shared table for every target of this generic type, not just this
            // action's entry.
            InRunnableActionList.Clear();
        }
        public override string ToString()
        {
            return $"編號: {GetId()}\n路徑移動: {pathId}";
        }
    }
}

namespace Fenratro.Flow
{
    [MenuOrder(20902)]
    [Description("動作/移動及轉向/NPC 路徑移動")]
    public class NpcPathMoveAction : CharacterPathMoveAction<Fenratro.FSM.NPC.NPCStateMachine>
    {
        /// <summary>
        /// NPC 編號
        /// </summary>
        [InputField("NPC 編號", required = true)]
        public string npcId;

        /// <summary>
        /// 取的編號
        /// </summary>
        protected override string GetId() => npcId;
    }
}

namespace Fenratro.Flow
{
    [MenuOrder(20903)]
    [Description("動作/移動及轉向/Player 路徑移動(限演出使用)")]
    public class PlayerPathMoveAction : CharacterPathMoveAction<Fenratro.FSM.Player.PlayerStateMachine>
    {
        /// <summary>
        /// 取的編號
        /// </summary>
        protected override string GetId() => GameConfig.Player;
    }
}
