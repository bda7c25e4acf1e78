/*
 * A floating interaction prompt. SetTarget passes the target info to CtrlTarget and stores a click
 * callback. UpdateView fills the action and remark texts, and LateUpdate moves the prompt each
 * frame to the screen position CtrlTarget reports. The submit key hint appears as text for
 * keyboard input or as a joystick image otherwise. Hide clears the stored callback.
 */
using System;
using Fenratro.Features;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UITarget : UIForm
    {
        [SerializeField]
        private WGText action;

        [SerializeField]
        private WGText remark;

        [SerializeField] private WGText KeyHint;

        [SerializeField]
        private Image JoystickHint;

        KeyCodeChange codeChange = new KeyCodeChange();

        private RectTransform rectTransform;

        private Action onClick;

        private CtrlTarget controller;

        protected override void Awake()
        {
            base.Awake();
            controller = new CtrlTarget(this);
        }

        /// <summary>
        /// Runs after Update every frame, so the prompt keeps following its target as it moves.
        /// </summary>
        private void LateUpdate()
        {
            SetPosition();
        }

        public override void Show()
        {
            // When the action text object is inactive, Show hides the form instead of showing it.
            if (!action.gameObject.activeSelf)
            {
                Hide();
            }
            else
            {
                KeyHintShow();
                base.Show();
            }
        }

        /// <summary>
        /// 刷新鍵盤操作提示
        /// </summary>
        public void RefreshKeyHint()
        {
            KeyHintShow();
        }

        private void KeyHintShow()
        {
            if (Input.CurrentInputType == Controller.InputType.Keyboard)
            {
                JoystickHint.gameObject.SetActive(false);
                KeyHint.gameObject.SetActive(true);
                KeyHint.Text = codeChange.KeyCodeTostring(Input.GetKeyCode(Controller.InputType.Keyboard, Controller.Key.Submit, 0));
            }
            else
            {
                JoystickHint.gameObject.SetActive(true);
                KeyHint.gameObject.SetActive(false);
                JoystickHint.sprite = codeChange.GetJoyStickImage(Controller.Key.Submit, KeyInfo.WayType.All);
            }
        }

        public override void Hide()
        {
            // Dropping the callback keeps a click on a later, different target from firing this
            // target's action.
            onClick = null;
            base.Hide();
        }

        public void SetTarget(InteractiveInfo info, Action onClick)
        {
            controller.OnTargetChanged(info);
            this.onClick = onClick;
        }

        public void UpdateView(object sender, string name)
        {
            // sender must be a string array with at least two entries: index 0 is the action text
            // and index 1 is the remark.
            var list = sender as string[];
            action.Text = list[0];
            remark.Text = list[1];
            SetPosition();
        }

        private void SetPosition()
        {
            transform.position = controller.GetScreenPosition();
        }

        public void OnCilck()
        {
            onClick?.Invoke();
        }
    }
}
