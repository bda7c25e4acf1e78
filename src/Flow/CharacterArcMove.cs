/*
 * Moves a character's model along a curved path that starts at its current position, passes
 * through a relay point and ends at a destination, using a DOTween sequence. The base class finds
 * the entity through the id from GetId and builds the path tween in GetValue. Start calls GetValue
 * and completes the action at once if no entity or model is found. Stop, Pause and Resume act on
 * the stored sequence, so they depend on Start having built it. The NPC subclass returns its npcId
 * field as the id, and the player subclass returns GameConfig.Player.
 */
using Artemis;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.Utility;
using Newtonsoft.Json;
using DG.Tweening;
using UnityEngine;


namespace Fenratro.Flow
{
    /// <summary>
    /// 角色弧線移動
    /// </summary>
    public abstract class CharacterArcMoveAction : RunnableAction
    {
        /// <summary>
        /// 目的地
        /// </summary>
        [InputField("目的地", required = false)]
        public Vector3 location;

        /// <summary>
        /// 中繼點
        /// </summary>
        [InputField("中繼點", required = false)]
        public Vector3 relayPoint;

        [InputField("持續時間", required = false)]
        public float duration;

        [JsonIgnore]
        public GameObject locationObj;

        [JsonIgnore]
        public GameObject relayPointObj;

        [JsonIgnore]
        public GameObject moveObj;

        [JsonIgnore]
        public Sequence sequence { get; private set; }

        /// <summary>
        /// 取得編號 (NPC => NPC 編號 , Player => Player)
        /// </summary>
        /// <returns>目標編號</returns>
        protected abstract string GetId();

        public override bool GetValue()
        {
            Entity entity = GetEntity(GetId());
            if (entity == null)
                return false;

            // The model comes from the entity's ObjectComponent. A missing component gives null
            // here, and the method then returns false.
            moveObj = entity.GetBaseComponent<ObjectComponent>()?.Model;

            if (moveObj == null) return false;

            // There are three control points in this order: the current position, relayPoint, then
            // location. With CatmullRom the curve passes through each of them in turn.
            Vector3[] points =
            {
                moveObj.transform.position,relayPoint,location
            };

            sequence = DOTween.Sequence();

            // Auto-kill releases the sequence once it finishes, and OnComplete runs when the path
            // ends. The final DOPath argument is the path resolution, which sets how finely each
            // curved segment is subdivided.
            sequence.SetAutoKill(true)
                .OnComplete(() => OnComplete())
                .Append(moveObj.transform.DOPath(points, duration, PathType.CatmullRom, PathMode.Full3D, 10));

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
            // Kill(true) completes the tween before killing it, which moves the model to the
            // destination and fires the sequence's OnComplete callback.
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
            return $"編號: {GetId()}, 中繼點: {relayPoint}, 目的地: {location}";
        }
    }
}

namespace Fenratro.Flow
{
    [Description("動作/移動及轉向/Npc弧線移動")]
    [MenuOrder(20910)]
    public class NpcArcMoveAction : CharacterArcMoveAction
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
    [MenuOrder(20911)]
    [Description("動作/移動及轉向/Player弧線移動")]
    public class PlayerArcMoveAction : CharacterArcMoveAction
    {

        /// <summary>
        /// 取的編號
        /// </summary>
        protected override string GetId() => GameConfig.Player;
    }
}
