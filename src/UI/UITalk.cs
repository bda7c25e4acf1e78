/*
 * Shows talk messages and option lists, and turns player input into advances on a CtrlTalk created
 * on the first Show. The UIDynamic integer "TalkType" switches between the message panel (0) and
 * the option panel (1). OnMessageEnter and OnOptionEnter enable input on the matching widget. A
 * mouse press calls OnNextBtnPressed; an option press only stores the index until
 * OnOptionBtnPressedExit advances. In fast-movie mode, Update auto-advances messages every 0.3 s.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Fenratro.Data;
using Fenratro.Utility;
using Fenratro.Global;
using Fenratro.Controller;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    /// <summary>
    /// Data for one message line. Non-dialog lines leave the portrait and name unset.
    /// </summary>
    public class MessageInfo
    {
        public Sprite HalfProtrait;
        public string FullName;
        public string Message;
    }

    /// <summary>
    /// Option texts in display order, with the player's portrait.
    /// </summary>
    public class OptionInfo
    {
        public Sprite PlayerHalfProtrait;
        public List<string> Options = new List<string>();
    }

    public class UITalk : UIForm
    {
        [SerializeField]
        private WGMessage message;

        [SerializeField]
        private WGOption option;

        [SerializeField]
        private TouchController TouchArea;

        /// <summary>
        /// The caller's callback from SetFirstTalk, run on every Hide.
        /// </summary>
        private Action onViewHided;

        /// <summary>
        /// When true, Hide sends "UI_END" to the game FSM.
        /// </summary>
        private bool uiEnd;

        private UIDynamic dynamic;

        private CtrlTalk controller;
        /// <summary>
        /// Set by an option press and cleared by OnMessageEnter. While set, it blocks fast-movie
        /// auto-advance.
        /// </summary>
        bool lockauto = false;
        protected override void Awake()
        {
            TouchArea.OnMouseDown += OnMouseDown;
            base.Awake();

            if (dynamic == null)
                dynamic = GetComponent<UIDynamic>();
        }
        public override void Show()
        {
            // Created once and reused, so SetFirstTalk needs Show to have run first.
            if (controller == null)
            {
                controller = new CtrlTalk(this);
            }

            Input?.Push(this);
            Game.FSM.SendEvent("UI");
            base.Show();

            // Both selectables are registered but start disabled. Input is enabled later by
            // UpdateMessage or the enter handlers.
            SetInputSelectable(message.Selectable);
            message.Selectable.enabled = false;

            SetInputSelectable(option.Selectable);
            option.Selectable.enabled = false;
        }

        public override void Hide()
        {
            Input?.Pop(this);
            message.Hide();
            option.SetAllOptionBtnHide();
            option.Hide();
            base.Hide();

            onViewHided?.Invoke();

            if (uiEnd)
                Game.FSM.SendEvent("UI_END");
            controller.HideTalkEffect();
        }

        public void SetFirstTalk(Talk talk, Action onViewHided = null, bool uiEnd = true)
        {
            // The talk starts before the callback and the uiEnd flag are stored.
            controller.SetFirstTalk(talk);
            this.onViewHided = onViewHided;
            this.uiEnd = uiEnd;
        }

        public void UpdateMessage(MessageInfo info)
        {

            message.UpdateWidget(info);
            // If the panel is already in message mode (0), input is enabled right away. Otherwise
            // it is set to 0 to switch panels, and OnMessageEnter enables input.
            int n = dynamic.GetInteger("TalkType");
            if (n == 0)
                message.Selectable.enabled = true;
            else
                dynamic.SetInteger("TalkType", 0);
        }

        public void UpdateOption(OptionInfo info)
        {
            option.UpdateWidget(info);
            dynamic.SetInteger("TalkType", 1);
        }

        /// <summary>
        /// 클릭으로 다음 메시지
        /// </summary>
        public void OnNextBtnPressed()
        {
            // Input stays off until UpdateMessage or OnMessageEnter turns it back on.
            message.Selectable.enabled = false;

            controller.MessageEnterNextTalk();
        }
        /// <summary>
        /// 옵션 선택 결과
        /// </summary>
        /// <param name="index"></param>
        public void OnOptionBtnPressed(int index)
        {
            option.Selectable.enabled = false;
            // Only records the choice; the talk advances in OnOptionBtnPressedExit.
            controller.OptionIndex = index;
            lockauto = true;
        }
        /// <summary>
        /// 옵션 대사가 끝난 뒤 다음 대사로 이동
        /// </summary>
        public void OnOptionBtnPressedExit()
        {
            // Option buttons are hidden before the controller moves to the chosen branch.
            option.SetAllOptionBtnHide();
            controller.OptionEnterNextTalk();
        }
        /// <summary>
        /// 메시지 창으로 단계 진입
        /// </summary>
        public void OnMessageEnter()
        {
            message.Show();
            message.Selectable.enabled = true;
            option.Selectable.enabled = false;
            message.Selectable.SetFirstSelected();
            lockauto = false;
        }

        public void OnOptionEnter()
        {
            message.Selectable.enabled = false;
            option.Selectable.enabled = true;
            option.Selectable.SetFirstSelected();
        }

        public void UpdateView(object sender, string name)
        {

        }

        public override void OnKeyDown(Key key)
        {
            // The fast-movie key hint is refreshed before normal key handling.
            UIFastMovie fastmovie = UI.Get<UIFastMovie>();
            if (fastmovie != null && fastmovie.isActiveAndEnabled)
                fastmovie.RefreshKeyHint();
            base.OnKeyDown(key);
            switch (key)
            {
                case Key.FastMovie:
                    UIFastMovie UIfastmove = UI.Get<UIFastMovie>();
                    if (UIfastmove != null)
                        UIfastmove.OnClick();
                    break;
                default:
                    break;
            }
        }

        public override void OnKeyHeld(Key key)
        {
        }

        public void Update()
        {
            if (GameGlobal.IsFastMovie)
            {
                // Auto-advance runs only while messages accept input, options don't, and no option
                // press is pending.
                if (!option.Selectable.enabled && !lockauto && message.Selectable.enabled)
                {
                    clicktimecount += Time.deltaTime;
                    if (clicktimecount >= clicktime)
                    {
                        // Subtracting keeps the leftover time. With the 0.3 s interval, a count of
                        // 0.35 fires once and keeps 0.05.
                        clicktimecount -= clicktime;
                        OnNextBtnPressed();
                    }
                }
            }
        }

        private void OnMouseDown(float x, float y, PointerEventData.InputButton btn)
        {
            // Any mouse button advances the message.
            OnNextBtnPressed();
        }

        /// <summary>
        /// Auto-advance interval in seconds for fast-movie mode.
        /// </summary>
        float clicktime = 0.3f;
        float clicktimecount = 0f;
    }
}
