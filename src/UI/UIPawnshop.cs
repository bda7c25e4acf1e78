/*
 * Runs a pawnshop form with two statuses held by CtrlPawnshop. In PawnshopList the tabs and item
 * list take input. In PawnshopDeal, left and right change the quantity and Submit executes the
 * pawning. The view turns clicks, keys and right clicks into controller calls, and the controller
 * calls back into UpdateProps, the introduction, the deal panel, SetStatusCover and SetInput.
 * Cancel or a right click steps back from Deal to List, and otherwise hides the form. Holding a
 * quantity direction repeats it with a step that grows over time, driven from Update.
 */
using System;
using UnityEngine;
using Fenratro.Controller;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    public class UIPawnshop : UIForm
    {
        [SerializeField]
        private WGTab tab;

        [SerializeField]
        private WGTabScroll props;

        [SerializeField]
        private WGElixirIntroduction propsIntroduction;

        [SerializeField]
        private WGAlchemyDeal itemdeal;

        [SerializeField]
        private GameObject empty;

        [SerializeField]
        private TouchController ListCover;

        [SerializeField]
        private TouchController QuantityCover;

        [SerializeField]
        private TouchController TouchArea;

        [SerializeField]
        private WGKeyTip keyTip;

        bool IsAddBtnDown = false;
        /// <summary>
        /// Shared by the add and sub holds; releasing either resets it to zero.
        /// </summary>
        float heldTime = 0f;

        bool IsSubBtnDown = false;

        /// <summary>
        /// Set after a confirmed pawning so the next UpdateProps resets the scroll once.
        /// </summary>
        bool ResetScroll = false;

        private CtrlPawnshop controller;

        protected override void Awake()
        {
            // All three touch areas share one handler, so a right click on any of them behaves the
            // same.
            ListCover.OnMouseDown += OnMouseDown;
            QuantityCover.OnMouseDown += OnMouseDown;
            TouchArea.OnMouseDown += OnMouseDown;
            base.Awake();
        }

        /// <summary>
        /// The controller is created once; tab 0 is selected on every opening, which selects its
        /// first item when it has one.
        /// </summary>
        public override void Show()
        {
            if (controller == null)
            {
                controller = new CtrlPawnshop(this);
            }
            keyTip.SetString(WGKeyTip.TipType.Pawnshop);
            // Paired with the UI_END event, the opposite Blur call and the input pop in Hide.
            Game.FSM.SendEvent("UI");
            Game.MainCamera.Blur(false, 0.5f, null, 1.5f);
            Input?.Push(this);
            base.Show();
            tab.Show();
            SetInputSelectable(props.Selectable);
            tabindex = 0;
            tab.IsOn(tabindex);
        }

        public override void Hide()
        {
            tab.Hide();
            base.Hide();
            Game.FSM.SendEvent("UI_END");
            Game.MainCamera.Blur(true, 0.1f, null, 1.5f);
            Input?.Pop(this);
            // The hide callback fires once and is then cleared, so a caller must register it again
            // for the next opening.
            OnUIHide?.Invoke();
            OnUIHide = null;
        }

        //-------------Event---------------//
        #region Event_Listener
        public void OnTabBtnIsOn(int index, bool isOn)
        {
            // Any tab toggle returns to the list status, and only the tab being turned on re-sorts
            // the list.
            controller.ChangeStatus(CtrlPawnshop.Status.PawnshopList);
            if (isOn)
            {
                controller.Sort(index);
            }
        }

        public void OnMouseClick()
        {
            if (controller.status == CtrlPawnshop.Status.PawnshopList) controller.ChangeStatus(CtrlPawnshop.Status.PawnshopDeal);
        }

        public override void OnKeyDown(Key key)
        {
            keyTip.SetString(WGKeyTip.TipType.Pawnshop);
            base.OnKeyDown(key);
            int lastindex;
            int inputcount;

            switch (key)
            {
                case Key.LT:
                    // Does nothing while the tab is inactive or already on its first entry.
                    // Otherwise it turns on the previous entry, for example moving from index 2 to
                    // 1.
                    if (!tab.isActiveAndEnabled) return;
                    if (tab.Selectable.CurrentSelected == tab.Selectable.InputNavigations[0]) return;
                    lastindex = tab.Selectable.InputNavigations.IndexOf(tab.Selectable.CurrentSelected);
                    inputcount = tab.Selectable.InputNavigations.Count;
                    
                        tab.IsOn(lastindex - 1);
                    break;
                case Key.RT:
                    // Mirrors LT, stopping at the last of the inputcount entries.
                    if (!tab.isActiveAndEnabled) return;
                    inputcount = tab.Selectable.InputNavigations.Count;
                    if (tab.Selectable.CurrentSelected == tab.Selectable.InputNavigations[inputcount - 1]) return;
                    lastindex = tab.Selectable.InputNavigations.IndexOf(tab.Selectable.CurrentSelected);
                    
                        tab.IsOn(lastindex + 1);
                    break;
                case Key.Cancel:
                    // Cancel does what a right click does: Deal goes back to List, and List hides
                    // the form.
                    if (controller.status == CtrlPawnshop.Status.PawnshopDeal) controller.ChangeStatus(CtrlPawnshop.Status.PawnshopList);
                    else Hide();
                    break;
                case Key.LeftAxisRight:
                case Key.DPadRight:
                    // Pressing starts a hold only in Deal; the matching key up in OnKeyUp ends it.
                    if (controller.status == CtrlPawnshop.Status.PawnshopDeal) OnAddBtnDown();
                    break;
                case Key.LeftAxisLeft:
                case Key.DPadLeft:
                    if (controller.status == CtrlPawnshop.Status.PawnshopDeal) OnSubBtnDown();
                    break;
                case Key.Submit:
                    // A first Submit opens the deal for the selected item, and a second one
                    // executes the pawning.
                    if (controller.status == CtrlPawnshop.Status.PawnshopList) controller.ChangeStatus(CtrlPawnshop.Status.PawnshopDeal);
                    else if (controller.status == CtrlPawnshop.Status.PawnshopDeal) OnDealBtnPressed();
                    break;
                // These keys get only the base handling above.
                case Key.X:
                    break;
                case Key.Y:
                    break;
                case Key.LB:
                    break;
                case Key.RB:
                    break;
            }
        }

        private void OnMouseDown(float x, float y, PointerEventData.InputButton btn)
        {
            if (btn == PointerEventData.InputButton.Right)
            {
                if (controller.status == CtrlPawnshop.Status.PawnshopDeal) controller.ChangeStatus(CtrlPawnshop.Status.PawnshopList);
                else Hide();
            }
        }

        public void SetStatusCover(CtrlPawnshop.Status status)
        {
            // Each status activates the cover over the other area, blocking clicks there while
            // routing right clicks to OnMouseDown.
            switch (status)
            {
                case CtrlPawnshop.Status.PawnshopList:
                    ListCover.gameObject.SetActive(false);
                    QuantityCover.gameObject.SetActive(true);
                    break;
                case CtrlPawnshop.Status.PawnshopDeal:
                    ListCover.gameObject.SetActive(true);
                    QuantityCover.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }
        }

        public override void OnKeyUp(Key key)
        {
            switch (key)
            {
                case Key.LeftAxisRight:
                case Key.DPadRight:
                    if (controller.status == CtrlPawnshop.Status.PawnshopDeal) OnAddBtnUp();
                    break;
                case Key.LeftAxisLeft:
                case Key.DPadLeft:
                    if (controller.status == CtrlPawnshop.Status.PawnshopDeal) OnSubBtnUp();
                    break;
                default:
                    break;
            }
        }

        #endregion

        //-------------Method---------------//
        #region Method
        public void UpdateProps(int dataCount, bool isReset)
        {
            // A pending ResetScroll forces a reset for this call and is then cleared.
            if (ResetScroll) isReset = true;

            props.UpdateWidget(dataCount, isReset);

            if (ResetScroll)
            {
                ResetScroll = false;
            }

            // With entries, the empty marker is hidden and the first entry is turned on. With
            // none, only the marker is shown.
            if (dataCount > 0)
            {
                if (empty != null) empty?.SetActive(false);
                props.IsOn(0);
            }
            else
            {
                if (empty != null) empty?.SetActive(true);
            }
        }

        public void OnPropsBtnUpdated(IScrollItme item) => controller.UpdatePropBtn(item);

        public void UpdatePropsIntroduction(ElixirIntroductionInfo propsIntroductionInfo) => propsIntroduction.UpdateWidget(propsIntroductionInfo);

        public void UpdateAlchemyDeal(AlchemyDealInfo itemdealinfo) => itemdeal.UpdateWidget(itemdealinfo);

        public void OpenConfirmWindow(string message) => UI.OpenMessageWindow(message, ConfirmWindow_OnResult, false);

        private void ConfirmWindow_OnResult(bool result)
        {
            if (result)
            {
                // Set before Refresh so the next UpdateProps call resets the scroll.
                ResetScroll = true;
                controller.ChangeStatus(CtrlPawnshop.Status.PawnshopList);
                controller.ConfirmPawning();
                controller.Refresh();
            }
        }

        //-------------方法-当点击某个子控件即改变介绍窗口的内容---------------//
        public void OnPropBtnIsOn(int index, bool isOn)
        {
            // Selecting an item shows its introduction and resets the deal for it.
            if (isOn)
            {
                controller.UpdateIntroduction(index);
                controller.ResetPawnDeal();
            }
        }

        //-------点击Tab按钮进入Deal界面---------//
        public void OnTabBtnPressed() => controller.ChangeStatus(CtrlPawnshop.Status.PawnshopDeal);

        //-------------Quantity---------------//
        public void OnAddBtnDown()
        {
            //按下之后加事件设置flag为True
            IsAddBtnDown = true;
            // The first step of 1 applies immediately, and Update keeps sending steps while the
            // key stays down.
            controller.OperatePawnDeal();
            controller.UpdatePawnshopDeal(1);
            //当抬起按键的时候执行抬起方法设置flag为false
        }

        public void OnAddBtnUp()
        {
            IsAddBtnDown = false;
            // Zeroing heldTime first makes the final update a step of 0.
            heldTime = 0f;
            controller.UpdatePawnshopDeal((int)heldTime);
        }

        public void OnSubBtnDown()
        {
            IsSubBtnDown = true;
            controller.OperatePawnDeal();
            controller.UpdatePawnshopDeal(-1);
        }

        public void OnSubBtnUp()
        {
            IsSubBtnDown = false;
            heldTime = 0f;
            controller.UpdatePawnshopDeal((int)heldTime);
        }

        public void OnDealBtnPressed() => controller.ExecutePawning();

        #endregion

        public void SetInput(CtrlPawnshop.Status status)
        {
            switch (status)
            {
                case CtrlPawnshop.Status.PawnshopList:
                    SetInputSelectable(props.Selectable);
                    break;
                case CtrlPawnshop.Status.PawnshopDeal:
                    RemoveInputSelectable(props.Selectable);
                    break;
            }
        }

        private void Update()
        {
            if (IsAddBtnDown)
            {
                // heldTime grows by 1.5 times fixedDeltaTime each frame and caps at 3, and the int
                // cast floors it. With a fixedDeltaTime of 0.02 it gains 0.03 per frame. It sends
                // 0 for the first 33 frames and 1 from frame 34, reaching 3 after about 100
                // frames.
                heldTime += Time.fixedDeltaTime * 1.5f;
                heldTime = heldTime > 3f ? 3f : heldTime;
                controller.UpdatePawnshopDeal((int)heldTime);
            }
            if (IsSubBtnDown)
            {
                heldTime += Time.fixedDeltaTime * 1.5f;
                heldTime = heldTime > 3f ? 3f : heldTime;
                // The sub hold sends the same growing step negated. Holding both at once makes
                // heldTime grow twice per frame.
                controller.UpdatePawnshopDeal(-(int)heldTime);
            }
        }
        int tabindex = 0;
    }
}
