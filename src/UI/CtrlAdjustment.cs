/*
 * Drives the party-adjustment screen. InitAdjustment loads an Adjustment record, sends its summary
 * to the UIAdjustment view, fills the portrait slots (player first, then required members) and
 * collects the open community ids that the selection list indexes into. Community buttons and the
 * property panel are built on request from those ids. UpdateMemberInfo toggles an id in or out of
 * a slot, and ShowPartyIcon refreshes which list rows are marked. ConfirmAdjustment checks the
 * minimum party size, and CloseAdjustment writes the slots into GameData.Party and starts the
 * adjustment's cinematic.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Fenratro.Data;
using Fenratro.Flow;

namespace Fenratro.UI
{
    public class CtrlAdjustment : CtrlFrom
    {
        private const string confirmHintId="SecondaryInterface2001";
        private const string conditionFailHintId="SecondaryInterface2012";
        private const string memberLimitId = "SecondaryInterface2009";
        /// <summary>
        /// Fixed number of portrait slots. The slot list is created with exactly this many entries,
        /// and ConfirmAdjustment derives the filled count from it.
        /// </summary>
        private const int MaxMember = 4;

        private Adjustment adjustment;

        /// <summary>
        /// Replaced by the record's MinPartyCount in InitAdjustment and compared with the filled
        /// slot count in ConfirmAdjustment.
        /// </summary>
        private int MinMember = 1;

        private MemberPropertyInfo member_property_info;

        private UIAdjustment view;

        /// <summary>
        /// Ids of open community entries, in GameData.Community key order. Every int index the view
        /// passes in (list rows, scroll items, party icons) refers to a position in this list.
        /// </summary>
        private List<string> communityIds = new List<string>();

        /// <summary>
        /// One entry per slot, created once and reused. Slot 0 holds the player after
        /// InitAdjustment.
        /// </summary>
        private List<AdjustProtraitBtnInfo> AdjustProtraitInfos = new List<AdjustProtraitBtnInfo>();

        /// <summary>
        /// Slot index last picked through UpdateMemberProperty or ShowCommunity.
        /// </summary>
        private int select_member_index = 0;
        public CtrlAdjustment(UIAdjustment view)
        {
            this.view = view;
        }

        public void InitAdjustment(string id)
        {
            adjustment = Data.Get<Adjustment>(id);
            // With no record the method only logs and adjustment stays null. Later calls that read
            // it, such as UpdateCommunityBtn and CloseAdjustment, need a successful load first.
            if (adjustment == null)
            {
                Logger.Log($"請檢查{DataLocation.Adjustment}.txt 是否有該ID : {id}", Logger.LogLevel.ERROR);
            }
            else
            {
                AdjustmentInfo adjustmentInfo = new AdjustmentInfo();
                adjustmentInfo.MinMember = adjustment.MinPartyCount;
                // Copied to the field because ConfirmAdjustment reads MinMember, and the info
                // object is local to this call.
                MinMember = adjustment.MinPartyCount;
                adjustmentInfo.MaxMember = adjustment.MaxPartyCount;

                // The minimum and maximum are passed as format arguments 0 and 1 of the string
                // table text.
                string memberLimit = Data.Get<StringTable>(memberLimitId)?.Text;
                adjustmentInfo.MemberLimit = string.Format(memberLimit, adjustmentInfo.MinMember, adjustmentInfo.MaxMember);

                adjustmentInfo.Name = adjustment.Name;
                adjustmentInfo.Description = adjustment.Description;

                // Element sprites are found by formatting ElementPath with the element enum's
                // integer value.
                string imagePath = string.Format(GameConfig.ElementPath, (int)adjustment.RecommendationElement);
                adjustmentInfo.RecommendationElement = Resource.Load<Sprite>(imagePath);
                imagePath = string.Format(GameConfig.ElementPath, (int)adjustment.OpposeElement);
                adjustmentInfo.OpposeElement = Resource.Load<Sprite>(imagePath);
                view.UpdateAdjustment(adjustmentInfo);

                // Slot objects are built only on the first call. Later calls reuse them and reset
                // each one below before refilling it.
                if(AdjustProtraitInfos.Count == 0)
                {
                    for (int i = 0; i < MaxMember; i++)
                    {
                        AdjustProtraitBtnInfo adjustProtraitBtnInfo = new AdjustProtraitBtnInfo();
                        AdjustProtraitInfos.Add(adjustProtraitBtnInfo);
                    }
                }

                List<string> mustMember = adjustment.MustMember;
                var mustMemberIndex = 0;
                for (int i = 0; i < MaxMember; i++)
                {
                    var AdjustProtraitInfo = AdjustProtraitInfos[i];
                    AdjustProtraitInfo.Reset();

                    // Slot 0 is the player. Slots 1 to 3 take MustMember ids in list order until
                    // the list runs out, and the remaining slots at or past MaxMember are closed.
                    // Example: MaxPartyCount 3 with MustMember [A] gives player, A, open empty,
                    // closed. A required id fills a slot even at or past MaxMember, because the
                    // closing check only runs when no required id is left. Required ids beyond the
                    // third are not placed.
                    if (i == 0)
                    {
                        AdjustProtraitInfo.IsPlayer = true;
                        AdjustProtraitInfo.IsMust = true;
                        AdjustProtraitInfo.Id = GameConfig.Player;
                    }
                    else
                    {
                        if (mustMember != null && mustMember.Count > 0 && mustMemberIndex < mustMember.Count)
                        {
                            string id2 = mustMember[mustMemberIndex];
                            AdjustProtraitInfo.Id = id2;
                            AdjustProtraitInfo.IsMust = true;
                            mustMemberIndex++;
                        }
                        else
                        {
                            if (i >= adjustmentInfo.MaxMember)
                            {
                                AdjustProtraitInfo.IsOpen = false;
                                mustMemberIndex++;
                            }
                        }
                    }
                }
                view.UpdateAdjustProtraitBtn(AdjustProtraitInfos);

                // Rebuilt on each load so the indexes match the current set of open community
                // entries; only entries with isOpen set are listed.
                communityIds.Clear();
                var keys = GameData.Community.Keys.ToList();
                for (int i = 0; i < keys.Count; i++)
                {
                    var id2 = keys[i];
                    if (GameData.Community[id2].isOpen)
                        communityIds.Add(id2);
                }

                ShowPartyIcon();
            }
        }

        /// <summary>
        /// Handles selecting a portrait slot. An occupied slot shows that member's stats through
        /// the property overload, and a slot with no Id hides the panel.
        /// </summary>
        public void UpdateMemberProperty(int index)
        {
            select_member_index = index;
            var AdjustProtraitBtnInfo = AdjustProtraitInfos[select_member_index];
            if (!AdjustProtraitBtnInfo.Id.IsNullOrEmpty())
            {
                UpdateMemberProperty(
                    AdjustProtraitBtnInfo.Element,
                    AdjustProtraitBtnInfo.FullName,
                    AdjustProtraitBtnInfo.FriendRank,
                    AdjustProtraitBtnInfo.Character
                );
            }
            else
            {
                view.HideMemberProperty();
            }
        }

        public void UpdateCommunityProperty(int index)
        {
            // The player id is used as both the exterior key and the character key. Any other id
            // goes through its Npc record, which supplies ExteriorId for the exterior and Id for
            // the character.
            string id2 = communityIds[index];
            string npcId = GameConfig.Player;
            string infoId = GameConfig.Player;
            if (id2 != GameConfig.Player)
            {
                Npc npc = Data.Get<Npc>(id2);
                npcId = npc.ExteriorId;
                infoId = npc.Id;
            }
            var exterior = GameData.Exterior[npcId];
            var character = GameData.Character[infoId];
            string imagePath = string.Format(GameConfig.ElementPath, (int)character.Element);
            Sprite element = Resource.Load<Sprite>(imagePath);
            string fullName = exterior.SurName + exterior.Name;
            // Friend rank comes from the community entry's favorability level, so the player and
            // NPCs alike are read from GameData.Community.
            int friendRank = GameData.Community[id2].Favorability.Level;
            UpdateMemberProperty(element, fullName, friendRank, character);
        }

        /// <summary>
        /// Shared end point of both property paths. It fills one reused MemberPropertyInfo from the
        /// character's property table and sends it to the view.
        /// </summary>
        public void UpdateMemberProperty(Sprite element, string fullName, int friendRank, CharacterInfoData character)
        {
            if(member_property_info == null)
            {
                member_property_info = new MemberPropertyInfo();
            }
            member_property_info.Element = element;
            member_property_info.Name = fullName;
            member_property_info.Rank = friendRank;

            member_property_info.HP = character.Property[CharacterProperty.HP].Value;
            member_property_info.Max_HP = character.Property[CharacterProperty.Max_HP].Value;
            member_property_info.MP = character.Property[CharacterProperty.MP].Value;
            member_property_info.Max_MP = character.Property[CharacterProperty.Max_MP].Value;

            member_property_info.Attack = character.Property[CharacterProperty.Attack].Value;
            member_property_info.Defense = character.Property[CharacterProperty.Defense].Value;
            member_property_info.Hit = character.Property[CharacterProperty.Hit].Value;
            member_property_info.Dodge = character.Property[CharacterProperty.Dodge].Value;

            member_property_info.Parry = character.Property[CharacterProperty.Parry].Value;
            member_property_info.Critical = character.Property[CharacterProperty.Critical].Value;
            // The Counter property feeds the CounterAttack field.
            member_property_info.CounterAttack = character.Property[CharacterProperty.Counter].Value;
            member_property_info.Move = character.Property[CharacterProperty.Move].Value;

            view.UpdateMemberProperty(member_property_info);
        }

        /// <summary>
        /// Toggles a community member. If they are already in a slot, that slot is cleared.
        /// Otherwise they go into the first open slot whose Character is null.
        /// </summary>
        public void UpdateMemberInfo(int index)
        {
            string id2 = communityIds[index];
            // The removal search covers every slot, slot 0 and required slots included, and stops
            // at the first match.
            for (int i = 0; i < AdjustProtraitInfos.Count; i++)
            {
                var AdjustProtraitInfo = AdjustProtraitInfos[i];
                if (AdjustProtraitInfo.Id == id2)
                {
                    AdjustProtraitInfo.Reset();
                    view.UpdateAdjustProtraitBtn(AdjustProtraitInfos);
                    ShowPartyIcon();
                    return;
                }
            }

            // The second pass fills the first slot that is open and has no Character. Example:
            // with slots player, A, empty, closed, a new id B goes into slot 2. If no slot is
            // free, the loop ends without refreshing the view.
            for (int j = 0; j < AdjustProtraitInfos.Count; j++)
            {
                var AdjustProtraitInfo2 = AdjustProtraitInfos[j];
                if (AdjustProtraitInfo2.Character != null || !AdjustProtraitInfo2.IsOpen)
                {
                    continue;
                }

                AdjustProtraitInfo2.Id = id2;
                view.UpdateAdjustProtraitBtn(AdjustProtraitInfos);
                ShowPartyIcon();
                return;
            }
        }

        private void ShowPartyIcon()
        {
            // Marks the selected list rows. Each occupied slot's id is turned into its position in
            // communityIds, in slot order. Example: communityIds [P, A, B] with slots holding P
            // and B gives [0, 2]. An id missing from the list yields -1 from IndexOf.
            var list = AdjustProtraitInfos.Where(x => x.Id != string.Empty).Select(x => x.Id).ToList();
            List<int> indexes = new List<int>();
            foreach (var item in list)
            {
                int index = communityIds.IndexOf(item);
                indexes.Add(index);
            }
            view.UpdatePartyIcons(indexes);
        }

        public void ShowCommunity(int index)
        {
            select_member_index = index;
            // Only the row count is passed here. Row contents come from UpdateCommunityBtn, which
            // looks up communityIds by the item's Index.
            view.UpdateCommunity(communityIds.Count);
        }

        public void UpdateCommunityBtn(IScrollItme item)
        {
            AdjustCommunityBtnInfo AdjustCommunityBtnInfo = new AdjustCommunityBtnInfo();
            var id = communityIds[item.Index];
            string npcId = GameConfig.Player;
            string infoId = GameConfig.Player;
            if (id != GameConfig.Player)
            {
                Npc npc = Data.Get<Npc>(id);
                npcId = npc.ExteriorId;
                infoId = npc.Id;
            }

            // The flags combine. The player and required members are marked in the party and
            // locked, prohibited members are locked but not marked, and any id currently in a slot
            // is marked. An id that is both required and prohibited ends up locked and marked.
            if(id == GameConfig.Player)
            {
                AdjustCommunityBtnInfo.IsParty = true;
                AdjustCommunityBtnInfo.IsLock = true;
            }
            var exterior = GameData.Exterior[npcId];
            var character = GameData.Character[infoId];
            AdjustCommunityBtnInfo.Protrait = Resource.Load<Sprite>(string.Format(GameConfig.HeadProtraitPath, exterior.Protrait));
            if (adjustment.MustMember != null)
            {
                List<string> mustMember = adjustment.MustMember;
                if (mustMember.Contains(id))
                {
                    AdjustCommunityBtnInfo.IsParty = true;
                    AdjustCommunityBtnInfo.IsLock = true;
                }
            }

            if (adjustment.ProhibitMember != null)
            {
                List<string> prohibitMember = adjustment.ProhibitMember;
                if (prohibitMember.Contains(id))
                {
                    AdjustCommunityBtnInfo.IsLock = true;
                }
            }

            if (CheckSelected(id))
            {
                AdjustCommunityBtnInfo.IsParty = true;
            }

            item.UpdateWidget(AdjustCommunityBtnInfo);
        }

        /// <summary>
        /// Linear search over the slots for an exact id match.
        /// </summary>
        private bool CheckSelected(string id)
        {
            for (int i = 0; i < AdjustProtraitInfos.Count; i++)
            {
                var AdjustProtraitInfo = AdjustProtraitInfos[i];
                if (AdjustProtraitInfo.Id == id)
                    return true;
            }
            return false;
        }

        public void ConfirmAdjustment()
        {
            // Counts slots with no Id, closed empty slots included. It then derives filled =
            // MaxMember - empty and shortfall = MinMember - filled. Example: MinMember 3 with
            // slots player, A, empty, closed gives 2 empty, 2 filled and a shortfall of 1, so the
            // fail hint is formatted with 1.
            var MemberNum = 0;
            foreach (var adjustProtraitInfo in AdjustProtraitInfos)
            {
                if(adjustProtraitInfo.Id.IsNullOrEmpty())
                    MemberNum++;
            }

            var num = MaxMember - MemberNum;
            var confirmNum = MinMember - num;

            if (num < MinMember)
            {
                string conditionFailHint = string.Format(Data.Get<StringTable>(conditionFailHintId)?.Text, confirmNum);
                view.OpenConditionFailWindow(conditionFailHint);
            }
            else
            {
                string hint = Data.Get<StringTable>(confirmHintId)?.Text;
                view.OpenConfirmWindow(hint);
            }
        }

        public void CloseAdjustment()
        {
            // The party is rebuilt from scratch in slot order, with each member flagged as
            // required or not from its slot's IsMust.
            GameData.Party.ClearParty();

            for (int i = 0; i < AdjustProtraitInfos.Count; i++)
            {
                var AdjustProtraitInfo = AdjustProtraitInfos[i];
                if(!AdjustProtraitInfo.Id.IsNullOrEmpty())
                {
                    GameData.Party.AddParty(AdjustProtraitInfo.Id, AdjustProtraitInfo.IsMust);
                }
            }

            view.Hide();
            // After the view hides, the adjustment's cinematic starts by building a
            // RunCinematicAction with its CinematicId and calling GetValue.
            RunCinematicAction runCinematicAction = new RunCinematicAction();
            runCinematicAction.cinematicId = adjustment.CinematicId;
            runCinematicAction.GetValue();

        }

        public void OpenHome()
        {
            // Home opens on form 0, and its hide callback brings this screen back through
            // OpenAdjustment.
            UIHome ui_home = UI.Open<UIHome>();
            ui_home.OpenForm(0);
            ui_home.OnUIHide = OpenAdjustment;
            view.Hide();
        }

        public void OpenAdjustment()
        {
            // Reshowing resets the list and loads the first community entry into the property
            // panel, so communityIds must not be empty.
            view.Show();
            ShowCommunity(0);
            UpdateCommunityProperty(0);
        }
    }

    /// <summary>
    /// Display data for the view's summary. InitAdjustment replaces the default counts with the
    /// values from the record.
    /// </summary>
    public class AdjustmentInfo
    {
        public string MemberLimit;
        public string Name;
        public string Description;
        public Sprite RecommendationElement;
        public Sprite OpposeElement;
        public int MinMember = 1;
        public int MaxMember = 4;
    }
}
