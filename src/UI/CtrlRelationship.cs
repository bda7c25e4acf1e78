/*
 * Builds the data for a character's relationship panel from the `Data` tables and `GameData`, and
 * hands it to a `UIRelationship` view. The same class also filters the inventory for a gift
 * window, and it picks a reaction talk from a used item's favorability value. `SetRelationship`
 * must run first: it stores `community_id`, builds `mapping` and sets the two close/travel
 * callbacks. `SortInventory` puts `mapping` into the props window. `ShowReflect` uses
 * `community_id` both to match item effects and to build the talk id it sends through `OpenTalk`
 * as a game event.
 */
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fenratro.UI
{
    public class CtrlRelationship : CtrlFrom
    {
        /// <summary>
        /// Receives every built info object and every window-open request; it is set only by the
        /// constructor.
        /// </summary>
        UIRelationship view;
        /// <summary>
        /// 開啟CharMenu時的好感度道具欄位數
        /// </summary>
        private const int MaxFavItemCount = 3;

        /// <summary>
        /// 開啟CharMenu時的好感度等級欄位數 
        /// </summary>
        private const int MaxFavLevelCount = 7;

        public Action OnRelationshipClose;
        public Action OnTravelClick;

        /// <summary>
        /// Handed to the props window through `InventoryWindowInfo.Mapping`; it stays null until
        /// `SetCharacterMapping` or `SetRelationship` runs.
        /// </summary>
        CharacterMapping mapping;

        /// <summary>
        /// Set by `SetRelationship`; `ShowReflect` matches `PropsFavorable.Npcid` against it and
        /// puts it into the talk id, so it is empty until a relationship is opened.
        /// </summary>
        string community_id = "";

        const string inventoryEmptyHintId = "SecondaryInterface1501";
        /// <summary>
        /// `{0}` takes `community_id` and `{1}` takes the 0–3 rank computed in `ShowReflect`.
        /// </summary>
        const string reflectId = "t605{0}_90{1}";

        public CtrlRelationship(UIRelationship view)
        {
            this.view = view;
        }

        /// <summary>
        /// Replaces `mapping` with a fresh object on each call, copying the Npc's info and exterior
        /// ids. `npc` is used without a null check, so `_id` must resolve to an Npc row.
        /// </summary>
        public void SetCharacterMapping(string _id)
        {
            Npc npc = Data.Get<Npc>(_id);

            mapping = new CharacterMapping();
            mapping.Id = _id;
            mapping.InfoId = npc.CharacterInfoId;
            mapping.ExteriorId = npc.ExteriorId;
        }

        public void TravelClick()
        {
            OnTravelClick?.Invoke();
        }

        public void CloseRelationship()
        {
            OnRelationshipClose?.Invoke();
        }

        /// <summary>
        /// 開啟道具欄時排序
        /// </summary>
        public void SortInventory()
        {
            // The first pass keeps inventory entries whose Props row exists and whose category
            // number lies in [701, 800); for example, 712 is kept, while 699 and 800 are dropped.
            List<PropsInfo> tempList = new List<PropsInfo>();

            foreach (var item in GameData.Inventory)
            {
                string _props_id = item.Key;
                Props props = Data.Get<Props>(_props_id);
                if (props == null)
                {
                    continue;
                }

                int start = 701;
                int index = (int)props.PropsCategory;

                if (index >= start && index < start + 100)
                {
                    PropsInfo newProp = new PropsInfo(_props_id);
                    newProp.ConditionStatus = PropsInfo.PropsConditionStatus.AllPass;

                    tempList.Add(newProp);
                }
            }

            List<PropsInfo> sortlist = new List<PropsInfo>();

            foreach (PropsInfo item in tempList)
            {
                string _props_id = item.Id;
                Props props = Data.Get<Props>(_props_id);
                if (props == null)
                {
                    continue;
                }

                int index = (int)props.PropsCategory;
                // The second pass narrows the range to below 715, so the final list holds only
                // categories 701 through 714, each rebuilt as a new `PropsInfo` marked `AllPass`.
                if (index < 715)
                {
                    PropsInfo newProp = new PropsInfo(_props_id);
                    newProp.ConditionStatus = PropsInfo.PropsConditionStatus.AllPass;

                    sortlist.Add(newProp);
                }
            }

            // Order follows the enumeration order of `GameData.Inventory`; nothing here reorders
            // the entries.
            tempList.Clear();
            tempList.AddRange(sortlist);

            if (tempList.Count <= 0)
            {
                // With no matching items, the hint text is looked up by id; the `?.` yields a null
                // hint if that string row is missing.
                string hint = Data.Get<StringTable>(inventoryEmptyHintId)?.Text;
                view.OpenInventoryEmptyWindow(hint);
            }
            else
            {
                // `Also` fills the new info object inline with the filtered list and the current
                // `mapping`, so the window receives a stale or null mapping if `SetRelationship`
                // has not run.
                InventoryWindowInfo inventoryWindowInfo = new InventoryWindowInfo().Also(it =>
                {
                    it.Sort = tempList;
                    it.Mapping = mapping;
                });

                view.OpenPropsWindow(inventoryWindowInfo);
            }
        }

        /// <summary>
        /// 開啟CharMenu(subMenu)
        /// </summary>
        /// <param name="_community_id">登場人物id</param>
        /// <param name="_on_relationship_close">關閉CharMenu時呼叫</param>
        /// <param name="_on_travel_click">點擊訪問時呼叫</param>
        public void SetRelationship(string _community_id, Action _on_relationship_close, Action _on_travel_click)
        {
            RelationshipInfo relationshipInfo = new RelationshipInfo();

            // Stored before the lookups below, so that later `SortInventory` and `ShowReflect`
            // calls act on this character.
            community_id = _community_id;

            SetCharacterMapping(community_id);

            OnRelationshipClose = _on_relationship_close;
            OnTravelClick = _on_travel_click;

            Npc gamedataNpc = Data.Get<Npc>(_community_id);
            CommunityData gamedataCommunity = GameData.Community[_community_id];
            CharacterExteriorData gamedataExterior = GameData.Exterior[gamedataNpc.ExteriorId];
            CharacterInfoData gamedataCharacter = GameData.Character[gamedataNpc.CharacterInfoId];

            // The element icon and the half portrait come from `GameConfig` path formats filled
            // with the element's enum number and the exterior's portrait value.
            relationshipInfo.CommunityAttribute = Resource.Load<Sprite>(string.Format(GameConfig.ElementPath, (int)gamedataCharacter.Element));
            relationshipInfo.CommunityName = $"{gamedataExterior.SurName}{gamedataExterior.Name}";
            relationshipInfo.CommunityHead = Resource.Load<Sprite>(string.Format(GameConfig.HalfProtraitPath, gamedataExterior.Protrait));
            relationshipInfo.CommunityIntroduction = gamedataExterior.Description.Replace(true);

            //更新物品資訊以及是否為禮物
            relationshipInfo.FavItemInfos = new List<FavItemInfo>();
            // Progress within the current level, clamped to 0..1; for example, `Exp` 30 with
            // `MaxExp` 120 gives 0.25, and `Exp` above `MaxExp` gives 1.
            relationshipInfo.FavValue = Mathf.Clamp((float)gamedataCommunity.Favorability.Exp / (float)gamedataCommunity.Favorability.MaxExp, 0, 1);
            relationshipInfo.Level = gamedataCommunity.Favorability.Level;

            // Always produces exactly `MaxFavItemCount` (3) entries; slots past the exterior's
            // preference list get a null icon and an empty name, so the view always gets three.
            for (int j = 0; j < MaxFavItemCount; j++)
            {
                FavItemInfo newitem = new FavItemInfo();
                // 超出傾向列表直接填空
                if (j >= gamedataExterior.PreferenceType.Count)
                {
                    newitem.Icon = null;
                    newitem.Name = "";
                }
                else
                {
                    PropsCategory itemtype = gamedataExterior.PreferenceType[j];
                    newitem.Icon = Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, (int)itemtype));
                    // The category's display name is found under the key "PropsCategory" followed
                    // by the enum number.
                    newitem.Name = Data.Get<StringTable>($"PropsCategory{(int)itemtype}").Text; // 道具類型名稱
                }

                relationshipInfo.FavItemInfos.Add(newitem);
            }

            // Must be set before the level loop, because `GetFavorabilityRankText` reads it for
            // each title.
            relationshipInfo.IsLover = gamedataCommunity.Favorability.IsLover;

            // 更新CommunityMenu的好感度資訊

            relationshipInfo.FavLevelInfos = new List<FavLevelInfo>();

            // Levels are 1-based, so `index` runs from 1 to 7 while `i` counts 0 to 6.
            int index = 1;
            for (int i = 0; i < MaxFavLevelCount; i++)
            {
                FavLevelInfo newitem = new FavLevelInfo();
                // For example, at `Level` 3, level 3 is current; 1 and 2 are unlocked but not
                // current; 4 to 7 are locked. At `Level` 0, every entry is locked and none is
                // current.
                if (gamedataCommunity.Favorability.Level == index)
                {
                    newitem.IsCurrent = true;
                }
                else
                {
                    newitem.IsCurrent = false;
                }

                if (index > gamedataCommunity.Favorability.Level)
                {
                    newitem.IsLock = true;
                }
                else
                {
                    newitem.IsLock = false;
                }

                newitem.Title = GetFavorabilityRankText(index, relationshipInfo.IsLover);
                newitem.Content = gamedataCommunity.Favorability.GetFavorabilityByRank(_community_id, index); // 等級對應的好感度描述
                newitem.Content = newitem.Content.Replace(true);

                relationshipInfo.FavLevelInfos.Add(newitem);

                index++;
            }

            view.UpdateRelationship(relationshipInfo);
        }

        /// <summary>
        /// When lovers, rank 7 (`MaxFavLevelCount`) uses the special key; any other rank uses a
        /// two-digit key, so rank 3 reads "Favorability_Rank_03". The string row must exist, as
        /// `.Text` is read directly.
        /// </summary>
        public string GetFavorabilityRankText(int _rank, bool _is_lover)
        {
            string rank = "";

            if (_is_lover && _rank == MaxFavLevelCount)
            {
                rank = "Favorability_Rank_Sp";
            }
            else
            {
                rank = string.Format("Favorability_Rank_{0:00}", _rank);
            }

            return Data.Get<StringTable>(rank).Text;
        }


        public void ShowReflect(string _used_props_id)
        {
            Props props = Data.Get<Props>(_used_props_id);

            int propsvalue = 0;

            // The `break` inside the case leaves only the switch, so the loop goes on; if several
            // favorable effects target this character, the last one wins. Effects for other Npcs
            // leave the value at 0.
            foreach (PropsEffect item in props.PropsEffect)
            {
                switch (item)
                {
                    case PropsFavorable data:
                        if (data.Npcid == community_id)
                        {
                            propsvalue = data.Value;
                            break;
                        }
                        break;
                }
            }

            string talk = "";
            int rank = 0;

            // Value bands: ≤0 → 0, 1–4 → 1, 5–8 → 2, >8 → 3. For example, a value of 6 gives rank
            // 2, and the talk id is formatted with `community_id` and 2.
            if (propsvalue <= 0)
            {
                rank = 0;
            }
            else if (propsvalue > 0 && propsvalue <= 4)
            {
                rank = 1;
            }
            else if (propsvalue > 4 && propsvalue <= 8)
            {
                rank = 2;
            }
            else if (propsvalue > 8)
            {
                rank = 3;
            }

            talk = string.Format(reflectId, community_id, rank);

            OpenTalk(talk);
        }

        /// <summary>
        /// Wraps the talk id in a `TalkEventArgs` with `OnTalkFinish` as the hide callback and
        /// `OnUIEnd` false, then sends it through the global event system.
        /// </summary>
        public void OpenTalk(string talkId)
        {
            Events.TalkEventArgs args = new Events.TalkEventArgs
            {
                TalkId = talkId
            };

            args.OnViewHide = OnTalkFinish;
            args.OnUIEnd = false;
            
            Game.Event.Send(args);
        }

        /// <summary>
        /// Empty; it exists only as the callback assigned to `OnViewHide` in `OpenTalk`.
        /// </summary>
        public void OnTalkFinish()
        {
        }
    }
}
