/*
 * Relationship form for one character; CtrlRelationship does the data work and this class draws
 * what it is given. Show sends the FSM a UI event, hides the resident UI and pushes this form onto
 * input, and Hide undoes each of these. SetRelationship caches its three arguments so that a
 * successful gift in PropsWindow_OnResult can redraw through the same call. The hover handlers
 * show the travel and gift tips one at a time, and Cancel or a right click both run the same close
 * sequence.
 */
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.Manager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UIRelationship : UIForm
    {
        [SerializeField] Image community_attribute;//攻击 圖
        [SerializeField] Text community_name;// 名称
        [SerializeField] Image community_head;// 头像
        [SerializeField] Text community_introduction;// 介绍
        [SerializeField] WGFavItem[] community_fav_item;// 好感吻顶
        [SerializeField] WGFavorability[] community_fav_level;//好感 等级
        [SerializeField] InputSelectable input_selectable;
        [SerializeField] GameObject gift_tip;
        [SerializeField] WGTip travel_tip;
        [SerializeField] Slider expbar;
        [SerializeField] Image current_level_icon;  //目前角色的階級icon
        [SerializeField] Animator expbarAni;
        [SerializeField] TouchController TouchArea;
        [SerializeField] WGKeyTip keyTip;

        /// <summary>
        /// When true, ShowTravelTip adds the rank-up line.
        /// </summary>
        bool bCanRankUp = false;
        #region Cache
        CtrlRelationship controller;
        /// <summary>
        /// These hold the last SetRelationship arguments for the redraw after a gift.
        /// </summary>
        string currentId;
        System.Action currentClose;
        System.Action currentClick;
        #endregion

        protected override void Awake()
        {
            // Right clicks on the touch area close the form through OnMouseDown.
            TouchArea.OnMouseDown += OnMouseDown;
            base.Awake();

        }

        #region UIBehaviour
        public override void Show() {
            // The controller is created on the first Show and reused after that.
            if (controller == null) {
                controller = new CtrlRelationship(this);
            }
            keyTip.SetString(WGKeyTip.TipType.Normal);
            Game.FSM.SendEvent("UI");
            UI.HideResidentUI();
            base.Show();
            // Pushed here and popped in Hide, so this form receives key input while it is open.
            Input.Push(this);
            SetInputSelectable(input_selectable);
            // The selection is cleared before SetFirstSelected here, and cleared again in Hide.
            input_selectable.CurrentSelected = null;
            input_selectable.SetFirstSelected();
        }

        public override void Hide() {
            UI.OpenResidentUI();
            base.Hide();
            Input.Pop(this);
            input_selectable.CurrentSelected = null;
            Game.FSM.SendEvent("UI_END");

        }
        #endregion

        #region External Public Methods

        /// <summary>
        /// Shows the character's picture, name and introduction, its liked items and its
        /// favorability levels, each slot past the lists' end hidden, and the progress bar.
        /// </summary>
        public void UpdateRelationship(RelationshipInfo info) {
            community_attribute.sprite = info.CommunityAttribute;
            community_name.text = info.CommunityName;
            community_head.sprite = info.CommunityHead;
            community_introduction.text = info.CommunityIntroduction;
            for (int i = 0; i < community_fav_item.Length; i++) {
                // With 3 favorites and 5 slots, slots 0–2 are filled and slots 3–4 hidden; a null
                // list hides every slot.
                bool has = info.FavItemInfos != null && i < info.FavItemInfos.Count;
                community_fav_item[i].gameObject.SetActive(has);
                if (has) community_fav_item[i].SetFavItem(info.FavItemInfos[i].Name, info.FavItemInfos[i].Icon);
            }
            for (int i = 0; i < community_fav_level.Length; i++) {
                bool has = info.FavLevelInfos != null && i < info.FavLevelInfos.Count;
                community_fav_level[i].gameObject.SetActive(has);
                if (!has) continue;
                // The lock state is set before the current flag and the texts.
                community_fav_level[i].LockFavorability(info.FavLevelInfos[i].IsLock);
                community_fav_level[i].SetFavorability(info.FavLevelInfos[i].IsCurrent, info.FavLevelInfos[i].Title, info.FavLevelInfos[i].Content);
            }
            expbar.value = info.FavValue;
        }


        public void SetRelationship(string _community_id, System.Action _on_relationship_close, System.Action _on_travel_click) {
            currentId = _community_id;
            currentClose = _on_relationship_close;
            currentClick = _on_travel_click;            
            // The controller gets the same arguments that are kept above.
            controller.SetRelationship(_community_id,_on_relationship_close,_on_travel_click);
        }
        #endregion

        #region WG Tips

        public TipInfo CreateTipInfo(WGTip.TipType type ,string title, string value) {
            TipInfo info = new TipInfo() {
                type = type,
                title = title,
                value = value
            };
            return info;
        }
        
        public void ShowTravelTip() {
            List<TipInfo> ti = new List<TipInfo>();
            // Tip lines in order: a big title, the rank-up line when allowed, a context line, then
            // a title line.
            ti.Add(CreateTipInfo(WGTip.TipType.BigTitle, Game.Data.Get<StringTable>("SecondaryInterface0805").Text, ""));
            if (bCanRankUp) ti.Add(CreateTipInfo(WGTip.TipType.FacilityContext, Game.Data.Get<StringTable>("SecondaryInterface0810").Text, ""));
            ti.Add(CreateTipInfo(WGTip.TipType.FacilityContext, Game.Data.Get<StringTable>("SecondaryInterface0806").Text, ""));
            
            ti.Add(CreateTipInfo(WGTip.TipType.Title, Game.Data.Get<StringTable>("SecondaryInterface1004").Text, ""));

            travel_tip.ShowTip(ti);
        }

        public void HideTravelTip() {
            travel_tip.HideTip();
        }

        #endregion

        #region WG Check
        /// <summary>
        /// The travel and gift tips exclude each other: showing one hides the other.
        /// </summary>
        public void OnTravelHover() {
            ShowTravelTip();       
            gift_tip.SetActive(false);
        }
        public void OnGiftHover() {
            gift_tip.SetActive(true);
            HideTravelTip();
        }

        public void OnTravelExit() {
            HideTravelTip();
        }

        public void OnGiftExit() {
            gift_tip.SetActive(false);
        }

        public void OnTravelClick() {

            // The tip is hidden and the controller is told before the form closes.
            OnTravelExit();
            controller.TravelClick();
            Hide();
        }

        public void OnGiftClick() {
            OnGiftExit();
            controller.SortInventory();
        }

        public void OpenPropsWindow(InventoryWindowInfo inventoryWindowInfo) {
            UIGiftInvertoryWindow window = UI.Open<UIGiftInvertoryWindow>();
            // The window is given PropsWindow_OnResult as its result handler.
            window.OpenWindow(inventoryWindowInfo, PropsWindow_OnResult);
        }

        public void PropsWindow_OnResult(bool _result , string _used_props_id)//贈送成功與否
        {
            // On a successful gift the controller's ShowReflect gets the used props id, then
            // SetRelationship redraws with the cached id and callbacks.
            if (_result) { 
                    controller.ShowReflect(_used_props_id);
                    SetRelationship(currentId, currentClose,currentClick);
            }
        }

        /// <summary>
        /// Opens a message window with no result handler.
        /// </summary>
        public void OpenInventoryEmptyWindow(string message) => UI.OpenMessageWindow(message, null, true);


        #endregion

        #region Input
        public override void OnKeyDown(Key key) {
            // The key tip resets to Normal on every key press, including the press that closes the
            // form.
            keyTip.SetString(WGKeyTip.TipType.Normal);
            switch (key) {
                case Key.Cancel:                    
                  
                    // This is the same close sequence as a right click in OnMouseDown; other keys
                    // go to UIForm's handling.
                    controller.OnRelationshipClose();
                    HideTravelTip();
                    gift_tip.SetActive(false);
                    Hide();
                    break;                
                default:
                    base.OnKeyDown(key);
                    break;
            }
        }
        #endregion

        private void OnMouseDown(float x, float y , PointerEventData.InputButton btn)
        {
            // Only the right button closes the form; other buttons are ignored.
            if (btn == PointerEventData.InputButton.Right)
            {
                controller.OnRelationshipClose();
                HideTravelTip();
                gift_tip.SetActive(false);
                Hide();

            }
        }


    }
}
