/*
 * Plays a battle voice line for a unit. The handler first raises BattleVoicePostProcess with the
 * event, then picks a clip name. The name is either taken at random from the event's voice list or
 * built from gender, age group and a short or long style. The music player then plays the
 * formatted skill voice path attached to the given parent at the configured volume.
 */
using Fenratro.Data;
using Fenratro.Events;
using Fenratro.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.Events
{
    /// <summary>
    /// 戰鬥語音事件參數
    /// </summary>
    public class BattleVoiceEventArgs : EventArgs
    {
        /// <summary>
        /// 語音相對
        /// </summary>
        public GameObject Parent;
        /// <summary>
        /// 單位編號
        /// </summary>
        public string UnitId;
        /// <summary>
        /// 性別
        /// </summary>
        public Gender Gender;
        /// <summary>
        /// 年紀
        /// </summary>
        public AgeGroup AgeGroup;
        /// <summary>
        /// 是否長音
        /// </summary>
        public bool IsLong;
        /// <summary>
        /// 聲音編號
        /// </summary>
        public List<string> Voices;
    }

    /// <summary>
    /// 戰鬥語音事件處理器
    /// </summary>
    public class BattleVoiceEventHandler : GlobalEventHandler<BattleVoiceEventArgs>
    {
        /// <summary>
        /// 戰鬥語音后處理
        /// </summary>
        public event Action<BattleVoiceEventArgs> BattleVoicePostProcess;

        private IResourceProvider resource;

        /// <summary>
        /// 構造戰鬥語音事件處理器
        /// </summary>
        /// <param name="router">事件路由器</param>
        /// <param name="resource">資源提供器</param>
        public BattleVoiceEventHandler(EventRouter router, IResourceProvider resource) : base(router)
        {
            this.resource = resource;
        }

        /// <summary>
        /// 處理戰鬥語音
        /// </summary>
        /// <param name="e">戰鬥語音事件</param>
        public override void OnEvent(BattleVoiceEventArgs e)
        {
             BattleVoicePostProcess?.Invoke(e);

            // Post-process listeners have already run by this point, even when no name is found.
            string Name = getVoice(e.Voices, e.IsLong, e.Gender, e.AgeGroup);
            // Only a null or empty entry in the supplied list can produce an empty name; the
            // generated form always has text.
            if (Name.IsNullOrEmpty())
            {
                Logger.Log(e.UnitId + " 找不到長音或短音的聲音 !!", Logger.LogLevel.ERROR);
                return;
            }
            SoundEventArgs soundevent = new SoundEventArgs()
            {
                SoundPath = string.Format(GameConfig.SkillVoicePath, Name),
                Parent = e.Parent,
                SoundVolume = GameConfig.SoundVolume,
            };
            Game.MusicPlayer.PlaySound(soundevent);
        }

        private string getVoice(List<string> voices , bool isLong ,Gender gender , AgeGroup agegroup = AgeGroup.Youth)
        {
            string name = string.Empty;
            if (voices == null || voices.Count == 0)
            {
                // Example: female, age group value 2, long voice and roll 3 give "f02_L03". The
                // integer Random.Range excludes its upper bound, so the roll is 1 to 3.
                string sex = gender == Gender.Male ? "m" : "f";
                AgeGroup age = agegroup;
                int randomNum = UnityEngine.Random.Range(1, 4);

                if (isLong)
                    name = string.Format("{0}{1:00}_L{2:00}", sex, (int)age, randomNum);
                else
                    name = string.Format("{0}{1:00}_S{2:00}", sex, (int)age, randomNum);
            }
            else
            {
                // The upper bound is exclusive, so the index always falls inside the non-empty
                // list.
                int randomNum = UnityEngine.Random.Range(0, voices.Count);
                name = (voices[randomNum]);
            }
            return name;
        }
    }
}
