/*
 * Turns animation events into sound requests. AudioEventNode sends a SoundEventArgs built from its
 * clip path and delay. BattleAudioEventNode looks up the voice lines of the battle unit that owns
 * the animated object and sends a BattleVoiceEventArgs. Neither node plays audio itself: both hand
 * the request to Game.Event.Send, and whoever receives it does the playback.
 */
using UnityEngine;
using Newtonsoft.Json;
using Fenratro.Events;
using Fenratro.Battle;
using Fenratro.Utility;
using Fenratro.Data;
using Fenratro.Flow;

namespace Fenratro.Animation
{
    [EventNode("播放音效")]
    public class AudioEventNode : AnimatorEventNode
    {
        [InputField("延遲", true)]
        public float delay = 0;

        public string clipPath = string.Empty;

        [JsonIgnore]
        public AudioClip clip = null;

        public override void Execute()
        {
            base.Execute();
        }

        public override void Execute(GameObject parent)
        {
            // Unity's bool conversion is false for a missing or destroyed object, so in that case
            // no event is sent.
            if (!parent) return;
            base.Execute(parent);

            // Volume is fixed at 1; only the path and the delay come from the node's settings.
            SoundEventArgs args = new SoundEventArgs
            {
                Parent = parent,
                SoundPath = clipPath,
                Delay = delay,
                SoundVolume = 1
            };

            Game.Event.Send(args);
        }
    }

    [EventNode("播放技能語音 (戰鬥)")]
    public class BattleAudioEventNode : AnimatorEventNode
    {
        public enum BattleVoiceType
        {
            [DisplayName("短")]
            Short,
            [DisplayName("長")]
            Long
        }
        [InputField("聲音類型", true)]
        public BattleVoiceType voiceType = BattleVoiceType.Short;

        public override void Execute(GameObject parent)
        {
            if (!parent) return;
            base.Execute(parent);

            // Searches this object and then its parents; without a WuxiaUnit the method returns
            // before anything is sent.
            WuxiaUnit unit = parent.GetComponentInParent<WuxiaUnit>();

            if (unit == null) return;

            var args = new BattleVoiceEventArgs
            {
                Parent = parent,
                IsLong = voiceType == BattleVoiceType.Long
            };

            var nv = Game.Data.Get<NpcVoice>(unit.UnitID);
            // When the unit has no NpcVoice entry, Voices keeps its default, and the event is
            // still sent with the unit's gender and age group.
            if(nv!=null)
            {
                args.Voices = args.IsLong ? nv.SkillLongVoice : nv.SkillShortVoice;
            }

            args.Gender = unit.Gender;
            args.AgeGroup = unit.AgeGroup;

            Game.Event.Send(args);
        }
    }
}
