/*
 * Describes one effect spawn triggered from an animation and hands it off as an EffectEventArgs.
 * Every serialized setting is copied into the event and sent through Game.Event.Send, with the
 * animated object as Source. These settings are the prefab, parent path, offset, rotation, scale,
 * lifetime and the battle and summon flags. AnimalEffectPoint is a component that maps an
 * AnimalAttachPoint value to one of four assigned transforms.
 */
using Newtonsoft.Json;
using UnityEngine;
using Fenratro.Events;
using Fenratro.Data.Converter;
using Fenratro.Flow;

namespace Fenratro.Animation
{

    [EventNode("播放特效")]
    public class EffectEventNode : AnimatorEventNode
    {
        public string prefabName = string.Empty;

        public string relativePath = string.Empty;

        /// <summary>
        /// Position, rotation and scale are written to JSON through ShortVector3JsonConverter
        /// instead of the default Vector3 serialization.
        /// </summary>
        [JsonConverter(typeof(ShortVector3JsonConverter))]
        public Vector3 position = Vector3.zero;

        [JsonConverter(typeof(ShortVector3JsonConverter))]
        public Vector3 rotation = Vector3.zero;

        [JsonConverter(typeof(ShortVector3JsonConverter))]
        public Vector3 scale = Vector3.one;

        [InputField("生存時間\n0 = Loop", true)]
        public float timeout = 1;

        [InputField("只產生在選擇的部隊上", false)]
        public bool onlySelect = false;

        [InputField("不黏在父物件上", true)]
        public bool ignoreParent = false;

        [InputField("忽略父物件的旋轉", true)]
        public bool ignoreParentRotation = false;

        [InputField("[戰鬥] 是否產生在目標上", true)]
        public bool isOnTarget = false;

        [InputField("[戰鬥] 發射特效", true)]
        public bool isEmitter = false;

        public AnimalAttachPoint parentAttachPoint;

        public string attachPointPath = null;

        public AnimalAttachPoint targetAttachPoint;

        [InputField("[戰鬥] 發射反向", true)]
        public bool isEmitReverse = false;
        [InputField("[戰鬥] 發射物件前方朝目標骨架", true)]
        public bool isEmitForward = false;
        [InputField("[招喚] 顯示招喚物", false)]
        public bool isShowSumon = false;

        [JsonIgnore]
        GameObject editableObject = null;
        [JsonIgnore]
        GameObject prefabObject = null;
        [JsonIgnore]
        Transform attachPoint = null;

        [JsonIgnore]
        System.Type enumType = null;
        [JsonIgnore]
        string[] names = null;
        [JsonIgnore]
        int[] values = null;
        [JsonIgnore]
        int animParentAttachPoint = 0;
        [JsonIgnore]
        int animTargetAttachPoint = 0;

        private const string PrefixLinkName = "Link{0:000}";

        public override void Execute()
        {
            // Because Execute(GameObject) is virtual, a subclass override such as
            // GroundConditionEffectNode's runs here too. When it does not, the effect is still
            // sent, with a null Source.
            Execute(null);
        }

        public override void Execute(GameObject parent)
        {
            // There is no parent check in this method, so the event is sent even when parent is
            // null or destroyed.
            base.Execute(parent);

            EffectEventArgs args = new EffectEventArgs
            {
                Source = parent,
                Duration = timeout,
                PrefabPath = prefabName,
                Position = position,
                Rotation = rotation,
                Scale = scale,
                ParentPath = relativePath,
                OnlySelect = onlySelect,
                IgnoreParent = ignoreParent,
                IgnoreParentRotation = ignoreParentRotation,
                IsOnTarget = isOnTarget,
                IsEmitter = isEmitter,
                IsEmitReverse = isEmitReverse,
                IsEmitForward = isEmitForward,
                AttachPointPath = attachPointPath,
                ParentAttachPoint = parentAttachPoint,
                TargetAttachPoint = targetAttachPoint,
                IsShowSumon = isShowSumon
            };

            Game.Event.Send(args);
        }
    }


    public class AnimalEffectPoint : MonoBehaviour
    {
        public Transform Head;   //JUSTIFY : 動物頭附著點;
        public Transform Body;   //JUSTIFY : 動物身體附著點
        public Transform Foot;   //JUSTIFY : 動物腳附著點
        public Transform Top; //JUSTIFY : 動物天空附著點 (頭頂上方)

        /// <summary>
        /// Returns the transform that matches the requested point; for example, Foot gives the Foot
        /// field. It falls back to this component's own transform in two cases: when the matching
        /// field is unassigned or destroyed (Unity's null check), or when the value matches none of
        /// the four cases.
        /// </summary>
        public Transform GetAttachPointTransform(AnimalAttachPoint point)
        {
            Transform attachPoint = null;
            switch (point)
            {
                case AnimalAttachPoint.Head:
                    attachPoint = Head;
                    break;
                case AnimalAttachPoint.Body:
                    attachPoint = Body;
                    break;
                case AnimalAttachPoint.Foot:
                    attachPoint = Foot;
                    break;
                case AnimalAttachPoint.Top:
                    attachPoint = Top;
                    break;
            }

            return attachPoint != null ? attachPoint : transform;
        }
    }

}
