/*
 * Drives one conversation on the UITalk view. SetFirstTalk resolves the first talk whose condition
 * holds, following FailTalk fallbacks, and shows it. Each confirm then runs the current talk's
 * behaviour and collects the satisfied entries of its NextTalk list. It then shows the next
 * message, shows the option list, or hides the view when nothing qualifies. The current talk and
 * the satisfies list are state shared by these steps and are cleared on hide. For dialog lines it
 * also loads the speaker's half portrait, places a speech bubble over the speaker and plays the
 * talk's animation.
 */
using Artemis;
using Fenratro.Data;
using Fenratro.Flow;
using Fenratro.Global;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.UI
{
    public class CtrlTalk : CtrlFrom
    {
        /// <summary>
        /// The talk on screen. Its NextTalk and NextTalkType decide what follows it, and
        /// OptionEnterNextTalk replaces it with the chosen option before advancing.
        /// </summary>
        private Talk current = null;

        /// <summary>
        /// Resolved successors of current, sorted by MessageType in descending order so option
        /// entries come first. Option button i therefore maps to satisfies[i].
        /// </summary>
        private List<Talk> satisfies = new List<Talk>();

        /// <summary>
        /// Path format for portrait resources: the portrait name, then a suffix. With portrait A01
        /// and suffix "_General" it yields Image/HalfProtrait/A01_General.png.
        /// </summary>
        private const string halfProtraitPath = "Image/HalfProtrait/{0}{1}.png";
        private const int optionMaxCount = 4;
        private UITalk view;
        /// <summary>
        /// -1 means no option is chosen. The view's button handler sets it, and it is reset after
        /// each option advance.
        /// </summary>
        private int optionIndex = -1;

        public int OptionIndex { set => optionIndex = value; }

        /// <summary>
        /// 是否為選項
        /// </summary>
        public bool IsOption = false;
        private bool isFinish = true;
        PlayNpcAnimationAction action;

        public CtrlTalk(UITalk view)
        {
            this.view = view;
        }

        /// <summary>
        /// 敘述的確定鍵
        /// </summary>
        public void MessageEnterNextTalk()
        {
            // Clears the speech bubble, runs the current talk's behaviour, then refills satisfies.
            // An empty result ends the conversation.
            this.UI.SetSpeechBubble(null, 0, false);
            current?.Behaviour?.GetValue();
            CheckNextTalkCondition();
            if (satisfies.Count == 0)
            {
                HideView();
            }
            else
            {
                Next();
            }
        }

        /// <summary>
        /// 選項的確定鍵
        /// </summary>
        public void OptionEnterNextTalk()
        {
            // Both guards make the call a no-op until a valid index arrives. For example, index 2
            // with only two satisfied entries is ignored.
            if (optionIndex == -1) return;
            if (satisfies.Count - 1 < optionIndex) return;

            // The chosen option becomes current, so its own behaviour and NextTalk drive the next
            // step instead of those of the talk that offered the choice.
            current = satisfies[optionIndex];
            MessageEnterNextTalk();
            optionIndex = -1;
            
        }

        private void HideView()
        {

            current = null;
            satisfies.Clear();
            view.Hide();
        }

        /// <summary>
        /// 設定該次對話， 僅用於觸發型對話
        /// </summary>
        /// <param name="talk"></param>
        public void SetFirstTalk(Talk talk)
        {
            // Null when neither the talk nor any talk in its FailTalk chain passes its condition.
            Talk next = CheckTalkCondition(talk);
            if (next == null)   HideView();
            else SetMessageView(next);
        }

        private void Next()
        {
            // The kind of the next step comes from the talk being left, not from the entries in
            // satisfies. A message step shows only the first satisfied entry.
            switch (current.NextTalkType)
            {
                case TalkType.Message:
                    SetMessageView(satisfies[0]);
                    break;
                case TalkType.Option:
                    SetOptionView(satisfies);
                    break;
                default:
                    break;
            }
        }

        private void SetMessageView(Talk talk)
        {
            if (talk == null) return;
            // Relies on enum order: Option and every value after it count as options and are
            // refused here.
            if (talk.MessageType >= MessageType.Option)
            {
                Logger.Log(string.Format("走錯路, 遇到鬼, {0}這句對話不是Message, 是Option??", talk.Id)
                , Logger.LogLevel.ERROR);
                return;
            }

            

            var info = new MessageInfo();
            if (talk.MessageType == MessageType.Dialog)
            {
                if (talk.Talker != null)
                {
                    var ext = GameData.Exterior[talk.Talker.ExteriorId];
                    if (ext != null)
                    {
                        if (ext.IsShowProtrait)
                        {
                            // The emotion name from ToString("g") becomes the file suffix, so each
                            // emotion needs its own portrait file.
                            var path = string.Format(halfProtraitPath, ext.Protrait, "_" + talk.EmotionType.ToString("g"));

                            info.HalfProtrait = Resource.Load<Sprite>(path);
                            if(info.HalfProtrait == null)
                            {
                                Debug.Log($"外觀編號 : {ext.Id} 立繪找不到");
                            }
                        }
                        info.FullName = ext.SurName + ext.Name;
                        SetTalkEffect(talk.Talker.Id, ext);
                    }
                    
                }
                else
                {
                    info.Message = "ERROR: 去填了TalkerId再來";
                }


            }
            // Placeholders are expanded for every message type, including narration that gets no
            // portrait or name.
            info.Message = ReplaceMessage(talk.Message);
            view.UpdateMessage(info);
            // Set only after the view is updated, so PlayTalkerAnimation reads the new talk.
            current = talk;
            PlayTalkerAnimation();
        }

        private void SetOptionView(List<Talk> list)
        {
            var info = new OptionInfo();
            for (int i = 0; i < list.Count; i++)
            {
                // Non-option entries are skipped, so the option texts line up with the front of
                // the sorted satisfies list.
                if (list[i].MessageType >= MessageType.Option) info.Options.Add(ReplaceMessage(list[i].Message));
            }

            // The option panel shows the player's portrait with the General emotion.
            var ext =  GameData.Exterior[GameConfig.Player];
            var path = string.Format(halfProtraitPath, ext.Protrait, "_" + EmotionType.General.ToString());
            info.PlayerHalfProtrait = Resource.Load<Sprite>(path);
            if (info.PlayerHalfProtrait == null)
            {
                Debug.Log($"外觀編號 : {ext.Id} 立繪找不到");
            }

            view.UpdateOption(info);
        }

        private void CheckNextTalkCondition()
        {
            satisfies.Clear();
            // Each successor is resolved through its FailTalk chain. A chain with no passing talk
            // adds nothing.
            for (int i = 0; i < current.NextTalk.Count; i++)
            {
                Talk next = CheckTalkCondition(current.NextTalk[i]);
                if (next != null) satisfies.Add(next);
            }
            // The negated comparison sorts in descending order of MessageType.
            satisfies.Sort((a, b) => { return -((int)a.MessageType).CompareTo((int)b.MessageType); });
        }

        private Talk CheckTalkCondition(Talk talk)
        {
            var count = 0;
            Talk first = talk;
            Talk res = null;

            // Walks FailTalk links until it finds a talk with no condition or a true condition.
            // The 500-step cap stops a looping chain: it logs and returns null.
            while (res == null)
            {
                count++;
                if (count > 500)
                {
                    Debug.Log("卡在判斷對話條件的迴圈中.....");
                    break;
                }

                if (first == null) break;
                bool condition = first.Condition == null || first.Condition.GetValue<bool>();
                if (condition)
                {
                    res = first;
                    break;
                }
                first = first.FailTalk;
            }
            return res;
        }

        private string ReplaceMessage(string str)
        {
            // The Replace(true) extension runs only when a brace is present. Other strings pass
            // through unchanged.
            if (str.Contains("{") || str.Contains("}")) return str.Replace(true);
            else return str;
        }

        public void HideTalkEffect()
        {
            this.UI.SetSpeechBubble(null, 0, false);
        }

        private void SetTalkEffect(string Id, CharacterExteriorData talker)
        {
            GameObject obj = null;
            // In battle, the first unit with the talker id gets the bubble and the camera is
            // retargeted to it. Outside battle, the entity's model is used. If no object is found,
            // the bubble is hidden; otherwise its offset comes from the exterior's Height.
            if (GameGlobal.IsInBattle)
            {
                if(Game.BattleStateMachine != null)
                {
                    List<Battle.WuxiaUnit> unit = Game.BattleStateMachine.BattleManager.GetUnitsById(Id);
                    if(unit != null && unit.Count > 0)
                    {
                        obj = unit[0].gameObject;

                        //視野中心到說話中心
                        Game.MainCamera.Target = obj.transform; 
                    }
                }
            }
            else
            {
                Entity entity = EntityManager.GetEntity(Id);
                if (entity != null)
                {
                    obj = entity.GetBaseComponent<Features.ObjectComponent>().Model;
                }
            }

            if (obj == null) this.UI.SetSpeechBubble(null, 0, false);
            else this.UI.SetSpeechBubble(obj.transform, talker.Height);

        }

        private void PlayTalkerAnimation()
        {
            // Needs both an animation name and a talker id; otherwise nothing plays.
            if (String.IsNullOrEmpty(current?.Animation) || String.IsNullOrEmpty(current?.TalkerId)) return;

            if(!isFinish)
            {
                action?.Stop();
            }

            // A single clip played once, addressed to the NPC with the talker id.
            var info = new AnimationCilpInfo
            {
                ClipName = current.Animation,
                PlayType = AnimationPlayType.Times,
                Value = 1
            };
            action = new PlayNpcAnimationAction
            {
                npcId = current.TalkerId,
                animationClipInfos = new List<AnimationCilpInfo> { info }
            };
            action.onCompleted += () => isFinish = true;
            action.Start();
        }
    }

    
}
