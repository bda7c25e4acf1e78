/*
 * Item list form that pairs a scrolling button list with an introduction panel and hands the logic
 * to a CtrlFormInventory. Show creates the controller on first use and calls its OnShow.
 * UpdateProps and UpdatePropsIntroduction redraw the view, and button events are forwarded to the
 * controller.
 */
using UnityEngine;
using Fenratro.Data;
using Fenratro.Utility;
using Fenratro.Resource;
using Fenratro.FSM;

namespace Fenratro.UI
{
    public class UIFormInventory : UIForm
    {
        [SerializeField] protected WGTabScroll props;
        [SerializeField] protected WGPropsIntroduction propsIntroduction;
        [SerializeField] private GameObject empty;
        protected CtrlFormInventory ctrlFormInventory;

        protected override void Awake()
        {
            base.Awake();
            SetInputSelectable(props.Selectable);
        }

        public override void Show()
        {
            // Subclasses assign their own controller into ctrlFormInventory before calling
            // base.Show, so this only builds the default one.
            if (ctrlFormInventory == null) {
                ctrlFormInventory = new CtrlFormInventory(this);
            }
            base.Show();
            ctrlFormInventory.OnShow();
            props.Selectable.SetFirstSelected();
        }

        public void UpdateProps(int dataCount)
        {
            // Hiding and reshowing with the selection cleared resets the list before it is rebuilt
            // for dataCount items. An empty list shows the placeholder; otherwise the first item
            // is turned on.
            props.Hide();
            props.Selectable.CurrentSelected = null;
            props.Show();
            props.UpdateWidget(dataCount, false);
            if(dataCount <= 0)
            {
                if (empty != null) empty?.SetActive(true);
            }
            else
            {
                if (empty != null) empty?.SetActive(false);
                props.IsOn(0);
            }
        }

        public void OnPropsBtnUpdated(IScrollItme item) => ctrlFormInventory.UpdatePropsBtn(item);

        public void UpdatePropsIntroduction(PropsIntroductionInfo propsIntroductionInfo) => propsIntroduction.UpdateWidget(propsIntroductionInfo);
        public void OnPropsBtnIsOn(int index, bool isOn)
        {
            // Only a button being turned on drives the introduction; turn-off events are ignored.
            if(isOn) ctrlFormInventory.UpdateIntroduction(index);
        }

        public void OnPropsBtnPressed() => ctrlFormInventory.CheckPropsCondition();

        public virtual void OnConfirmUseProps(string id = "")
        {

        }

        public void OpenConditionFailWindow(string message) => UI.OpenMessageWindow(message, null, true);

    }    
}
