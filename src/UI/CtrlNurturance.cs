/*
 * Runs the nurturance (training) menu. It walks a tree of order nodes that starts at
 * GameData.NurturanceOrder.Root and sends the current node, page and player values to the
 * UINurturance view. Selecting a button builds a tip preview of the emotion change, rewards and
 * skill or mantra experience gain. Clicking runs the node's function: navigation, opening another
 * UI, a friend visit or a training action. Training actions add value entries to the shared UIInfo
 * and show a background, and the parameterless AddNurturanceReward later writes those entries into
 * player data and clears UIInfo. Every gain is scaled by trait effects, an optional addition
 * coefficient and the current emotion band.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Ninject;

using Fenratro.Data;
using Fenratro.FSM.Main;
using Fenratro.Flow;
using Fenratro.Manager;
using Fenratro.Tree;
using Fenratro.UI;
using Fenratro.Utility;

using static Fenratro.UI.UINurturance;

namespace Fenratro.UI
{
    /// <summary>
    /// Ninject calls Initialize after it builds the object, so the constructor needs only the view
    /// and data tables. Player data is first read in Initialize, so selection and click handlers
    /// depend on it having run.
    /// </summary>
    public class CtrlNurturance : CtrlFrom, IInitializable
    {
        private const string Nurturance_Back = "Nurturance_Back";

        private const string Nurturance_Previous = "Nurturance_Previous";

        private const string Nurturance_Next = "Nurturance_Next";

        private const string MoneyKey = "Money";

        private const string EmotionKey = "Emotion";

        /// <summary>
        /// The first placeholder is the year and the second is the time slot, so year 3 in slot 2
        /// gives "In_develop_32.wav".
        /// </summary>
        private const string DevelopMusicFormat = "In_develop_{0}{1}.wav";

        /// <summary>
        /// Navigation nodes with no parent, built once from data entries. UpdateVeiw passes them to
        /// the view as extra buttons beside the current node's children.
        /// </summary>
        NurturanceOrderTree BackOrder;

        NurturanceOrderTree PreviousOrder;

        NurturanceOrderTree NextOrder;

        /// <summary>
        /// This is the node whose children are listed. It stays null until SetNurturanceOrder runs,
        /// and Enter and Back replace it.
        /// </summary>
        NurturanceOrderTree currentTree = null;

        /// <summary>
        /// Shared working state. It holds tip lines for the selection preview and the value
        /// entries, background and movie ids for the action being run. OnOrderSelect, ResetUIInfo
        /// and the parameterless AddNurturanceReward clear it.
        /// </summary>
        NurturanceUIInfo UIInfo = new NurturanceUIInfo();

        UINurturance view;

        UIRelationship ui_relationship;

        CharacterInfoData Player;

        CharacterExteriorData PlayerExterior;

        /// <summary>
        /// Zero-based page of the current node's children. Only SetNurturanceOrder sets it back to
        /// 0, when it returns to the root; Enter and Back leave it as it is.
        /// </summary>
        public int Page = 0;

        /// <summary>
        /// Loaded by the first CalculateAbilityExp call and shared by all instances. The static
        /// parameter dictionary below is shared too, and each call overwrites it.
        /// </summary>
        static GameFormula skill_exp = null;

        static Dictionary<string, int> skill_exp_param = new Dictionary<string, int>();

        bool IsReset = true;

        /// <summary>
        /// Looks up the three navigation entries by key. Each node is built with no parent and only
        /// a label and its entry.
        /// </summary>
        public CtrlNurturance(UINurturance view)
        {
            this.view = view;

            Nurturance back_tree = Game.Data.Get<Nurturance>(Nurturance_Back);

            BackOrder = new NurturanceOrderTree(null, null, "Back", back_tree);

            Nurturance previous_tree = Game.Data.Get<Nurturance>(Nurturance_Previous);

            PreviousOrder = new NurturanceOrderTree(null, null, "Previous", previous_tree);

            Nurturance next_tree = Game.Data.Get<Nurturance>(Nurturance_Next);

            NextOrder = new NurturanceOrderTree(null, null, "Next", next_tree);
        }

        /// <summary>
        /// Reads the player's character and exterior records from the configured player key. It
        /// then shows the resident UI and refreshes the music, the value panel and the portrait.
        /// </summary>
        public void Initialize()
        {            
            Player = GameData.Character[GameConfig.Player];
            PlayerExterior = GameData.Exterior[GameConfig.Player];
            UI.OpenResidentUI();
            ChangeNurturanceMusic();
            UpdateNurturanceProperty();
            UpdatePlayerExterior();
            
        }
        /// <summary>
        /// Re-reads the same player records but refreshes only the portrait, not the value panel or
        /// music.
        /// </summary>
        public void UpdatePlayer()
        {            
            Player = GameData.Character[GameConfig.Player];
            PlayerExterior = GameData.Exterior[GameConfig.Player];
            UpdatePlayerExterior();
        }

        /// <summary>
        /// The time slot is 2 only when CurrentTime equals 2 and is 1 for any other value. Year 1
        /// with CurrentTime 0 therefore plays "In_develop_11.wav".
        /// </summary>
        public void ChangeNurturanceMusic()
        {
            int year= Game.GameData.Round.CurrentYear;
            int time = 1;
            if (GameData.Round.CurrentTime == 2)
            {
                time = 2;
            }
            string music = string.Format(DevelopMusicFormat, year, time);
            MusicPlayer.ChangeMusic(music ,1, 1, true, false, true);
        }

        public void UpdatePlayerExterior()
        {
            view.UpdateProtrait(PlayerExterior.Protrait);
        }

        /// <summary>
        /// Rebuilds the order tree on GameData on every call. It moves to the new root and page 0
        /// only when there is no current node or isReset is true; otherwise the current node is
        /// kept. It then redraws and refreshes the music and value panel.
        /// </summary>
        public void SetNurturanceOrder(bool isReset)
        {
            GameData.NurturanceOrder.CteateDevelopOrderTree();
            if (currentTree == null | isReset)
            {
                Page = 0;
                currentTree = GameData.NurturanceOrder.Root;
            }

            UpdateVeiw();
            ChangeNurturanceMusic();
            UpdateNurturanceProperty();
        }

        public void ResetCameraMode()
        {
            Game.MainCamera.Mode = Components.GameCamera.CameraMode.Point;
        }

        /// <summary>
        /// Builds its own NurturanceUIInfo, separate from the shared UIInfo, so any pending action
        /// entries are left alone. It holds money with no cap, emotion with a max of 100, and each
        /// upgradable property's level and max level. A "Total" entry holds the running sum of the
        /// Str, Vit, Dex and Spi levels.
        /// </summary>
        private void UpdateNurturanceProperty()
        {
            NurturanceUIInfo info = new NurturanceUIInfo();
            info.Clear();

            info.AddValueInfo(new ValueInfo(MoneyKey, GameData.Money, 0, 0));
            info.AddValueInfo(new ValueInfo(EmotionKey, GameData.Emotion, 100, 0));
            int Total = 0;
            foreach (CharacterUpgradableProperty prop in System.Enum.GetValues(typeof(CharacterUpgradableProperty)))
            {
                
                    int level = Player.GetUpgradeablePropertyLevel(prop);
                if(prop== CharacterUpgradableProperty.Str|| prop == CharacterUpgradableProperty.Vit
                    || prop == CharacterUpgradableProperty.Dex || prop == CharacterUpgradableProperty.Spi)
                {
                      Total += level;           
                }
                int maxlevel = Player.GetUpgradeablePropertyMaxLevel(prop);
                ValueInfo d = new ValueInfo(prop.ToString(), level, maxlevel, 0);
                info.AddValueInfo(d);
                ValueInfo t = new ValueInfo("Total", Total, 0, 0);
                info.AddValueInfo(t);
            }

            // Replaces the preview that OnOrderSelect drew with the player's actual current
            // values.
            view.UpdateValue(info);
        }
        /// <summary>
        /// At depth 0 the root is shown without navigation buttons. A deeper node with more than 7
        /// children is paged: page 0 gets Back and Next, and any other page gets Previous and Next.
        /// With 7 or fewer children only Back is shown. For example, 10 children on page 1 shows
        /// Previous and Next.
        /// </summary>
        private void UpdateVeiw()
        {
            if (currentTree.Depth < 1)
            {
                view.UpdateNurturanceOrder(currentTree, null, null, null, Page);
            }
            else
            {
                if (currentTree.Children.Count > 7 && Page == 0)
                    view.UpdateNurturanceOrder(currentTree, BackOrder, null, NextOrder, Page);
                else if (currentTree.Children.Count > 7 && Page != 0)
                    view.UpdateNurturanceOrder(currentTree, null, PreviousOrder, NextOrder, Page);
                else view.UpdateNurturanceOrder(currentTree, BackOrder, null, null, Page);
            }
        }

        /// <summary>
        /// Checks emotion before anything else. If emotion is already 0 or below and the order
        /// would lower it further, the order is not run. Instead an ending chosen by the player's
        /// gender is started with its own music, and the method returns.
        /// </summary>
        public void OnOrderClick(NurturanceOrderTree tree)
        {
            if (GameData.Emotion <= 0 && tree.Value.Emotion < 0)
            {
                CharacterExteriorData player_exterior = GameData.Exterior[GameConfig.Player];
                Fenratro.Flow.ProcessAction process = new Fenratro.Flow.ProcessAction()
                {
                    endgameid = player_exterior.Gender == Gender.FEMALE_GENDER ? "ending0004_m" : "ending0004_f",
                    music = "In_mood_04.wav"
                };
                process.GetValue();
                return;
            }

            // Dispatches on the node's function. Paging functions only change Page, and Enter and
            // Back only change currentTree; each of these redraws through UpdateVeiw.
            switch (tree.Value.Fuction)
            {
                case NurturanceFunction.OpenUI:
                    // CheckIsTop reads currentTree before OpenUI hides the menu, so the navigation
                    // call matches the level where the click happened.
                    if (CheckIsTop())
                        view.SetIndex0CurrentNavi();
                    else
                        view.SetCurrentNavi();
                    OpenUI(tree);
                    view.bUseLastNavi = true;
                    break;
                // Plain nurturance and recreation share one path; they differ only in
                // GetRewardInfo, where recreation rewards are not scaled by emotion.
                case NurturanceFunction.DoNurturance:
                case NurturanceFunction.Recreation:
                    DoNurturance(tree);
                    break;
                case NurturanceFunction.Firend:
                    // Same navigation bookkeeping as OpenUI, done before DoFriend hides the menu.
                    if (CheckIsTop())
                        view.SetIndex0CurrentNavi();
                    else
                        view.SetCurrentNavi();
                    DoFriend(tree);
                    view.bUseLastNavi = true;
                    break;
                case NurturanceFunction.Enter:
                    if (CheckIsTop())
                        view.SetIndex0CurrentNavi();
                    else
                        view.SetCurrentNavi();
                    Enter(tree);
                    break;
                // The Back function moves up a level, and bUseLastNavi is set afterwards as in the
                // OpenUI and friend cases.
                case NurturanceFunction.Back:
                    Back();
                    view.bUseLastNavi = true;
                    break;
                case NurturanceFunction.Next:
                    Next();
                    break;
                case NurturanceFunction.Previous:
                    Previous();
                    break;
                case NurturanceFunction.EnterRound:
                    EnterRound();
                    break;
                case NurturanceFunction.Skill:
                    DoSkill(tree);
                    break;
                case NurturanceFunction.Mantra:
                    DoMantra(tree);
                    break;
                // Functions not listed, including None, do nothing.
                default:
                    return;
            }

        }

        public void OnOrderDeSelect()
        {
            // Drops the preview and shows the actual current values again.
            UpdateNurturanceProperty();
        }

        /// <summary>
        /// Splits a comma-separated list and adds each piece as a tip line with an empty value, so
        /// "A,B" adds two lines. It returns at once when Extensions.IsNullOrEmpty reports true.
        /// </summary>
        private void CreateOtherTip(string text)
        {
            if (Extensions.IsNullOrEmpty(text)) return;

            string[] tips = text.Split(',');
            for (int i = 0; i < tips.Length; i++)
            {
                string value = tips[i];
                UIInfo.AddTipInfo(WGTip.TipType.TitleValue, value, "");
            }
        }

        /// <summary>
        /// The SecondaryInterface constants here are string table keys for tip titles and lines.
        /// </summary>
        private const string TipTitleEffect = "SecondaryInterface1001";

        private const string TipTitleCondition = "SecondaryInterface1002";

        private const string TipGetExp = "SecondaryInterface1003";

        /// <summary>
        /// Level change line: a skill going from level 2 to level 4 shows "Lv. 2 → Lv. 4".
        /// </summary>
        private const string TipLevelUp = "Lv. {0} → Lv. {1}";

        private const string TipAtkUP = "SecondaryInterface1008";

        private const string SkillRewardTip = "SecondaryInterface1009";

        /// <summary>
        /// Adds one title line that says whether the requirement is met. It is met when current
        /// &gt;= target, so 30 against 30 counts as met.
        /// </summary>
        private void CreateThresholdTip(int currrnt, int target)
        {
            string value = "";
            if (currrnt >= target)
                value = Data.Get<StringTable>("SecondaryInterface1006").Text;
            else value = Data.Get<StringTable>("SecondaryInterface1007").Text;
            UIInfo.AddTipInfo(WGTip.TipType.Title, value, "");
        }

        /// <summary>
        /// Lists the rewards earned by the levels between nowlevel and uplevel. Only a node whose
        /// first input is a MultiLogicaAction is handled. For each gained level (nowlevel 2 and
        /// uplevel 4 checks 3 and 4), the children are walked in order. A SkillLevel or MantraLevel
        /// child sets a flag from CheckValue for that level, and while the flag is true,
        /// ability-action children add their values to per-property totals. The first child reached
        /// with the flag false ends the walk for that level. If uplevel &lt;= nowlevel, no level is
        /// checked.
        /// </summary>
        private void CreateAbilityRewardTip(LogicalNode node, int nowlevel, int uplevel)
        {
            if (!(node.inputListNode[0] is MultiLogicaAction multi_action)) return;

            EnumArray<CharacterUpgradableProperty, int> up_property = new EnumArray<CharacterUpgradableProperty, int>();
            EnumArray<CharacterProperty, int> property = new EnumArray<CharacterProperty, int>();

            for (int i = nowlevel + 1; i <= uplevel; i++)
            {
                // The flag starts false for each level, so a level that does not begin with a
                // level-check child adds nothing.
                bool value = false;
                for (int j = 0; j < multi_action.listNode.Count; j++)
                {
                    OutputNode<bool> logical = multi_action.listNode[j];
                    var type = logical.GetType();

                    if (type == typeof(SkillLevel))
                    {
                        value = (logical as SkillLevel).CheckValue(i);
                    }

                    if (type == typeof(MantraLevel))
                    {
                        value = (logical as MantraLevel).CheckValue(i);
                    }

                    if (value)
                    {
                        if (type == typeof(CharacterUpgradablePropertyAbilityAction))
                        {
                            CharacterUpgradableProperty prop = (logical as CharacterUpgradablePropertyAbilityAction).property;
                            int add_value = (logical as CharacterUpgradablePropertyAbilityAction).value;
                            up_property[prop] += add_value;
                        }

                        if (type == typeof(CharacterPropertyAbilityAction))
                        {
                            CharacterProperty prop = (logical as CharacterPropertyAbilityAction).property;
                            int add_value = (logical as CharacterPropertyAbilityAction).value;
                            property[prop] += add_value;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Upgradable-property totals are shown divided by 100 with integer division, so 250
            // shows as 2 and 99 as 0. Totals of 0 or less are skipped.
            foreach (var prop in up_property)
            {
                if (prop.Value <= 0) continue;

                string reward = Data.Get<StringTable>(SkillRewardTip).Text;
                string name = Data.Get<StringTable>("NurturanceProperty_" + prop.Key).Text;
                string tip = string.Format(reward, name);
                int size = prop.Value / 100;
                UIInfo.AddTipInfo(WGTip.TipType.TitleImportantValue, tip, size.ToString());
            }

            // Character property totals are shown as they are; totals of 0 or less are skipped.
            foreach (var prop in property)
            {
                if (prop.Value <= 0) continue;

                string reward = Data.Get<StringTable>(SkillRewardTip).Text;
                string name = Data.Get<StringTable>("Property_" + prop.Key).Text;
                string tip = string.Format(reward, name);
                int size = prop.Value;
                UIInfo.AddTipInfo(WGTip.TipType.TitleImportantValue, tip, size.ToString());
            }
        }
        /// <summary>
        /// Builds the hover preview for a button. It marks the node used and refreshes its notice,
        /// then fills UIInfo from scratch in this order: the emotion change, a block for the
        /// function, the addition and other tips, a closing info line, and finally the tips and
        /// preview values sent to the view. Some branches return early and show nothing, or show
        /// only part of the tips.
        /// </summary>
        public void OnOrderSelect(WGNurturanceBtn btn)
        {
            UIInfo.Clear();

            NurturanceOrderTree tree = btn.tree;

            tree.Used();
            btn.CheckNotice();

            // The last argument is the order's emotion change, and emotiom_size is that change as
            // text.
            ValueInfo emotion = new ValueInfo(EmotionKey, GameData.Emotion,100, tree.Value.Emotion);
            UIInfo.AddValueInfo(emotion);

            string title = "";
            string emotion_name = Game.Data.Get<StringTable>("NurturanceProperty_Emotion").Text;
            string emotiom_size = emotion.addexp.ToString();
            switch (tree.Value.Fuction)
            {
                case NurturanceFunction.DoNurturance:
                case NurturanceFunction.Recreation:
                    title = Data.Get<StringTable>(TipTitleEffect)?.Text;
                    UIInfo.AddTipInfo(WGTip.TipType.Title, title, "");

                    UIInfo.AddTipInfo(WGTip.TipType.TitleValue, emotion_name, emotiom_size);

                    ProcessRewards(tree.Value);
                    break;

                case NurturanceFunction.Skill:
                    // 升級技能
                    title = Data.Get<StringTable>(TipTitleCondition)?.Text;
                    UIInfo.AddTipInfo(WGTip.TipType.Title, title, "");

                    // If the player lacks the skill, the method logs and returns after adding only
                    // the title, so no tip is shown.
                    if (!Player.Skill.ContainsKey(tree.DoorPlate))
                    {
                        Debug.Log(string.Format("玩家沒有此技能 : {0}", tree.DoorPlate));
                        return;
                    }

                    SkillData skill = Player.Skill[tree.DoorPlate];

                    // Uses the same gain formula as DoSkill, so the preview matches the experience
                    // granted. Formula exp is clamped to 25..900, multiplied by (trait effect +
                    // addition), truncated, then scaled by emotion. For example, exp 100 with
                    // effect 1.0 and addition 0.2 gives 120, and emotion 30 turns that into 84.
                    int player_status = GetPlayerStatus(skill.Item.RequireAttribute);
                    int exp = CalculateAbilityExp(player_status, skill.Item.RequireValue);

                    float efffect = Player.Trait.GetTraitEffect(TraitEffectType.SkillQuicken, (int)skill.Item.Type);
                    float add = GetAdditionCoe(tree.Value);
                    int value = GetValueByEmotion((int)(exp * (efffect + add)));
                    StringTable attribute = Data.Get<StringTable>("NurturanceProperty_" + skill.Item.RequireAttribute.ToString());
                    UIInfo.AddTipInfo(WGTip.TipType.TitleValue, attribute.Text, skill.Item.RequireValue.ToString());

                    CreateThresholdTip(player_status, skill.Item.RequireValue);

                    title = Data.Get<StringTable>(TipTitleEffect)?.Text;
                    UIInfo.AddTipInfo(WGTip.TipType.Title, title, "");

                    UIInfo.AddTipInfo(WGTip.TipType.TitleValue, emotion_name, emotiom_size);

                    var get_exp = Data.Get<StringTable>(TipGetExp)?.Text;
                    UIInfo.AddTipInfo(WGTip.TipType.TitleValue, get_exp, value.ToString());

                    // Predicts the new level by taking each level's max exp in turn from the
                    // total. If skill.Exp is 50, the gain is 120, level 2 needs 100 and level 3
                    // needs 200, then 70 is left and the loop stops at level 3.
                    int now_level = skill.Level;
                    int now_exp = skill.Exp + value;
                    while (now_exp >= skill.GetMaxExpByLevel(now_level))
                    {
                        now_exp -= skill.GetMaxExpByLevel(now_level);
                        now_level++;
                    }
                    int up_level = now_level;
                    // The predicted level is clamped to 0..10 before it is shown and used for
                    // damage and rewards.
                    up_level = Mathf.Clamp(up_level, 0, 10);
                    string before_after_level = string.Format(TipLevelUp,skill.Level,up_level);
                    UIInfo.AddTipInfo(WGTip.TipType.LevelUP, "", before_after_level);

                    var atkup = Data.Get<StringTable>(TipAtkUP).Text;
                    int now_damge = skill.GetPredictionDamage(Player.GetFormulaProperty(), Player, 0);
                    int up_damage = skill.GetPredictionDamage(Player.GetFormulaProperty(), Player, up_level);
                    atkup = string.Format(atkup, now_damge, up_damage);
                    UIInfo.AddTipInfo(WGTip.TipType.Title, atkup, atkup);

                    // Reward tips are added only when the skill item has a rewards graph. They
                    // cover the levels from the current one to the predicted one.
                    if (skill.Item.Rewards != null)
                        CreateAbilityRewardTip(skill.Item.Rewards.Output, skill.Level, up_level);
                    break;
                case NurturanceFunction.Mantra:
                    title = Data.Get<StringTable>(TipTitleCondition)?.Text;
                    UIInfo.AddTipInfo(WGTip.TipType.Title, title, "");

                    // Computes the mantra gain the same way as DoMantra, but with a mantra trait
                    // effect that takes no skill type.
                    MantraData mantra = Player.Mantra[tree.DoorPlate];
                    if (mantra == null) return;

                    int p_status = GetPlayerStatus(mantra.Item.RequireAttribute);
                    int ability_exp = CalculateAbilityExp(p_status, mantra.Item.RequireValue);
                    float effect = Player.Trait.GetTraitEffect(TraitEffectType.MantraQuicken);
                    float addition = GetAdditionCoe(tree.Value);
                    int increase = GetValueByEmotion((int)(ability_exp * (effect + addition)));
                    StringTable ability = Game.Data.Get<StringTable>("NurturanceProperty_" + mantra.Item.RequireAttribute.ToString());
                    UIInfo.AddTipInfo(WGTip.TipType.TitleValue, ability.Text, mantra.Item.RequireValue.ToString());

                    CreateThresholdTip(p_status, mantra.Item.RequireValue);

                    title = Data.Get<StringTable>(TipTitleEffect)?.Text;
                    UIInfo.AddTipInfo(WGTip.TipType.Title, title, "");

                    UIInfo.AddTipInfo(WGTip.TipType.TitleValue, emotion_name, emotiom_size);

                    var m_get_exp = Data.Get<StringTable>(TipGetExp)?.Text;
                    UIInfo.AddTipInfo(WGTip.TipType.TitleValue, m_get_exp, increase.ToString());

                    int m_now_level = mantra.Level;
                    // Mantra levels are predicted at a flat 100 exp each. Level 3 with exp 40 and
                    // a gain of 170 gives 3 + 210 / 100 = 5, which is then clamped to 10.
                    int m_up_level = m_now_level + (mantra.Exp+ increase ) / 100;
                    m_up_level = Mathf.Clamp(m_up_level, 0, 10);
                    string m_before_after_level = string.Format(TipLevelUp, m_now_level, m_up_level);
                    UIInfo.AddTipInfo(WGTip.TipType.LevelUP, "", m_before_after_level);

                    if (mantra.Item.LevelUpRewards != null)
                        CreateAbilityRewardTip(mantra.Item.LevelUpRewards.Output, mantra.Level, m_up_level);
                    break;
                case NurturanceFunction.Firend:
                    
                    // The big title is formatted with the current favorability level, and its text
                    // depends on whether CanRankUp is true. A disabled button shows its not-open
                    // tip and returns before the shared tips and the value preview.
                    FavorabilityData favorability = GameData.Community[tree.DoorPlate].Favorability;
                    bool IsVisit = favorability.CanRankUp();
                    int level = favorability.Level;
                    string visitinfo = "";
                    if (IsVisit)
                    {
                        StringTable canvisit = Data.Get<StringTable>("SecondaryInterface0801");
                        visitinfo = string.Format(canvisit.Text, level);
                    }
                    else
                    {
                        StringTable canvisit = Data.Get<StringTable>("SecondaryInterface0802");
                        visitinfo = string.Format(canvisit.Text, level);
                    }
                    UIInfo.AddTipInfo(WGTip.TipType.BigTitle, visitinfo, "");
                    if (!btn.IsEnable)
                    {             
                        UIInfo.AddTipInfo(WGTip.TipType.Title, tree.Value.NotOpenTip, "");
                        view.ShowTip(UIInfo.TipInfos);
                        return;
                    }
                    break;
                case NurturanceFunction.OpenUI:
                    // Only a FacilityTip other than the empty string produces a tip; otherwise the
                    // method returns and nothing is shown.
                    if(tree.Value.FacilityTip!=string.Empty)
                    {
                        // Clearing here removes the emotion entry added above, so a facility tip
                        // shows no emotion preview.
                        UIInfo.Clear();
                        title = Data.Get<StringTable>("SecondaryInterface1005")?.Text;
                        UIInfo.AddTipInfo(WGTip.TipType.Title, title, "");
                        UIInfo.AddTipInfo(WGTip.TipType.FacilityContext, tree.Value.FacilityTip, "");
                    }
                    else
                    {
                        return;
                    }
                    break;
                default:
                    return;
            }

            // Shared tail for the cases that break out of the switch.
            CreateOtherTip(tree.Value.AdditionTip);

            // The addition line appears only when the addition condition holds and AdditionValue
            // is positive.
            float additon = GetAdditionCoe(tree.Value);

            if(additon>0)
            {
                string add = Data.Get<StringTable>("SecondaryInterface1011").Text;
                UIInfo.AddTipInfo(WGTip.TipType.TitleValue, add, "");
            }

            CreateOtherTip(tree.Value.OtherTip);

            string info = Data.Get<StringTable>("SecondaryInterface1004").Text;
            // The closing info line is skipped for None and for friend orders.
            if (tree.Value.Fuction != NurturanceFunction.None && tree.Value.Fuction != NurturanceFunction.Firend)
                UIInfo.AddTipInfo(WGTip.TipType.Title, info, "");

            view.ShowTip(UIInfo.TipInfos);
            // Sends the value entries gathered above to the view as a preview. That is the emotion
            // entry, plus the reward entries for nurturance and recreation.
            view.UpfrontValue(UIInfo);
        }

        /// <summary>
        /// Starts a fresh action. Entries from an earlier action are dropped, and the background
        /// comes from the node.
        /// </summary>
        private void ResetUIInfo(NurturanceOrderTree tree)
        {
            UIInfo.Clear();
            UIInfo.background = tree.Value.BackGround;
        }

        /// <summary>
        /// Descends into the clicked node; Page is not reset here.
        /// </summary>
        public void Enter(NurturanceOrderTree tree)
        {
            currentTree = tree;
            UpdateVeiw();
        }

        /// <summary>
        /// Moves up to the parent node and redraws; Page is left unchanged.
        /// </summary>
        public void Back()
        {
            currentTree = currentTree.Parent as NurturanceOrderTree;
            UpdateVeiw();
        }

        /// <summary>
        /// Page has no bounds here. UpdateVeiw only tells page 0 apart from the others and passes
        /// the number on to the view.
        /// </summary>
        public void Next()
        {
            Page++;
            UpdateVeiw();
        }
        public void Previous()
        {
            Page--;
            UpdateVeiw();
        }

        /// <summary>
        /// Loads the round scene with the default load type at its begin stage, then hides the
        /// menu.
        /// </summary>
        public void EnterRound()
        {
            LoadScenesAction loadscenes = new LoadScenesAction();
            loadscenes.mapId = "S0202";
            loadscenes.loadType = LoadType.Default;
            loadscenes.timeStage = TimeStage.Begin;
            loadscenes.GetValue();
            view.Hide();
        }

        public void OpenUISetting()
        {
            view.Hide();
            UI.HideResidentUI();
            // Hides both the menu and the resident UI before the settings UI opens.
            UISetting setting = Game.UI.Open<UISetting>();
        }

        /// <summary>
        /// Opens the UI that matches the node's UIType. The reading UI gets DoReading as its
        /// callback, which brings the menu back with a movie. The menu and resident UI are hidden
        /// in every case, including a type with no match.
        /// </summary>
        public void OpenUI(NurturanceOrderTree tree)
        {
            switch (tree.Value.UIType)
            {
                case OpenUIType.UIStaus:
                    UIHome home = UI.Open<UIHome>();
                    home.OpenForm(0);
                    break;
                case OpenUIType.UIForge:
                    Game.GameData.Forge.OpenUIForge();
                    break;
                case OpenUIType.UIRefining:
                    Game.GameData.Alchemy.OpenUIAlchemy();
                    break;
                case OpenUIType.UIElective:
                    UIElective elective =UI.Open<UIElective>();
                    elective.SetIsViewMode(true);
                    break;
                case OpenUIType.UIShop:
                    UIShop shop=UI.Open<UIShop>();
                    break;
                case OpenUIType.UICommission:
                    UICommission commission= UI.Open<UICommission>();
                    break;
                case OpenUIType.UIReading:
                    UIReading reading =UI.Open<UIReading>();
                    reading.onReading = DoReading;
                    break;
                case OpenUIType.UIPawnshop:
                    UIPawnshop pawnshop = UI.Open<UIPawnshop>();
                    break;
            }
            view.Hide();
            UI.HideResidentUI();
        }

        public void OpenNurturance()
        {
            // The null-conditional lets this run when the UI manager reference is null.
            view.Show();
            UI?.OpenResidentUI();
        }

        /// <summary>
        /// ResetUIInfo runs first because AddNurturanceReward adds to UIInfo and the background
        /// comes from UIInfo.background.
        /// </summary>
        public void DoNurturance(NurturanceOrderTree tree)
        {           
            ResetUIInfo(tree);
            UIInfo.nurturancemovienumber = tree.Value.MovieNumber;
            AddNurturanceReward(tree);
            ShowNurturanceBackGround();
        }

        /// <summary>
        /// Opens the relationship UI once and reuses it afterwards. The menu and resident UI are
        /// hidden while it is open, and the callback runs the visit result.
        /// </summary>
        public void DoFriend(NurturanceOrderTree tree)
        {
            ResetUIInfo(tree);
            if (ui_relationship == null)
                ui_relationship = UI.Open<UIRelationship>();
            ui_relationship.Show();
            view.Hide();
            UI.HideResidentUI();
            // Movie ids are built by string concatenation from left to right. For a MovieNumber of
            // "A" at level 2, the rank-up event id is "A20_00" and the normal visit id is
            // "A21_00".
            ui_relationship.SetRelationship(tree.DoorPlate, OnRelationshipClose, delegate
            {
                FavorabilityData favorability = GameData.Community[tree.DoorPlate].Favorability;
                if(favorability!=null)
                {
                    // When a rank-up is possible, the event cinematic runs, the favorability ranks
                    // up and the view transitions out. The callback then returns without adding
                    // rewards.
                    if (favorability.CanRankUp())
                    {
                        view.Show();
                        UIInfo.eventmovienumber = tree.Value.MovieNumber + favorability.Level + 0 + "_00";
                        if (!string.IsNullOrEmpty(UIInfo.eventmovienumber))
                        {
                            RunCinematicAction run = new RunCinematicAction();
                            run.cinematicId = UIInfo.eventmovienumber;
                            run.GetValue();
                            favorability.RankUp(tree.DoorPlate);
                            view.TransitionOut();
                            return;
                        }
                    }
                    else
                    {
                        view.Show();
                        UIInfo.nurturancemovienumber = tree.Value.MovieNumber + favorability.Level + 1 + "_00";
                    }
                }

                // Reached when no rank-up occurs, or when the favorability record is null. In both
                // cases the order's rewards are added and the background is shown.
                AddNurturanceReward(tree);
                ShowNurturanceBackGround();
            });
        }
        public void DoReading(string movienumber)
        {
            // Marks the view busy and shows the menu again. It uses a fixed background and the
            // movie id passed by the reading UI, and does not clear UIInfo first.
            view.IsBusy = true;

            view.Show();
            UI?.OpenResidentUI();
            UIInfo.background = "M01_04_2D";
            UIInfo.nurturancemovienumber = movienumber;
            ShowNurturanceBackGround();
        }

        public void OnRelationshipClose()
        {
            // Called when the relationship UI closes, to turn off the view's blocking board.
            view.BlockBoard.SetActive(false);
        }

        /// <summary>
        /// Mantra experience is added to the player at once, unlike property, money and emotion
        /// rewards, which wait for the parameterless AddNurturanceReward. The name and gain are
        /// also stored in NutruanceAddInfo.
        /// </summary>
        public void DoMantra(NurturanceOrderTree tree)
        {
            ResetUIInfo(tree);
            UIInfo.nurturancemovienumber = tree.Value.MovieNumber;

            string DoorPlate = tree.DoorPlate;
            MantraData mantra = Player.Mantra[DoorPlate];
            if (mantra != null)
            {
                int player_status = GetPlayerStatus(mantra.Item.RequireAttribute);
                int ability_exp = CalculateAbilityExp(player_status, mantra.Item.RequireValue);
                float effect = Player.Trait.GetTraitEffect(TraitEffectType.MantraQuicken);
                float addition = GetAdditionCoe(tree.Value);
                int increase = GetValueByEmotion((int)(ability_exp * (effect + addition)));
                NutruanceAddInfo.Name = DoorPlate;
                NutruanceAddInfo.Value = increase;
                Player.AddMantraExp(DoorPlate, increase);
            }
            AddNurturanceReward(tree);
            ShowNurturanceBackGround();
        }

        /// <summary>
        /// Same steps as DoMantra but for skills, with a skill trait effect that depends on the
        /// skill type.
        /// </summary>
        public void DoSkill(NurturanceOrderTree tree)
        {
            ResetUIInfo(tree);
            UIInfo.nurturancemovienumber = tree.Value.MovieNumber;

            string DoorPlate = tree.DoorPlate;
            SkillData skill = Player.Skill[DoorPlate];
            if (skill != null)
            {
                int player_status = GetPlayerStatus(skill.Item.RequireAttribute);
                int ability_exp = CalculateAbilityExp(player_status, skill.Item.RequireValue);
                float effect = Player.Trait.GetTraitEffect(TraitEffectType.SkillQuicken, (int)skill.Item.Type);
                float addition = GetAdditionCoe(tree.Value);
                int increase = GetValueByEmotion((int)(ability_exp * (effect + addition)));
                NutruanceAddInfo.Name = DoorPlate;
                NutruanceAddInfo.Value = increase;
                Player.AddSkillExp(DoorPlate, increase);
            }
            AddNurturanceReward(tree);
            ShowNurturanceBackGround();
        }

        /// <summary>
        /// Adds the emotion entry and one entry for each reward to UIInfo, then tells the view the
        /// starting values. Recreation rewards skip emotion scaling.
        /// </summary>
        public void AddNurturanceReward(NurturanceOrderTree tree)
        {
            List<NurturanceReward> rewards = tree.Value.Rewards;

            UIInfo.AddValueInfo(new ValueInfo(EmotionKey, GameData.Emotion, 100, tree.Value.Emotion));

            if (rewards != null)
            {
                for (int i = 0; i < rewards.Count; i++)
                {
                    bool byEmotion = true;
                    if (tree.Value.Fuction == NurturanceFunction.Recreation)
                        byEmotion = false;
                    ValueInfo rewardInfo = GetRewardInfo(tree.Value, rewards[i],byEmotion);
                    UIInfo.AddValueInfo(rewardInfo);
                }
            }

            view.InitUpValue(UIInfo);
        }

        /// <summary>
        /// Formats the background path from UIInfo.background and the name of the current TimeType,
        /// then loads it as a sprite and shows it.
        /// </summary>
        public void ShowNurturanceBackGround()
        {
            string backpath = string.Format(GameConfig.NurturanceBackPath,
                UIInfo.background,((TimeType)GameData.Round.CurrentTime).ToString());
            Sprite back = Resource.Load<Sprite>(backpath);
            view.NurturanceShow(back);
        }

        /// <summary>
        /// Plays the friend event cinematic if one is set, otherwise the nurturance movie. When
        /// neither id is set, the view jumps ahead.
        /// </summary>
        public void ShowMovie()
        {
            if(!string.IsNullOrEmpty(UIInfo.eventmovienumber))
            {
                RunCinematicAction run = new RunCinematicAction();
                run.cinematicId = UIInfo.eventmovienumber;
                run.GetValue();
            }
            else
            if(!string.IsNullOrEmpty(UIInfo.nurturancemovienumber))
            {
                RunNurturanceAction run = new RunNurturanceAction();
                run.cinematicId = UIInfo.nurturancemovienumber;
                run.GetValue();
            }
            else
            view.Jump();
        }

        public void RunUpValue()
        {
            view.SetRunUpValue(UIInfo);
        }

        /// <summary>
        /// Writes the pending UIInfo entries into game data: property experience, then money, then
        /// emotion. It then upgrades the player's properties and clears UIInfo. Any entry that is
        /// missing is skipped.
        /// </summary>
        public void AddNurturanceReward()
        {
            
            foreach (CharacterUpgradableProperty prop in System.Enum.GetValues(typeof(CharacterUpgradableProperty)))
            {
                ValueInfo valueInfo = UIInfo.GetValueInfo(prop.ToString());
                if (valueInfo != null)
                {
                    Player.AddUpgradeablePropertyExp(prop, valueInfo.addexp);
                }
            }
            
            ValueInfo money = UIInfo.GetValueInfo(MoneyKey);
            if (money != null)
            {
                GameData.Money += money.addexp;
                // Money cannot drop below 0 after a negative reward; emotion is not clamped here.
                GameData.Money = Mathf.Clamp(GameData.Money, 0, int.MaxValue);
            }
            ValueInfo emotion = UIInfo.GetValueInfo(EmotionKey);
            if (emotion != null)
            {
                GameData.Emotion += emotion.addexp;
            }
            Player.UpgradeProperty(true);

            UIInfo.Clear();
        }

        /// <summary>
        /// Turns the percent AdditionValue into a coefficient, so 20 becomes 0.2. It returns 0 when
        /// there is no condition or the condition is false. Callers add it to the trait multiplier
        /// rather than multiplying by it.
        /// </summary>
        private float GetAdditionCoe(Nurturance nurturance)
        {
            float value = 0;
            bool addition = nurturance.AdditionCondition != null && nurturance.AdditionCondition.GetValue<bool>();
            if (addition)
            {
                value = nurturance.AdditionValue / 100f;
            }
            return value;
        }

        /// <summary>
        /// Preview form of AddNurturanceReward: each reward entry also gets a tip showing
        /// afteraddvalue minus value. For a property that is the number of levels gained, for
        /// example level 3 going to 4 shows 1. For money it is the amount gained.
        /// </summary>
        private void ProcessRewards(Nurturance value)
        {
            if (value.Rewards != null)
            {
                for (int i = 0; i < value.Rewards.Count; i++)
                {
                    bool byEmotion = true;
                    if (value.Fuction == NurturanceFunction.Recreation)
                        byEmotion = false;
                    ValueInfo rewardInfo = GetRewardInfo(value, value.Rewards[i], byEmotion);
                    UIInfo.AddValueInfo(rewardInfo);
                    string propname = Game.Data.Get<StringTable>("NurturanceProperty_" + rewardInfo.key).Text;
                    string propsize = (rewardInfo.afteraddvalue - rewardInfo.value).ToString();
                    UIInfo.AddTipInfo(WGTip.TipType.TitleValue, propname, propsize);
                }
            }
        }

        /// <summary>
        /// Predicts a reward without changing the player. An upgradable property is copied into a
        /// temporary UpgradeableProperty, which receives the exp so its new level can be read.
        /// Money is simply added to the current balance. CharacterProperty rewards return an empty
        /// ValueInfo.
        /// </summary>
        private ValueInfo GetRewardInfo(Nurturance nurturance, NurturanceReward reward, bool byEmotion)
        {
            ValueInfo valueInfo = new ValueInfo();
            float value = GetAdditionCoe(nurturance);
            float trait = 1;
            float result = 0;
            switch (reward.Type)
            {
                case NurturanceRewardType.UpgradableProperty:
                    NurturanceRewardUpgradableProperty upgradable = reward as NurturanceRewardUpgradableProperty;

                    valueInfo.key = upgradable.Prop.ToString();
                    UpgradeableProperty property = new UpgradeableProperty(
                        Player.GetUpgradeablePropertyLevel(upgradable.Prop),
                        Player.GetUpgradeablePropertyExp(upgradable.Prop),
                        Player.GetUpgradeablePropertyMaxLevel(upgradable.Prop));

                    valueInfo.value = property.Level;
                    valueInfo.max = property.MaxLevel;
                    trait = Player.Trait.GetTraitEffect(TraitEffectType.UpgradableProperty, upgradable.Prop);
                    // Reward value is Value * (trait + addition), rounded up, then scaled by
                    // emotion when byEmotion is true. A Value of 30 with trait 1.0 and addition
                    // 0.2 gives 36, and emotion 15 turns that into (int)(36 * 0.4) = 14.
                    result = upgradable.Value * (trait + value);
                    int result_up = Mathf.CeilToInt(result);
                    if (byEmotion)
                    result_up = GetValueByEmotion(result_up);
                    property.AddExp(result_up);
                    valueInfo.addexp = result_up;
                    valueInfo.afteraddvalue = property.Value ;
                    break;
                case NurturanceRewardType.CharacterProperty:
                    break;
                case NurturanceRewardType.Money:
                    NurturanceRewardMoney money = reward as NurturanceRewardMoney;
                    valueInfo.key = MoneyKey;
                    valueInfo.value = GameData.Money;
                    valueInfo.max = 0;
                    // Only a positive money reward uses the work-money trait; a zero or negative
                    // reward keeps the multiplier at 1 plus the addition.
                    if(money.Value>0)
                        trait = Player.Trait.GetTraitEffect(TraitEffectType.WorkMoney);
                    result = money.Value * (trait + value);
                    int money_up = Mathf.CeilToInt(result);
                    if (byEmotion)
                        money_up = GetValueByEmotion(money_up);
                    // The money gain is also written to NutruanceAddInfo.Value.
                    NutruanceAddInfo.Value = money_up;
                    valueInfo.addexp = money_up;
                    valueInfo.afteraddvalue = valueInfo.value + money_up;
                    break;
            }
            return valueInfo;
        }

        /// <summary>
        /// Coroutine that stores the movie id, waits 0.1 seconds, then plays the nurturance
        /// cinematic with no background sprite. An empty id plays nothing.
        /// </summary>
        public IEnumerator NurturanceShowTest(string id)
        {
            UIInfo.nurturancemovienumber = id;
            yield return new WaitForSeconds(0.1f);
            if (!string.IsNullOrEmpty(id))
            {
                RunNurturanceAction action = new RunNurturanceAction();
                view.NurturanceShow(null);
                action.cinematicId = id;
                action.GetValue();
            }
        }
        /// <summary>
        /// 取得當前玩家屬性
        /// </summary>
        private int GetPlayerStatus(CharacterUpgradablePropertyTable _property)
        {
            // Maps the table enum to the player's current value; Sum adds Str, Vit, Dex and Spi.
            // Any other value yields 0.
            switch (_property)
            {
                case CharacterUpgradablePropertyTable.Str:
                    return Player.GetUpgradeableProperty(CharacterUpgradableProperty.Str);
                case CharacterUpgradablePropertyTable.Vit:
                    return Player.GetUpgradeableProperty(CharacterUpgradableProperty.Vit);
                case CharacterUpgradablePropertyTable.Dex:
                    return Player.GetUpgradeableProperty(CharacterUpgradableProperty.Dex);
                case CharacterUpgradablePropertyTable.Spi:
                    return Player.GetUpgradeableProperty(CharacterUpgradableProperty.Spi);
                case CharacterUpgradablePropertyTable.Sum:
                    int sum = Player.GetUpgradeableProperty(CharacterUpgradableProperty.Str) +
                        Player.GetUpgradeableProperty(CharacterUpgradableProperty.Vit) +
                        Player.GetUpgradeableProperty(CharacterUpgradableProperty.Dex) +
                        Player.GetUpgradeableProperty(CharacterUpgradableProperty.Spi);
                        return sum;
            }

            return 0;
        }

        /// <summary>
        /// 計算獲取經驗
        /// </summary>
        private int CalculateAbilityExp(int player_status, int require_status)
        {
            // The first call loads the formula and adds both keys, and later calls overwrite them.
            // The formula is then evaluated with the current pair of values.
            if (skill_exp == null)
            {
                skill_exp = Game.Data.Get<GameFormula>("skill_exp");

                skill_exp_param.Add("player_status", player_status);
                skill_exp_param.Add("require_status", require_status);
            }
            else
            {
                skill_exp_param["player_status"] = player_status;
                skill_exp_param["require_status"] = require_status;
            }
            int result = skill_exp.EvaluateToInt(skill_exp_param);

            // Keeps the gain within 25..900, so a formula result of 10 becomes 25 and 1000 becomes
            // 900.
            result = Mathf.Clamp(result, 25, 900);

            return result;
        }
        /// <summary>
        /// 依情緒值
        /// 40以上 100%
        /// 20~40 70%
        /// 1~20 40%
        /// 0 0%
        /// </summary>
        private int GetValueByEmotion(int value)
        {
            // Scaled results are truncated toward zero. With emotion 30, a value of 85 becomes
            // (int)59.5 = 59, and with emotion 0 or below every value becomes 0.
            if (GameData.Emotion > 40)
            {
                return value;
            }
            else if (GameData.Emotion >= 21 && GameData.Emotion <= 40)
            {
                return (int)(value*0.7f);
            }
            else if (GameData.Emotion >= 1 && GameData.Emotion <= 20)
            {
                return (int)(value * 0.4f);
            }
            else 
                return 0;
        }
        /// <summary>
        /// String table keys for the four emotion bands used by GetEmotionText.
        /// </summary>
        private const string SecondaryInterface1101 = "SecondaryInterface1101";
        private const string SecondaryInterface1102 = "SecondaryInterface1102";
        private const string SecondaryInterface1103 = "SecondaryInterface1103";
        private const string SecondaryInterface1104 = "SecondaryInterface1104";
        /// <summary>
        /// Uses the same bands as GetValueByEmotion (above 40, 21..40, 1..20, and 0 or below), so
        /// the text matches the scaling that is applied.
        /// </summary>
        public string GetEmotionText()
        {
            if (GameData.Emotion > 40)
            {
                return Data.Get<StringTable>(SecondaryInterface1101).Text;
            }
            else if (GameData.Emotion >= 21 && GameData.Emotion <= 40)
            {
                return Data.Get<StringTable>(SecondaryInterface1102).Text;
            }
            else if (GameData.Emotion >= 1 && GameData.Emotion <= 20)
            {
                return Data.Get<StringTable>(SecondaryInterface1103).Text;
            }
            else
                return Data.Get<StringTable>(SecondaryInterface1104).Text;
        }

        /// <summary>
        /// True only at depth 0; it reads currentTree, so SetNurturanceOrder must have set it
        /// first.
        /// </summary>
        public bool CheckIsTop()
        {
            if(currentTree.Depth == 0)
                return true;
            else return false;
        }

        /// <summary>
        /// True when the current node has more than 9 children and the page is not 0.
        /// </summary>
        public bool CheckIsReturnUpPage()
        {
            if (currentTree.Children.Count > 9 && Page != 0)
                return true;
            else return false;
        }
    }
}
