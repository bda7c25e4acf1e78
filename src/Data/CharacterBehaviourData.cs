using Fenratro.Flow;
using MessagePack;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// An NPC behaviour's state in a save, made from its CharacterBehaviour row: where the NPC
    /// stands and faces, whether it turns to the player, and what its talk, animation and
    /// schedule are. The interaction graphs are not saved; Revert takes them from the row again.
    /// </summary>
    public class CharacterBehaviourData
    {
        public CharacterBehaviourData()
        {
        }

        public CharacterBehaviourData(CharacterBehaviour item)
        {
            Position = item.Position;
            Rotation = item.Rotation;
            IsTurn = item.IsTuen;
            TalkId = item.TalkId;
            Animation = item.Animation;
            SchedulerId = item.SchedulerId;
            Revert(item);
        }

        [IgnoreMember]
        [JsonIgnore]
        public string Id { get; set; }

        public Vector3 Position { get; set; }

        /// <summary>
        /// Euler angles in degrees.
        /// </summary>
        public Vector3 Rotation { get; set; }

        [IgnoreMember]
        [JsonIgnore]
        public Vector3 Forward => Quaternion.Euler(Rotation) * Vector3.forward;

        public bool IsTurn { get; set; }

        public string TalkId { get; set; }

        public string Animation { get; set; }

        public string SchedulerId { get; set; }

        [IgnoreMember]
        [JsonIgnore]
        public ClickType ClickType { get; set; }

        [IgnoreMember]
        [JsonIgnore]
        public string InteractiveName { get; set; }

        [IgnoreMember]
        [JsonIgnore]
        public BaseFlowGraph InteractiveEvent { get; set; }

        [IgnoreMember]
        [JsonIgnore]
        public BaseFlowGraph CreateCondition { get; set; }

        [IgnoreMember]
        [JsonIgnore]
        public BaseFlowGraph AppearCondition { get; set; }

        /// <summary>
        /// Takes the parts that a save does not keep from the row.
        /// </summary>
        public void Revert(CharacterBehaviour item)
        {
            Id = item.Id;
            ClickType = item.ClickType;
            InteractiveName = item.InteractiveName;
            InteractiveEvent = item.InteractiveEvent;
            CreateCondition = item.CreateCondition;
            AppearCondition = item.AppearCondition;
        }
    }
}
