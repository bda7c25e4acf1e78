/*
 * Instantly places a character's model at a terrain-snapped position, sets its rotation, or both,
 * then makes the model active. All the work happens in one GetValue call, which finds the entity
 * through GetId: the NPC subclass returns npcId and the player subclass returns GameConfig.Player.
 * It returns false outside play mode or when no entity is found. It returns true when the entity
 * has no model, even though nothing moves.
 */
using Artemis;
using Fenratro.Features;
using Fenratro.Utility;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Flow
{
    /// <summary>
    /// vectorA + vectorB (大量)
    /// </summary>
    public abstract class CharaacterTransformAction : GameAction
    {
        [InputField("位置", required = false)]
        public Vector3 position;


        [InputField("旋轉", required = false)]
        public Vector3 rotation;

        [InputField("是否移動", required = true)]
        public bool isMove = true;

        [InputField("是否旋轉", required = true)]
        public bool isRotate = false;

        [JsonIgnore]
        public GameObject obj;

        /// <summary>
        /// 取得編號 (NPC => NPC 編號 , Player => Player)
        /// </summary>
        /// <returns>目標編號</returns>
        protected abstract string GetId();

        public override bool GetValue()
        {
            if (!Application.isPlaying) return false;

            Entity entity = GetEntity(GetId());
            if (entity == null) return false;

            GameObject target = entity.GetBaseComponent<ObjectComponent>()?.Model;

            if (target == null) return true;



            if (isMove)
            {
                // The position is passed through GameObjectOnTerrain.GetTerrainPoint first. It is
                // then applied as localPosition, so it is relative to the model's parent.
                target.transform.localPosition = GameObjectOnTerrain.GetTerrainPoint(position);
            }
            if (isRotate)
            {
                // rotation holds Euler angles in degrees. For example, (0, 90, 0) gives a quarter
                // turn about the Y axis, relative to the parent.
                target.transform.localRotation = Quaternion.Euler(rotation);
            }
            // The model is activated even when both isMove and isRotate are off.
            target.SetActive(true);

            return true;
        }

        public override string ToString()
        {
            // Each enabled flag adds a line break and a label after the id.
            string transformStr = isMove ? $"\n瞬移" : string.Empty;
            string rotationStr = isRotate ? $"\n瞬轉" : string.Empty;

            return $"編號: {GetId()} {transformStr} {rotationStr}";
        }
    }
}

namespace Fenratro.Flow
{
    [MenuOrder(20905)]
    [Description("動作/移動及轉向/NPC 瞬移 + 瞬轉")]
    public class NpcTransformAction : CharaacterTransformAction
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
    [MenuOrder(20906)]
    [Description("動作/移動及轉向/Player 瞬移 + 瞬轉(限定演出用)")]
    public class PlayerTransformAction : CharaacterTransformAction
    {
        /// <summary>
        /// 取的編號
        /// </summary>
        protected override string GetId() => GameConfig.Player;
    }
}
