/*
 * Moves a character to a position through its state machine of type T and can then turn it to a
 * set rotation; when moving is off, it can only turn. GetValue registers the action in a static
 * per-type table keyed by target id. Before that, it ends any earlier action for the same id by
 * snapping that action's model to its end position and rotation. When both flags are on, the
 * move's completion callback is DoTurnAction, so the turn runs after the move. pausedEventId
 * records the event in progress so that Resume can resend it. The NPC subclass targets npcId and
 * the player subclass targets GameConfig.Player.
 */
using Artemis;
using Fenratro.Data;
using Fenratro.FSM;
using Fenratro.Features;
using Fenratro.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.Flow
{
    public abstract class CharcaterSimpleTransformAction<T> : RunnableAction
        where T : GameStateMachine, IGameComponent
    {
        [InputField("位置", required = false)]
        public Vector3 position;

        [InputField("持續時間", required = true)]
        public float duration;

        [InputField("旋轉值", required = false)]
        public Vector3 rotation;

        [InputField("是否移動", required = true)]
        public bool isMove = true;

        [InputField("是否旋轉(如果勾了旋轉, 就是移動到定位後旋轉)", required = true)]
        public bool isRotate = true;
        /// <summary>
        /// 目前執行的Action
        /// </summary>
        [JsonIgnore]
        public static Dictionary<string, CharcaterSimpleTransformAction<T>> InRunnableActionList
                = new Dictionary<string, CharcaterSimpleTransformAction<T>>();

        [JsonIgnore] public GameObject Model = null;

        [JsonIgnore] protected GameStateMachine fsm;

        [JsonIgnore] public GameObject obj;



        [JsonIgnore] public string pausedEventId;

        /// <summary>
        /// 取得編號 (NPC => NPC 編號 , Player => Player)
        /// </summary>
        /// <returns>
        /// 目標編號
        /// </returns>
        protected abstract string GetId();

        public override bool GetValue()
        {
            if (!Application.isPlaying)
                return false;

            Entity entity = GetEntity(GetId());
            if (entity == null)
            {
                Debug.LogError("找不到 Entity : " + GetId());
                return false;
            }

            //執行特殊處理
            fsm = entity.GetComponent<T>();
            // Model is stored so that a later action on the same id can snap this model in
            // EnforceCompleted.
            Model = entity.GetBaseComponent<ObjectComponent>().Model;
            // Registration comes after fsm and Model are set, because a newer action on the same
            // id may call EnforceCompleted on this one, and that method uses both fields.
            CheckRunnableAction();

            if (isMove)
            {
                MoveEventArgs moveArgs = new MoveEventArgs()
                {
                    Mode = MoveMode.Position,
                    Position = position,
                    Duration = duration,
                    OnCompleted = isRotate ? new Action(DoTurnAction) : new Action(OnComplete)
                };
                // This is the same PATHMOVE event the path actions use, sent with Mode set to
                // Position and no path id.
                pausedEventId = "PATHMOVE"; //移動
                fsm.SendEvent(pausedEventId, moveArgs);
            }
            else
            {
                // With both flags off, the action completes immediately but still returns true.
                if (isRotate)
                    DoTurnAction();
                else
                    OnComplete();
            }

            return true;
        }
        private void DoTurnAction()
        {
            var args = new TrunEventArgs();
            // Converts the Euler rotation into a facing vector. For example, rotation (0, 90, 0)
            // turns forward (0, 0, 1) into about (1, 0, 0), so the character turns to face +X.
            args.Direction = Quaternion.Euler(rotation) * Vector3.forward;
            args.OnCompleted = new Action(OnComplete);
            // Recorded so that Resume after a pause resends TURN rather than PATHMOVE.
            this.pausedEventId = "TURN"; //轉向
            fsm.SendEvent("TURN", args);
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
            // Resends the last started event with null arguments instead of the original ones.
            fsm?.SendEvent(pausedEventId, null);
        }
        public override void Pause()
        {
            fsm?.SendEvent("FINISHED");
        }

        public void EnforceCompleted()
        {
            //把目標停止並設定為定位後的位置
            if (isMove)
                Model.transform.position = position;
            if (isRotate)
                Model.transform.localEulerAngles = rotation;
            fsm.SendEvent("FINISHED");
        }
        private void CheckRunnableAction()
        {
            string id = GetId();
            if (InRunnableActionList.ContainsKey(id))
            {
                //把目標停止並設定為定位後的位置
                var oldAction = InRunnableActionList[id];
                oldAction.EnforceCompleted();
                oldAction.OnComplete();
            }
            InRunnableActionList.Add(GetId(), this);
        }
        public override void OnComplete()
        {
            //移除執行成功
            InRunnableActionList.Remove(GetId());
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
            // The move line always appears; only the rotation label depends on isRotate.
            string transformStr = isRotate ? "旋轉" : string.Empty;

            return $"編號 : {GetId()}\n移動\n{transformStr}";
        }
    }
}

namespace Fenratro.Flow
{
    [MenuOrder(20900)]
    [Description("動作/移動及轉向/NPC 簡單移動 + 轉向")]
    public class NpcSimpleTransformAction : CharcaterSimpleTransformAction<Fenratro.FSM.NPC.NPCStateMachine>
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
    [MenuOrder(20901)]
    [Description("動作/移動及轉向/Player 簡單移動 + 轉向(限定演出用)")]
    public class PlayerSimpleTransformAction : CharcaterSimpleTransformAction<Fenratro.FSM.Player.PlayerStateMachine>
    {
        /// <summary>
        /// 取的編號
        /// </summary>
        protected override string GetId() => GameConfig.Player;
    }
}
