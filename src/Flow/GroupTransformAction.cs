/*
 * Places several entities in one step. For each entry in infos, the entity with that id has its
 * model moved to the terrain-snapped position, given the rotation, and activated if inactive. The
 * model comes from TargetComponent, and entries whose model is null are skipped. Returns false
 * only outside play mode.
 */
using Fenratro.Utility;
using Fenratro.Features;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.Flow
{
    /// <summary>
    /// 一次定位多個物體
    /// </summary>
    [MenuOrder(20909)]
    [Description("動作/移動及轉向/一次定位多個 NPC (限定演出用)")]
    public class GroupTransformAction : GameAction
    {
        /// <summary>
        /// transform 資訊
        /// </summary>
        public class TransformInfo
        {
            [DisplayName("編號")]
            public string id;

            [DisplayName("位置")]
            public Vector3 position;

            [DisplayName("旋轉值")]
            public Vector3 rotation;

            /// <summary>
            /// Excluded from JSON and not read by GetValue.
            /// </summary>
            [DisplayName("位置資訊")]
            [JsonIgnore]
            public GameObject location;
        }

        [InputField("位置資訊", required = false)]
        public List<TransformInfo> infos = new List<TransformInfo>();

        public override bool GetValue()
        {
            if (!Application.isPlaying)
                return false;

            for (int i = 0; i < infos.Count; i++)
            {
                TransformInfo info = infos[i];
                Artemis.Entity entity = GetEntity(info.id);
                GameObject model = entity.GetBaseComponent<TargetComponent>()?.Model;
                if (model != null)
                {
                    // Position and rotation are set as local values, relative to each model's
                    // parent; the rotation is in Euler degrees.
                    model.transform.localPosition = GameObjectOnTerrain.GetTerrainPoint(info.position);
                    model.transform.localEulerAngles = info.rotation;
                    if (!model.activeSelf)
                    {
                        model.SetActive(true);
                    }
                }
            }

            return true;
        }
    }
}
