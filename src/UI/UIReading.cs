/*
 * Reading screen form. It forwards tab and book selections to a CtrlReading controller and
 * displays what the controller sends back: the book list, introductions, NPC talk and tab notices.
 * The controller is created on the first Show and receives this form, so the forwarding methods
 * rely on Show having run. Show and Hide are paired: Show sends "UI", changes the camera blur and
 * pushes this form onto the input stack, and Hide undoes each step, then fires and clears
 * OnUIHide. Accepting the confirm window tells the controller and closes the form; LT and RT step
 * through the tabs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Fenratro.FSM;
using Fenratro.Utility;
using Fenratro.Controller;
using System.Collections.Generic;

namespace Fenratro.UI
{
    public class UIReading : UIForm
    {
        public System.Action continuationTalk;
        public System.Action<string> onReading;

        [SerializeField]
        private WGTab tab;
        [SerializeField]
        private WGTabScroll book;
        [SerializeField]
        private WGBookIntroduction bookIntroduction;
        [SerializeField]
        private WGNpcTalk npcTalk;
        [SerializeField]
        private WGSkillsIntroduction skillsIntroduction;
        [SerializeField]
        private WGMantraIntroduction mantraIntroduction;
        [SerializeField]
        private WGMixedStudyIntroduction mixedStudyIntroduction;
        [SerializeField]
        private List<GameObject> TabNotices;
        [SerializeField]
        private TouchController TouchArea;
        [SerializeField]
        private WGKeyTip keyTip;

        private CtrlReading controller;

        protected override void Awake()
        {
            // Right clicks on the touch area close the form; see OnMouseDown.
            TouchArea.OnMouseDown += OnMouseDown;
            base.Awake();
            SetInputSelectable(book.Selectable);
        }

        public override void Show()
        {
            // Created once and reused for every later Show.
            if (controller == null)
            {
                controller = new CtrlReading(this);
            }
            keyTip.SetString(WGKeyTip.TipType.Facility);
            Game.FSM.SendEvent("UI");
            Game.MainCamera.Blur(false, 0.5f, null, 1.5f);
            // When Input is null the push is skipped, and Hide skips the matching pop.
            Input?.Push(this);
            base.Show();
            tab.Show();
            // The controller is prepared before tab 0 is selected.
            controller.OnShow();
            tab.IsOn(0);
        }

        public override void Hide()
        {
            tab.Hide();
            base.Hide();
            Game.FSM.SendEvent("UI_END");
            Game.MainCamera.Blur(true, .1f, null, 1.5f);
            Input?.Pop(this);
            // Fired once and then cleared, so a later Hide does not repeat the callback.
            OnUIHide?.Invoke();
            OnUIHide = null;
        }

        /// <summary>
        /// Only selection is acted on; isOn false is ignored. The same applies to book buttons
        /// below.
        /// </summary>
        public void OnTabBtnIsOn(int index,bool isOn)
        {
            if (isOn) controller.UpdateBooks(index);
        }

        public void OnBooksBtnIsOn(int index,bool isOn)
        {
            if (isOn) controller.UpdateIntroduction(index);
        }

        /// <summary>
        /// With zero books the controller shows the empty state. Otherwise the controller and the
        /// list both select the first book.
        /// </summary>
        public void UpdateBook(int dataCount, bool isReset)
        {
            book.UpdateWidget(dataCount, isReset);
            if (dataCount == 0)
                controller.UpdateNoneBook();
            else {
                controller.SetFirstSelect();
                book.IsOn(0);
            }
        }

        public void UpdateTabNotice(int index,bool isOn)
        {
            // The index must lie within TabNotices.
            TabNotices[index].SetActive(isOn);
        }

        public void OnBookBtnUpdated(IScrollItme item) => controller.UpdateBookBtn(item);
        public void UpdateBookIntroduction(BookIntroductionInfo bookIntroductionInfo) => bookIntroduction.UpdateWidget(bookIntroductionInfo);
        public void UpdataNPCTalk(NPCTalk npcTalkInfo) => npcTalk.UpdateWidget(npcTalkInfo);

        /// <summary>
        /// Only one of the three introduction panels is visible at a time; each update method hides
        /// the other two.
        /// </summary>
        public void UpdateSkillIntroduction(SkillsIntroductionInfo skillsIntroductionInfo)
        {
            skillsIntroduction.UpdateWidget(skillsIntroductionInfo);
            mantraIntroduction.Hide();
            mixedStudyIntroduction.Hide();
        }
        public void UpdateMantraIntroduction(MantraIntroductionInfo mantraIntroductionInfo)
        {
            mantraIntroduction.UpdateWidget(mantraIntroductionInfo);
            skillsIntroduction.Hide();
            mixedStudyIntroduction.Hide();
        }
        public void UpdateMixedStudyIntroduction(MixedStudyIntroductionInfo mixedStudyIntroductionInfo)
        {
            mixedStudyIntroduction.UpdateWidget(mixedStudyIntroductionInfo);
            skillsIntroduction.Hide();
            mantraIntroduction.Hide();
        }
        public void OnBookBtnPressed() => controller.OpenConfirmWindow();

        public void OpenConfirmWindow(string message) => UI.OpenMessageWindow(message, ConfirmWindow_OnResult, false);

        public void OnReading(string movie_id)
        {
            onReading?.Invoke(movie_id);
        }

        /// <summary>
        /// Declining does nothing. Accepting clears OnUIHide before Hide, so that callback is not
        /// fired for this close.
        /// </summary>
        void ConfirmWindow_OnResult(bool result)
        {
            if(result)
            {
                controller.ConfirmReading();
                OnUIHide = null;
                Hide();
            }
        }

        public void OpenConditionFailWindow(string message) => UI.OpenMessageWindow(message,null,true);

        public override void OnKeyDown(Key key)
        {
            // The key tip is reset on every key press, including keys handled by the base class.
            keyTip.SetString(WGKeyTip.TipType.Facility);
            switch (key)
            {
                case Key.LT:
                    if (tab.isActiveAndEnabled)
                    {
                        // LT on the first tab does nothing; otherwise it selects the tab one to
                        // the left. When the tab widget is inactive, the key falls through to
                        // base.OnKeyDown.
                        if (tab.Selectable.CurrentSelected == tab.Selectable.InputNavigations[0])
                            return;
                        var index = tab.Selectable.InputNavigations.IndexOf(tab.Selectable.CurrentSelected);
                        tab.IsOn(index - 1);
                        return;
                    }
                    break;
                case Key.RT:
                    if (tab.isActiveAndEnabled)
                    {
                        var tabCount = tab.Selectable.InputNavigations.Count;
                        // RT mirrors LT: nothing on the last tab, otherwise it selects the next
                        // tab.
                        if (tab.Selectable.CurrentSelected == tab.Selectable.InputNavigations[tabCount - 1])
                            return;
                        var index = tab.Selectable.InputNavigations.IndexOf(tab.Selectable.CurrentSelected);
                        tab.IsOn(index + 1);
                        return;
                    }
                    break;
                // Cancel closes the form and skips base handling.
                case Key.Cancel:
                    Hide();
                    return;
            }
            base.OnKeyDown(key);
        }

        void OnMouseDown(float x,float y, PointerEventData.InputButton btn)
        {
            // Only the right button closes the form; other buttons are ignored.
            if(btn == PointerEventData.InputButton.Right)// to hide
            {
                this.Hide();
            }
        }
    }
}
