/*
 * Inventory form that adds category tabs on top of UIFormInventory and is driven by a
 * CtrlInventory. Turning a tab on asks the controller to reload that category. LB and RB step the
 * tab selection, and UpdateTabNotice lights per-tab markers.
 */
using System.Collections.Generic;
using Fenratro.Controller;
using UnityEngine;

namespace Fenratro.UI
{
    public class UIInventory : UIFormInventory
    {
        [SerializeField] private WGTab tab;
        [SerializeField] private List<GameObject> TabNotices;

        /// <summary>
        /// Reads the shared base field as CtrlInventory and writes through to it, so the base Show
        /// finds a controller and does not build the default one.
        /// </summary>
        protected CtrlInventory controller { get { return ctrlFormInventory as CtrlInventory; } set { ctrlFormInventory = value; } }

        public override void Show()
        {
            if (controller == null)
            {
                controller = new CtrlInventory(this);
            }
            base.Show();
            tab.Show();
            // Turning on tab 0 on every show starts the form from the first category.
            tab.IsOn(0);
            controller.OnShow();
        }

        public override void Hide()
        {
            tab.Hide();
            base.Hide();
        }

        public void OnTabBtnIsOn(int index, bool isOn)
        {
            if (isOn) controller.UpdateInventory(index);
        }

        /// <summary>
        /// 讀取提示
        /// </summary>
        /// <param name="index">類型(按讀取丟參)</param>
        /// <param name="isOn">亮起/關閉(亮起就是有東西)</param>
        public void UpdateTabNotice(int index, bool isOn)
        {
            // index must be within TabNotices, which holds one entry per tab.
            TabNotices[index].SetActive(isOn);
        }

        public override void OnKeyDown(Key key)
        {
            switch(key)
            {
                case Key.LB:
                    // LB and RB move the tab selection to its left or right navigation neighbour.
                    tab.Selectable.CurrentSelected = tab.Selectable.FindNavigation(Direction.Left);
                    break;
                case Key.RB:
                    tab.Selectable.CurrentSelected = tab.Selectable.FindNavigation(Direction.Right);
                    break;
                default:
                    base.OnKeyDown(key);
                    break;
            }           
        }
    }
}
