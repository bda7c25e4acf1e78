/*
 * Drives the home screen's shared side widgets (community list, basic info, overview, and
 * character property) around whichever tab form is open. OnShow builds a list of character
 * mappings from the open community entries. ShowForm picks which widgets to refresh or hide from
 * the opened form's class name. Static status flags record which widgets are showing, so Update
 * calls skip the redraw unless forced. ChangeCharacter moves the selected index and force-redraws
 * only the widgets already showing. OnShow has to run before ShowForm, because every widget update
 * indexes into the mapping list with communityIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fenratro.Data;
using Fenratro.Utility;
using Fenratro.Controller;
using Fenratro.Battle;
using System.Linq;
using Newtonsoft.Json;

namespace Fenratro.UI
{
    public class CtrlHome : CtrlFormTab
    {
        //背景, 基本資訊, 屬性介紹
        enum HomeWidgetType
        {
            Community = 0,
            BasicInfo = 1,
            Overview = 2,
            CharacterProperty = 3
        }

        private const int count = 5;

        /// <summary>
        /// The flags are static, so every CtrlHome instance shares them and they outlive any one
        /// instance. Each flag is set true by its widget's Update method and cleared by its Hide
        /// method.
        /// </summary>
        private static EnumArray<HomeWidgetType, bool> status = new EnumArray<HomeWidgetType, bool>()
        {
            { HomeWidgetType.Community, false},
            { HomeWidgetType.BasicInfo, false},
            { HomeWidgetType.Overview, false },
            { HomeWidgetType.CharacterProperty, false },
        };

        private UIHome view;
        private List<int> indexMapping = new List<int>();
        private List<CharacterMapping> characterMapping = new List<CharacterMapping>();
        private bool isExist = false;
        /// <summary>
        /// This is the index into characterMapping of the selected character. HideCommunity resets
        /// it to 1, and ShowForm clamps it to the last entry when the list is shorter.
        /// </summary>
        private int communityIndex = 1;

        public CtrlHome(UIHome view, Type[] forms) : base(forms)
        {
            this.view = view;
        }

        public void OnShow()
        {
            // The list is rebuilt from scratch on each call, in GameData.Community's enumeration
            // order. Community list items use that same order through their Index.
            characterMapping.Clear();
            foreach (var community in GameData.Community)
            {
                string id = community.Key;
                // Closed entries are left out, so list indices don't match positions in
                // GameData.Community.
                if (!GameData.Community[id].isOpen) continue;
                CharacterMapping character = new CharacterMapping();
                // The player has no Npc record, so its own id is used as the key for the info and
                // exterior lookups too.
                if (id == GameConfig.Player)
                {
                    character.Id = character.InfoId = character.ExteriorId = id;
                }
                else
                {
                    Fenratro.Data.Npc npcData = this.Data.Get<Fenratro.Data.Npc>(id);
                    // An id with no Npc record is logged and skipped instead of being added with
                    // empty keys.
                    if (npcData == null)
                    {
                        Logger.Log($"找不到ID: {id}的的NPC, 請檢查Npc.txt");
                        continue;
                    }
                    character.Id = id;
                    character.InfoId = npcData.CharacterInfoId;
                    character.ExteriorId = npcData.ExteriorId;
                }
                characterMapping.Add(character);
            }
        }

        public override void ShowForm(int index)
        {
            // The base call hides the previous form and makes the newly opened one current before
            // its type is inspected below.
            base.ShowForm(index);
            // Money is redrawn on every tab switch, whichever form opens.
            UpdateMoney();
            // This clamp runs before any widget reads characterMapping[communityIndex]. For
            // example, with 1 mapping and the default index 1, the index becomes 0.
            if (communityIndex >= characterMapping.Count) communityIndex = characterMapping.Count - 1;
            // The widget set is chosen by the opened form's concrete class name. A form type not
            // listed here leaves every widget as it was.
            switch (current.GetType().Name)
            {
                // UIStatus and UIMedicine show the overview alongside the character widgets, while
                // UIMartialArts and UIEquip hide it. All four then tell the view which character
                // is selected.
                case nameof(UIStatus):
                    UpdateCommunity();
                    UpdateOverview();
                    UpdateBasicInfo();
                    UpdateCharacterProperty();
                    view.NotifyCharacterChanged(characterMapping[communityIndex]);
                    break;
                case nameof(UIMartialArts):
                    UpdateCommunity();
                    HideOverview();
                    UpdateBasicInfo();
                    UpdateCharacterProperty();
                    view.NotifyCharacterChanged(characterMapping[communityIndex]);
                    break;
                case nameof(UIEquip):
                    UpdateCommunity();
                    UpdateBasicInfo();
                    UpdateCharacterProperty();
                    HideOverview();
                    view.NotifyCharacterChanged(characterMapping[communityIndex]);
                    break;
                case nameof(UIMedicine):
                    UpdateCommunity();
                    UpdateOverview();
                    UpdateBasicInfo();
                    UpdateCharacterProperty();
                    view.NotifyCharacterChanged(characterMapping[communityIndex]);
                    Debug.Log("---------------------------" + nameof(CtrlMedicine) + "----------" + nameof(ShowForm));
                    break;
                case nameof(UIInventory):
                    // Inventory shows only the player's overview and hides the character widgets.
                    // HideCommunity also resets the selection to 1 for the next tab.
                    ShowPlayerOverview();
                    HideCommunity();
                    HideBasicInfo();
                    HideCharacterProperty();
                    break;
            }
        }

        public override void HideForm()
        {
            // Every widget is hidden and its flag cleared before the form itself hides, so the
            // next ShowForm draws each widget again from scratch.
            HideCommunity();
            HideOverview();
            HideBasicInfo();
            HideCharacterProperty();
            base.HideForm();
        }

        public void ChangeCharacter(int index)
        {
            // Selecting the same index again does nothing. Otherwise, only widgets whose flag is
            // true are redrawn, with force set, because an unforced Update skips a widget that is
            // already showing.
            if (communityIndex == index) return;
            communityIndex = index;
            if (status[HomeWidgetType.BasicInfo]) UpdateBasicInfo(true);
            if (status[HomeWidgetType.Overview]) UpdateOverview(true);
            if (status[HomeWidgetType.CharacterProperty]) UpdateCharacterProperty(true);
            view.NotifyCharacterChanged(characterMapping[communityIndex]);
        }

        #region Community

        private void UpdateCommunity()
        {
            // The first showing builds the list with one item per mapping and selects the current
            // index. Later calls only notify the view of the selected character.
            if (!status[HomeWidgetType.Community])
            {
                status[HomeWidgetType.Community] = true;
                view.UpdateCommunity(characterMapping.Count);
                view.SelectCharacter(communityIndex);
            }
            else
            {
                view.NotifyCharacterChanged(characterMapping[communityIndex]);
            }
        }

        private void HideCommunity()
        {
            view.HideCommunity();
            status[HomeWidgetType.Community] = false;
            // Resetting to 1 means the next showing selects the second mapping, unless ShowForm's
            // clamp lowers the index.
            communityIndex = 1;
        }

        /// <summary>
        /// Fills one list item from the mapping at the item's Index. The portrait comes from the
        /// exterior record, the party flag is set when the id is in GameData.Party, and the
        /// selected flag is set when the index equals communityIndex.
        /// </summary>
        public void UpdateCommunityBtn(IScrollItme item)
        {
            CommunityInfo info = new CommunityInfo();

            CharacterMapping mapper = characterMapping[item.Index];
            CharacterExteriorData exterior = GameData.Exterior[mapper.ExteriorId];
            CharacterInfoData character = GameData.Character[mapper.InfoId];
            info.Protrait = Resource.Load<Sprite>(string.Format(GameConfig.HeadProtraitPath, exterior.Protrait));
            info.IsParty = GameData.Party.Contains(mapper.Id);
            info.IsSelected = item.Index == communityIndex;
            item.UpdateWidget(info);
        }
        #endregion

        private void UpdateMoney() => view.UpdateMoney(GameData.Money.ToString());

        #region BasicInfo
        public void UpdateBasicInfo(bool isForce = false)
        {
            // An unforced call draws only while the widget is hidden. A forced call redraws it for
            // the current selection, and the flag is set after the view update.
            if (!isForce && status[HomeWidgetType.BasicInfo]) return;
            CharacterMapping mapper = characterMapping[communityIndex];
            CharacterExteriorData exterior = GameData.Exterior[mapper.ExteriorId];
            CharacterInfoData character = GameData.Character[mapper.InfoId];
            BasicInfo info = new BasicInfo();
            // Surname and name are joined with no separator; for example, "A" and "B" give "AB".
            info.FullName = exterior.SurName + exterior.Name;
            info.Protrait = Resource.Load<Sprite>(string.Format(GameConfig.HeadProtraitPath, exterior.Protrait));
            // The element sprite path is formatted with the element's integer value, not its name.
            info.Element = Resource.Load<Sprite>(string.Format(GameConfig.ElementPath, (int)character.Element));
            view.UpdateBasicInfo(info);
            status[HomeWidgetType.BasicInfo] = true;
        }
        private void HideBasicInfo()
        {
            view.HideBasicInfo();
            status[HomeWidgetType.BasicInfo] = false;
        }
        #endregion

        #region Overview
        public void UpdateOverview(bool isForce = false)
        {
            // Same rule as UpdateBasicInfo: without force, an overview that is already showing is
            // left as is.
            if (!isForce && status[HomeWidgetType.Overview]) return;
            view.UpdateOverview(characterMapping[communityIndex].Id);
            status[HomeWidgetType.Overview] = true;
        }

        private void ShowPlayerOverview()
        {
            //如果手放開時  面板的介面剛好是最後一個  就會出錯(原因是 選單 與其UI的連動沒有辦法同步)
            if (communityIndex >= characterMapping.Count) communityIndex = characterMapping.Count-1;
            // The overview is updated when the selection is not already the player or the overview is hidden.
            if (characterMapping[communityIndex].Id != GameConfig.Player || !status[HomeWidgetType.Overview])
            {
                // The overview is drawn for the player whatever character is selected, since this
                // path serves the inventory tab.
                view.UpdateOverview(GameConfig.Player);
            }
        }

        private void HideOverview()
        {
            view.HideOverview();
            status[HomeWidgetType.Overview] = false;
        }


        #endregion

        #region CharacterProperty

        public void UpdateCharacterProperty(bool isForce = false)
        {
            // The property and four-attribute panels are drawn and hidden together under the
            // single CharacterProperty flag.
            if (!isForce && status[HomeWidgetType.CharacterProperty]) return;
            UpdateProperty();
            UpdateFourAttributes();
            status[HomeWidgetType.CharacterProperty] = true;
        }

        private void HideCharacterProperty()
        {
            HideProperty();
            HideFourAttributes();
            status[HomeWidgetType.CharacterProperty] = false;
        }

        private void UpdateProperty()
        {
            CharacterMapping mapper = characterMapping[communityIndex];
            CharacterInfoData character = GameData.Character[mapper.InfoId];
            PropertyInfo info = new PropertyInfo();
            // HP and MP are passed to the view as numbers together with their maximums, while
            // every other stat is passed as a string.
            info.Hp = character.Property[CharacterProperty.HP].Value;
            info.MaxHp = character.Property[CharacterProperty.Max_HP].Value;
            info.Mp = character.Property[CharacterProperty.MP].Value;
            info.MaxMp = character.Property[CharacterProperty.Max_MP].Value;
            info.Attack = character.Property[CharacterProperty.Attack].Value.ToString();
            info.Defense = character.Property[CharacterProperty.Defense].Value.ToString();
            info.Hit = character.Property[CharacterProperty.Hit].Value.ToString();
            info.Dodge = character.Property[CharacterProperty.Dodge].Value.ToString();
            info.Parry = character.Property[CharacterProperty.Parry].Value.ToString();
            info.Critical = character.Property[CharacterProperty.Critical].Value.ToString();
            info.CounterAttack = character.Property[CharacterProperty.Counter].Value.ToString();
            info.Move = character.Property[CharacterProperty.Move].Value.ToString();
            view.UpdateProperty(info);
        }

        private void HideProperty() => view.HideProperty();
        
        private void UpdateFourAttributes()
        {
            CharacterMapping mapper = characterMapping[communityIndex];
            CharacterInfoData character = GameData.Character[mapper.InfoId];
            FourAttributesInfo info = new FourAttributesInfo();
            // Each of the four values comes from GetUpgradeableProperty, not from the Property
            // table used by UpdateProperty.
            info.Str = character.GetUpgradeableProperty(CharacterUpgradableProperty.Str).ToString();
            info.Vit = character.GetUpgradeableProperty(CharacterUpgradableProperty.Vit).ToString();
            info.Dex = character.GetUpgradeableProperty(CharacterUpgradableProperty.Dex).ToString();
            info.Spr = character.GetUpgradeableProperty(CharacterUpgradableProperty.Spi).ToString();
            info.Point = "0";
            view.UpdateFourAttributes(info);
        }

        private void HideFourAttributes() => view.HideFourAttributes();

        /// <summary>
        /// Opens the four-attribute window for the member shown; its result is shown once confirmed.
        /// </summary>
        public void OpenFourAttributesWindow()
        {
            UIFourAttributesWindow window = UI.Open<UIFourAttributesWindow>();
            // The handler ignores the result value and force-redraws the property panels for
            // whichever character is selected when the window reports.
            window.OnResult += result => UpdateCharacterProperty(true);
            window.OpenWindow(characterMapping[communityIndex].InfoId);
        }

        #endregion
    }

    /// <summary>
    /// Keys that link one community member to its records: Id for community and party lookups,
    /// InfoId for GameData.Character, and ExteriorId for GameData.Exterior.
    /// </summary>
    public class CharacterMapping
    {
        public string Id;
        public string InfoId;
        public string ExteriorId;
    }

    /// <summary>
    /// A mapping that also carries a WuxiaUnit reference.
    /// </summary>
    public class WuxiaUnitMapping : CharacterMapping
    {
        public WuxiaUnit Unit;
    }
}
