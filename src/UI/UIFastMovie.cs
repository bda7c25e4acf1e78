/*
 * Speeds up cinematics on demand: Show pushes the form onto Input, Hide pops it, and OnKeyDown
 * treats the fast-movie key as a click on the toggle. The key hint shows either the keyboard key
 * bound to that action or a gamepad button sprite, chosen from the current input type. OnClick
 * flips the GameGlobal.IsFastMovie flag and sets the global Time.timeScale to match. Show and Hide
 * both end with ResetAll, so opening or closing the form returns the game to normal speed and
 * clears the animator's press and highlight state.
 */
using Fenratro.Controller;
using Fenratro.Global;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UIFastMovie : UIForm
    {
        [SerializeField]
        private WGText KeyHint;
        [SerializeField]
        private Image Joystick;

        public Animator animator;

        public override void Show()
        {
            Input.Push(this);
            KeyHintShow();
            base.Show();
            ResetAll();
        }

        public void RefreshKeyHint() => KeyHintShow();

        private void KeyHintShow()
        {
            if (Game.Input.CurrentInputType == InputType.Keyboard)
            {
                Joystick.gameObject.SetActive(false);
                KeyHint.gameObject.SetActive(true);
                // The keyboard label is the key bound to Key.FastMovie at binding index 0.
                KeyHint.Text = Input.GetKeyCode(InputType.Keyboard, Key.FastMovie, 0).ToString();
            }
            else
            {
                Joystick.gameObject.SetActive(true);
                KeyHint.gameObject.SetActive(false);
                string path;
                // GameConfig.HotKeyPath is a format template; non-PS4 pads fill it with "X" and
                // PS4 pads with "Square".
                if (!Game.Input.IsPS4)
                    path = string.Format(GameConfig.HotKeyPath, "X");
                else
                    path = string.Format(GameConfig.HotKeyPath, "Square");
                Joystick.sprite = Resource.Load<Sprite>(path);
            }
        }

        public void ResetAll()
        {
            animator.ResetTrigger("Fast_Press");
            animator.ResetTrigger("Normal_Press");
            animator.SetBool("Fast_Highlight", false);
            animator.SetBool("Normal_Highlight", false);
            // This is the global Unity time scale, so resetting here affects the whole game, not
            // only this form.
            Time.timeScale = 1;
            GameGlobal.IsFastMovie = false;
        }

        public override void Hide()
        {
            Input.Pop(this);
            base.Hide();
            ResetAll();
        }

        public override void OnKeyDown(Key key)
        {
            // The hint is refreshed on every key press, so it follows a switch between keyboard
            // and gamepad without reopening the form.
            KeyHintShow();
            base.OnKeyDown(key);
            if (key == Key.FastMovie)
                OnClick();
        }

        public void OnClick()
        {
            // Outside a cinematic the press is ignored, with no animation and no speed change.
            if (GameGlobal.IsInCinematic)
            {
                // The trigger is chosen from the state before the toggle, so "Fast_Press" plays
                // when leaving fast mode.
                if (GameGlobal.IsFastMovie)
                    animator.SetTrigger("Fast_Press");
                else
                    animator.SetTrigger("Normal_Press");

                GameGlobal.IsFastMovie = !GameGlobal.IsFastMovie;
                // Inside this block IsInCinematic is true, so this picks TimeScale_Cinema; the
                // next line replaces it with TimeScale_Battle during battle.
                float timeScale = GameGlobal.IsInCinematic ? GameConfig.TimeScale_Cinema : GameConfig.TimeScale_Common;
                timeScale = GameGlobal.IsInBattle ? GameConfig.TimeScale_Battle : timeScale;
                // Turning fast mode off always returns to 1, whatever scale was used while it was
                // on.
                Time.timeScale = GameGlobal.IsFastMovie ? timeScale : 1;
            }
        }

        public void OnHighlight()
        {
            animator.SetBool("Fast_Highlight", true);
            animator.SetBool("Normal_Highlight", true);
        }

        public void UnHighlight()
        {
            animator.SetBool("Fast_Highlight", false);
            animator.SetBool("Normal_Highlight", false);
        }
    }
}
