/*
 * Pop-up item picker built on UIFormInventory that reports a yes/no result to whoever opened it.
 * Show creates the CtrlInventoryWindow on first use and pushes input. OpenWindow then passes the
 * sorting info to the controller and stores the callback. ExecuteResult reports the answer and
 * closes, and Close clears the callback, so each opening answers at most once.
 */
using System;
using Fenratro.Controller;
using Fenratro.FSM;
using Fenratro.Resource;
using UnityEngine;

namespace Fenratro.UI
{
    public class UIInventoryWindow : UIFormInventory
    {
        [SerializeField] private TouchController TouchArea;

        protected CtrlInventoryWindow controller { get { return ctrlFormInventory as CtrlInventoryWindow; } set { ctrlFormInventory = value; } }

        private event Action<bool> onResult;

        protected override void Awake()
        {
            // A right click anywhere on the touch area counts as a cancel.
            TouchArea.OnMouseDown += OnMouseDown;
            base.Awake();
            SetInputSelectable(props.Selectable);
        }

        public override void Show()
        {
            if (controller == null)
            {
                controller = new CtrlInventoryWindow(this);
            }
            base.Show();
            Input?.Push(this);
        }

        public override void Close()
        {
            controller.OnHide();
            onResult = null;
            base.Close();
            Input?.Pop(this);
        }

        /// <summary>
        /// The controller exists only after the first Show, so this call must follow Show.
        /// </summary>
        public void OpenWindow(InventoryWindowInfo inventoryWindowInfo, Action<bool> onResult = null)
        {
            controller.SetSortInventory(inventoryWindowInfo);
            this.onResult = onResult;
        }

        public void ExecuteResult(bool result)
        {
            onResult?.Invoke(result);
            Close();
        }

        public override void OnKeyDown(Key key)
        {
            // The cancel key reports false, the same as a right click.
            if (key == Key.Cancel)
            {
                ExecuteResult(false);
            }
            else
                base.OnKeyDown(key);
        }

        private void OnMouseDown(float x, float y, UnityEngine.EventSystems.PointerEventData.InputButton btn)
        {
            if (btn == UnityEngine.EventSystems.PointerEventData.InputButton.Right)
            {
                ExecuteResult(false);
            }
        }
    }
}
