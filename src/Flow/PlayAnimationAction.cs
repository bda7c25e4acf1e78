using System.Collections.Generic;
using System.Threading.Tasks;
using Artemis;
using Fenratro.Actor;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Flow
{
    /// <summary>
    /// How long a clip of PlayAnimationAction plays.
    /// </summary>
    public enum AnimationPlayType
    {
        /// <summary>
        /// Value times its length.
        /// </summary>
        Times,
        /// <summary>
        /// Value seconds.
        /// </summary>
        Duration,
        /// <summary>
        /// Until something else plays; the action goes on at once.
        /// </summary>
        Loop,
    }

    /// <summary>
    /// One clip of PlayAnimationAction.
    /// </summary>
    public class AnimationCilpInfo
    {
        public string ClipName;
        public AnimationPlayType PlayType = AnimationPlayType.Times;
        public float Value = 1;
    }

    /// <summary>
    /// Plays clips one after another on a character's actor and completes after the last; a clip
    /// that does not load, or whose play time is 0, is skipped.
    /// </summary>
    public abstract class PlayAnimationAction : RunnableAction
    {
        [InputField("動畫", required = true)]
        public List<AnimationCilpInfo> animationClipInfos = new List<AnimationCilpInfo>();

        [JsonIgnore]
        private ActorController actor;

        [JsonIgnore]
        private int run;

        protected abstract string GetId();

        protected abstract ActorController GetActor(Entity entity);

        public override bool GetValue()
        {
            Entity entity = GetEntity(GetId());
            actor = entity != null ? GetActor(entity) : null;
            if (actor == null || animationClipInfos == null || animationClipInfos.Count == 0)
                return false;
            Play(++run);
            return true;
        }

        private async void Play(int id)
        {
            for (int i = 0; i < animationClipInfos.Count; i++)
            {
                var info = animationClipInfos[i];
                var clip = info == null ? null : actor.GetAnimationClip(info.ClipName);
                if (clip == null)
                    continue;
                if (info.PlayType == AnimationPlayType.Loop)
                {
                    actor.PlayCustom(clip);
                    continue;
                }
                float time = info.PlayType == AnimationPlayType.Duration ? info.Value : clip.length * Mathf.Max(1f, info.Value);
                if (time <= 0)
                    continue;
                var playing = actor.PlayCustomAsync(clip, time);
                await playing;
                if (id != run || (playing is Task<bool> finished && !finished.Result))
                    return;
            }
            if (id == run)
                OnComplete();
        }

        public override void Stop()
        {
            run++;
            actor?.StopCustom();
        }
    }

    /// <summary>
    /// Plays clips on a townsperson.
    /// </summary>
    [Description("動作/NPC 播放動畫")]
    public class PlayNpcAnimationAction : PlayAnimationAction
    {
        [InputField("NPC 編號", required = true)]
        public string npcId;

        protected override string GetId() => npcId;

        protected override ActorController GetActor(Entity entity) => entity.GetComponent<NPCActorController>();
    }

    /// <summary>
    /// Plays clips on the player.
    /// </summary>
    [Description("動作/玩家 播放動畫")]
    public class PlayPlayerAnimationAction : PlayAnimationAction
    {
        protected override string GetId() => GameConfig.Player;

        protected override ActorController GetActor(Entity entity) => entity.GetComponent<MainActorController>();
    }
}
