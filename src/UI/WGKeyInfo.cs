/*
 * Shows the keys for one action in the current input scheme, as joystick button images or keyboard
 * key labels, together with an explanation text.
 */
namespace Fenratro.UI
{
    using Fenratro.Controller;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    public class WGKeyInfo : UIWidget
    {
        [SerializeField]
        private List<WGText> KeyboardList;

        [SerializeField]
        private List<Image> JoyStickList;

        [SerializeField]
        private WGText Explanation;

        private KeyCodeChange codeChange = new KeyCodeChange();
        public void ShowInfo(KeyInfo info)
        {
            var type = Game.Input.CurrentInputType;
            switch (type)
            {
                case InputType.Joystick:
                    for (int i = 0; i < KeyboardList.Count; i++)
                    {
                        KeyboardList[i].gameObject.SetActive(false);
                    }
                    // Only the first JoystickNum images are shown, each sprite chosen from its key
                    // and currentWayType. JoystickNum must not exceed JoyStickList.Count or
                    // Keys.Count.
                    for (int i = 0; i < info.JoystickNum; i++)
                    {
                        JoyStickList[i].gameObject.SetActive(true);
                        JoyStickList[i].sprite = codeChange.GetJoyStickImage(info.Keys[i], info.currentWayType);
                    }
                    for (int i = info.JoystickNum; i < JoyStickList.Count; i++)
                    {
                        JoyStickList[i].gameObject.SetActive(false);
                    }
                    break;
                case InputType.Keyboard:
                    for (int i = 0; i < JoyStickList.Count; i++)
                    {
                        JoyStickList[i].gameObject.SetActive(false);
                    }
                    // Labels past Keys.Count are hidden and the first Keys.Count are filled; for
                    // example, 2 keys with 4 labels shows labels 0 and 1 and hides 2 and 3.
                    for (int i = info.Keys.Count; i < KeyboardList.Count; i++)
                    {
                        KeyboardList[i].gameObject.SetActive(false);
                    }
                    for (int i = 0; i < info.Keys.Count; i++)
                    {
                        KeyboardList[i].gameObject.SetActive(true);
                        var keycode = Game.Input.GetKeyCode(Game.Input.CurrentInputType, info.Keys[i]);

                        KeyboardList[i].Text = codeChange.KeyCodeTostring(keycode);
                    }
                    break;
                default:
                    break;
            }
            // Set for every input type, including types the switch leaves untouched.
            Explanation.Text = info.Explanation;
        }
    }
}
