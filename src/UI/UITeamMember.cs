/*
 * Shows the team member panel: each Show lazily creates its controller, refreshes the key hint for
 * the active input device, lets the controller react, and only then runs the base show. Party data
 * comes back through UpdateProperty, which fills the fixed row widgets in order.
 */
using System.Collections.Generic;
using Fenratro.Controller;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UITeamMember : UIForm
    {
        private UIDynamic dynamic;
        private CtrlTeamMember controller;

        [SerializeField]
        private List<UITeamMemberInfo> infos;

        KeyCodeChange codeChange = new KeyCodeChange();
        [SerializeField]
        WGText KeyHint;
        [SerializeField]
        Image JoystickHint;
        /// <summary>
        /// The controller is created once and reused. The hint is refreshed on every call before
        /// controller.OnShow, so a device change since the last show is picked up.
        /// </summary>
        public override void Show()
        {
            if (controller == null)
            {
                controller = new CtrlTeamMember(this);
            }
            KeyHintShow();
            controller.OnShow();
            base.Show();
        }
        public void RefreshKeyHint()
        {
            KeyHintShow();
        }
        private void KeyHintShow()
        {
            // Keyboard shows the name of the first key bound to Key.Y. Any other input type shows
            // the joystick image for that key instead.
            if (Input.CurrentInputType == Fenratro.Controller.InputType.Keyboard)
            {
                JoystickHint.gameObject.SetActive(false);
                KeyHint.gameObject.SetActive(true);
                KeyHint.Text = codeChange.KeyCodeTostring(Input.GetKeyCode(Fenratro.Controller.InputType.Keyboard, Key.Y, 0));
            }
            else
            {
                JoystickHint.gameObject.SetActive(true);
                KeyHint.gameObject.SetActive(false);
                JoystickHint.sprite = codeChange.GetJoyStickImage(Key.Y, KeyInfo.WayType.All);
            }
        }
        public override void Hide()
        {
            base.Hide();
        }

        /// <summary>
        /// Rows beyond the party's size get null, so with four rows and two members rows 2 and 3
        /// are cleared. Members beyond the row count are dropped.
        /// </summary>
        public void UpdateProperty(List<PartyInfo> TeamMemberInfo)
        {
            for (int i = 0; i < infos.Count; i++)
            {

                if (i > TeamMemberInfo.Count - 1)
                    infos[i].UpdateInfo(null);
                else
                    infos[i].UpdateInfo(TeamMemberInfo[i]);
            }
        }
    }
}
