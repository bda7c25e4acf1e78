/*
 * Plays the inherited effect only when the ground under the player matches the chosen type. Water
 * matches when the collider of the closest hit is on the Water layer; normal ground matches
 * otherwise. Without a player state machine, the node compares against a static test type instead.
 */
using UnityEngine;
using static Fenratro.Components.GameCamera;
using Fenratro.FSM.Player;
using Fenratro.Utility;
using Fenratro.Flow;

namespace Fenratro.Animation
{
    [EventNode("播放特效 (地板類型)")]
    public class GroundConditionEffectNode : EffectEventNode
    {
        public enum GroundType
        {
            [DisplayName("預設地板")]
            Normal,

            [DisplayName("水面")]
            Water,
        }

        [InputField("地板類型", false)]
        public GroundType groundType;

        static GroundType testGroundType = GroundType.Normal;
        static int waterLayer;

        static GroundConditionEffectNode()
        {
            // Resolved once per type. If no layer is named Water this is -1, so Normal nodes
            // always pass and Water nodes never do.
            waterLayer = LayerMask.NameToLayer("Water");
        }

        public override void Execute(GameObject parent)
        {
            PlayerStateMachine p = Game.EntityManager.GetComponent<PlayerStateMachine>(GameConfig.Player);

            if (p == null)
            {
                // testGroundType starts as Normal, so without a player only Normal nodes fire
                // unless that field is changed.
                if (testGroundType == groundType)
                {
                    base.Execute(parent);
                }
                return;
            }

            Collider c = p.ClosetHit.collider;

            // No collider under the player means no effect of either ground type.
            if (c == null) return;

            switch (groundType)
            {
                case GroundType.Normal:
                    if (c.gameObject.layer != waterLayer)
                    {
                        base.Execute(parent);
                    }
                    break;
                case GroundType.Water:
                    if (c.gameObject.layer == waterLayer)
                    {
                        base.Execute(parent);
                    }
                    break;
                default:
                    break;
            }
        }



    }
}
