/*
 * Shop screen that forwards list, selection and purchase events to a CtrlShop controller and
 * displays what it sends back: the product list, a product description, the coin count and message
 * windows. The controller is created on the first Show, so methods that use it, such as
 * OnShopBtnUpdated and ConfirmWindow_OnResult, depend on Show having run. Show and Hide pair their
 * FSM events, camera blur calls and input stack push and pop.
 */
using UnityEngine;
using Fenratro.Controller;

namespace Fenratro.UI
{
    public class UIShop : UIForm
    {
        //商店
        [SerializeField]
        private WGTabScroll shop;
        //商品简介
        [SerializeField]
        private WGCommodityIntroduction commodityIntroduction;
        //擁有的幣數
        [SerializeField]
        private WGText hasMoney;
        // 觸碰區域	
        [SerializeField]
        private TouchController TouchArea;
        /// <summary>
        /// 按键提示
        /// </summary>
        [SerializeField] private WGKeyTip keyTip;

        protected override void Awake()
        {
            // Subscribed once in Awake rather than in Show, so the right-click handler stays
            // attached across every Show and Hide.
            TouchArea.OnMouseDown += OnMouseDown;
            base.Awake();
        }

        private CtrlShop controller;

        public override void Show()
        {
            if(controller==null)
            {
                controller = new CtrlShop(this);
            }

            keyTip.SetString(WGKeyTip.TipType.Normal);
            Game.FSM.SendEvent("UI");
            Game.MainCamera.Blur(false, 0.5f, null, 1.5f);
            Input?.Push(this);
            base.Show();

            // Shop data is built only after base.Show, and the first item is selected after that,
            // so there is something to select.
            controller.IntiShop();
            SetInputSelectable(shop.Selectable);
            shop.Selectable.SetFirstSelected();
        }

        public override void Hide()
        {
            base.Hide();
            Game.FSM.SendEvent("UI_END");
            Game.MainCamera.Blur(true, 0.1f, null, 1.5f);
            Input?.Pop(this);

            // The hide callback is invoked and then cleared, so each assigned callback runs at
            // most once.
            OnUIHide?.Invoke();
            OnUIHide = null;
        }

        public override void OnKeyDown(Key key)
        {
            keyTip.SetString(WGKeyTip.TipType.Normal);
            base.OnKeyDown(key);
            switch (key)
            {
                case Key.Cancel:
                    Hide();
                    break;
            }
        }

        private void OnMouseDown(float x, float y, UnityEngine.EventSystems.PointerEventData.InputButton btn)
        {
            if (btn == UnityEngine.EventSystems.PointerEventData.InputButton.Right)
            {
                Hide();
            }
        }

        /// <summary>
        /// shop選項被改變了
        /// </summary>
        public void UpdateShop(int dataCount)
        {
            // The selection is saved and set to null while the list is rebuilt with dataCount
            // items, then restored, so the cursor stays on the same item after a refresh.
            var select = shop.Selectable.CurrentSelected;
            shop.Hide();
            shop.Selectable.CurrentSelected = null;
            shop.Show();
            shop.UpdateWidget(dataCount,false);
            shop.Selectable.CurrentSelected = select;
        }

        //按鈕初始化
        public void OnShopBtnUpdated(IScrollItme item)
        {
            controller.UpdateShopBtn(item);
        }

        //更新簡介
        public void UpdateCommodityIntroduction(CommodityIntroductionInfo commodityIntroductionInfo)
        {
            commodityIntroduction.UpdateWidget(commodityIntroductionInfo);
        }

        public void OpenConfirmWindow(string message)
        {
            this.UI.OpenMessageWindow(message, ConfirmWindow_OnResult, false);
        }
        private void ConfirmWindow_OnResult(bool result)
        {
            // A confirmed purchase is carried out, and the shop is rebuilt so the list reflects
            // it; a cancel does nothing.
            if (result)
            {
                controller.ConfirmBuy();
                controller.IntiShop();
            }
        }
        
        public void OpenFinishWindow(string message)
        {
            this.UI.OpenMessageWindow(message, FinishWindow_OnResult, true);
        }
        private void FinishWindow_OnResult(bool result) { }
        

        public void OpenInProgressWindow(string message)
        {
            this.UI.OpenMessageWindow(message, null, true);
        }

        //商品點擊更改顯示
        public void OnCommodityBtnIsOn(int index, bool isOn)
        {
            // Only the item being turned on updates the description; the event for the item losing
            // its on state is ignored.
            if(isOn)
            {
                controller.UpdateIntroduction(index);
            }
        }

        public void OnCommodityBtnPressed()
        {
            controller.ExecuteBuy();
        }

        public void UpdateHasMoney(int money)
        {
            hasMoney.Text = money.ToString();
        }

    }
}
