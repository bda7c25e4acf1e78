/*
 * Tweens a GameObject to a world position, a rotation, or both, using a DOTween sequence. When
 * both are on it moves first and turns afterwards, and it completes the action when the sequence
 * ends. Subclasses only choose the object: an event cube's model, the main camera, or an NPC's
 * model. Start completes at once when there is no object, while Stop, Pause and Resume act on the
 * sequence built in GetValue. The event cube subclass also writes the final position and rotation
 * back into its game data entry when it completes.
 */
using Artemis;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.Utility;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Flow
{
    /// <summary>
    /// 物體移動+旋轉
    /// </summary>
    public abstract class ObjectTransformAction : RunnableAction
    {
        [InputField("位置", required = false)]
        public UnityEngine.Vector3 position;

        [InputField("移動持續時間", required = true)]
        public float moveDuration;

        [InputField("旋轉", required = false)]
        public Vector3 rotation;

        [InputField("是否移動", required = true)]
        public bool isMove = true;

        [InputField("是否旋轉", required = true)]
        public bool isRotate = false;

        [InputField("旋轉持續時間", required = true)]
        public float rotateDuration;

        /// <summary>
        /// 物體的連續移動 + 旋轉
        /// </summary>
        [JsonIgnore]
        protected Sequence sequence;

        /// <summary>
        /// 要操作的物體
        /// </summary>
        /// <returns></returns>
        protected abstract GameObject GetObject();

        /// <summary>
        /// Builds the sequence: the move, then the turn, each when switched on; the action
        /// completes when the sequence ends. False when there is no object to move.
        /// </summary>
        public override bool GetValue()
        {
            // GetObject is not called outside play mode, so subclass lookups only run while the
            // game is playing.
            GameObject obj = Application.isPlaying ? GetObject() : null;
            if (obj == null)
                return false;

            sequence = DOTween.Sequence();
            // Append queues tweens one after another, so with both flags on, the rotation starts
            // only after the move ends.
            if (isMove)
                sequence.Append(obj.transform.DOMove(position, moveDuration));
            if (isRotate)
                sequence.Append(obj.transform.DORotate(rotation, rotateDuration));
            sequence.OnComplete(OnComplete);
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
            // Kill(true) completes the sequence before killing it, so the object jumps to its end
            // state and OnComplete runs.
            sequence.Kill(true);
        }
        public override void Pause()
        {
            sequence.Pause();
        }
        public override void Resume()
        {
            sequence.Play();
        }
        public override string ToString()
        {
            string moveStr = isMove ? $"\n{moveDuration}秒移動到{position}" : string.Empty;
            moveStr += isRotate ? $"\n{rotateDuration}秒旋轉到{rotation}" : string.Empty;

            return moveStr;
        }

    }
}

namespace Fenratro.Flow
{
    [MenuOrder(20907)]
    [Description("動作/移動及轉向/EventCube 移動 + 旋轉")]
    public class EventCubeTransformAction : ObjectTransformAction
    {
        /// <summary>
        /// 事件格子編號
        /// </summary>
        [InputField("EventCube編號", required = true)]
        public string evnetCubeId;

        [JsonIgnore]
        private GameObject model;

        protected override GameObject GetObject()
        {
            if (string.IsNullOrEmpty(evnetCubeId))
                return null;

            // model is cleared before the lookup, so a failed lookup leaves OnComplete nothing to
            // save instead of a model from an earlier run.
            model = null;

            Entity entity = GetEntity(evnetCubeId);
            if (entity == null)
                return null;

            model = entity.GetComponent<EventCubeComponent>()?.Model;

            return model;
        }

        public override void OnComplete()
        {
            base.OnComplete();
            // Null when the lookup failed; in that case no game data is written.
            if (model == null) return;

            //寫入資料庫中
            EventCubeData evnetCubeData = Game.GameData.EventCube[evnetCubeId];
            evnetCubeData.Position = model.transform.position;
            evnetCubeData.Rotation = model.transform.localEulerAngles;
        }

        public override string ToString()
        {
            return "編號: " + evnetCubeId + base.ToString();
        }
    }
    [MenuOrder(20908)]
    [Description("動作/移動及轉向/Camera 移動 + 旋轉")]
    public class CameraTransformAction : ObjectTransformAction
    {
        public int fieldOfView = 45;
        public override bool GetValue()
        {
            if (!Application.isPlaying) return false;

            // The result of the base GetValue is returned unchanged.
            bool status = base.GetValue();

            return status;
        }

        protected override GameObject GetObject()
        {
            // Targets the main camera's own object, so the tween moves and rotates the camera
            // itself.
            return Game.MainCamera.gameObject;
        }

        public override string ToString()
        {
            return "攝影機" + base.ToString();
        }
    }
}

namespace Fenratro.Flow
{
    [MenuOrder(20907)]
    [Description("動作/移動及轉向/NPC 移動 + 旋轉")]
    public class NPCTransformAction : ObjectTransformAction
    {
        /// <summary>
        /// NPC編號
        /// </summary>
        [InputField("NPC編號", required = true)]
        public string npcId;

        protected override GameObject GetObject()
        {
            if (string.IsNullOrEmpty(npcId))
                return null;

            Entity entity = GetEntity(npcId);
            if (entity == null)
                return null;

            // The model comes from NpcComponent, whereas the character actions read it from
            // ObjectComponent.
            return entity.GetComponent<NpcComponent>()?.Model;
        }

        public override string ToString()
        {
            return "編號: " + npcId + base.ToString();
        }
    }
}
