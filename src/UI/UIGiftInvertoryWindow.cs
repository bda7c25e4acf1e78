/*
 * Runs a gift inventory window that reports a single result to the caller of OpenWindow. Show
 * creates the controller on first use and pushes the window onto input, so Show must come before
 * OpenWindow. ExecuteResult invokes the stored callback and then closes, and Close drops the
 * callback, so each opening reports at most once through it. Cancel and a right click report false
 * with an empty id. A confirmed message window calls the controller's UseProps and then its
 * ExecuteResult.
 */
using System;
using UnityEngine;
using Fenratro.Controller;
using Fenratro.Data;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    public class UIGiftInvertoryWindow : UIFormInventory
    {
        [SerializeField]
        private TouchController TouchArea;

        /// <summary>
        /// Typed view of the shared ctrlFormInventory field; returns null while it holds another controller
        /// type.
        /// </summary>
        protected new CtrlGiftInvertoryWindow controller
        {
            get { return ctrlFormInventory as CtrlGiftInvertoryWindow; }
            set { ctrlFormInventory = value; }
        }

        private event Action<bool, string> onResult;

        protected override void Awake()
        {
            TouchArea.OnMouseDown += OnMouseDown;
            base.Awake();
            SetInputSelectable(props.Selectable);
        }

        public override void Show()
        {
            if (controller == null) {
                controller = new CtrlGiftInvertoryWindow(this);
            }
            base.Show();
            Input?.Push(this);
        }

        public override void Close()
        {
            // controller is set only once Show has run, so Close relies on an earlier Show.
            controller.OnHide();
            onResult = null;
            base.Close();
            Input?.Pop(this);
            
        }

        public void OpenWindow(InventoryWindowInfo inventoryWindowInfo, Action<bool, string> onResult = null)
        {
            controller.SetSortInventory(inventoryWindowInfo);
            this.onResult = onResult;
        }

        public void ExecuteResult(bool _result, string _used_props_id)
        {
            // The callback runs before Close, because Close clears onResult.
            onResult?.Invoke(_result, _used_props_id);
            Close();
        }

        public override void OnKeyDown(Key _key)
        {
            switch (_key)
            {
                case Key.Cancel:
                    ExecuteResult(false, "");
                    break;
                default:
                    base.OnKeyDown(_key);
                    break;
            }
        }

        private void OnMouseDown(float x, float y, PointerEventData.InputButton btn)
        {
            if (btn == PointerEventData.InputButton.Right)
            {
                ExecuteResult(false,"");
            }
        }

        public void OpenConfirmWindow(string message) => UI.OpenMessageWindow(message, ConfirmWindow_OnResult, false);

        private void ConfirmWindow_OnResult(bool result)
        {
            // Declining leaves the window open with nothing used.
            if (result)
            {
                controller.UseProps();
                controller.ExecuteResult();
            }
        }
    }
}
