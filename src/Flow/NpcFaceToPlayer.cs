/*
 * Turns an NPC to face toward or away from the player by sending a TURN event with a direction to
 * the NPC's state machine; the action finishes when that machine calls back. Start completes at
 * once when the game is not playing or the entity is missing. Stop and Pause send FINISHED, and
 * Resume resends TURN without arguments.
 */
using Artemis;
using Fenratro.FSM;
using Fenratro.Features;
using Fenratro.Utility;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Flow
{
    [MenuOrder(20904)]
    [Description("動作/移動及轉向/ＮＰＣ 面向or背向 Player")]
    public class NpcFaceToPlayer : RunnableAction
    {
        public enum FaceType
        {
            [DisplayName("面向")]
            FaceTo,
            [DisplayName("背向")]
            BackTo
        }

        [JsonIgnore]
        Fenratro.FSM.NPC.NPCStateMachine fsm;

        [InputField("NPC 編號", required = true)]
        public string id;

        [InputField("面向類型", required = true)]
        public FaceType type;

        public override bool GetValue()
        {
            if (!Application.isPlaying) return false;

            Entity entity = GetEntity(id);
            if (entity == null) return false;

            //執行特殊處理
            fsm = entity.GetComponent<Fenratro.FSM.NPC.NPCStateMachine>();
            //取得自己物件
            GameObject model = entity.GetBaseComponent<ObjectComponent>().Model;
            //取得目標位置
            GameObject playerModel = Game.EntityManager.GetPlayerEntity().GetBaseComponent<ObjectComponent>().Model;
            //轉向角度
            int angle = type == FaceType.FaceTo ? 1 : -1;
            // 轉向方向
            Vector3 direction = (playerModel.transform.localPosition - model.transform.localPosition) * angle;


            TrunEventArgs trunEventArgs = new TrunEventArgs
            {
                Direction = direction,
                OnCompleted = () => OnComplete()
            };

            // 轉向
            fsm.SendEvent("TURN", trunEventArgs);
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
            fsm?.SendEvent("TURN", null);
        }
        public override void Pause()
        {
            fsm?.SendEvent("FINISHED");
        }

        public override string ToString()
        {
            string result = EnumDisplayName.GetEnumDisplayName(typeof(FaceType), type.ToString("g"));
            return $"編號: {id}\n{result}玩家";
        }
    }
}
