/*
 * Title screen that mutes music and sound, fades in its three texts, and waits for any key. The
 * key fades the texts out, restores the volumes and calls OnFinish. Islock blocks input during
 * each fade and is cleared only by the callback on Dest's tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UITitle : UIForm
    {
        public System.Action OnFinish;

        public Text Dest;
        public Text Studio;
        public Text Tip;

        /// <summary>
        /// These field initializers capture the volumes when the instance is constructed, not at
        /// Show; FadeOut restores these values.
        /// </summary>
        float musicVolume = Game.MusicPlayer.Current_Volume;
        float soundVolume = GameConfig.SoundVolume;

        bool Islock = true;

        public override void Show()
        {
            base.Show();
            Game.Input.Push(this);

            Game.MusicPlayer.Current_Volume = 0;
            GameConfig.SoundVolume = 0;

            Islock = true;
            // Only Dest's tween unlocks input; Studio and Tip fade over the same one second.
            Dest.DOFade(1, 1).OnComplete(() =>
            {
                Islock = false;
            });
            Studio.DOFade(1, 1);
            Tip.DOFade(1, 1);
        }

        public override void Hide()
        {
            base.Hide();
            Game.Input.Pop(this);
        }

        public void FadeOut()
        {
            Islock = true;
            Dest.DOFade(0, 1).OnComplete(() =>
                {
                    Islock = false;
                    Game.MusicPlayer.Current_Volume = musicVolume;
                    GameConfig.SoundVolume = soundVolume;
                    OnFinish?.Invoke();
                });

            Studio.DOFade(0, 1);
            Tip.DOFade(0, 1);
        }

        /// <summary>
        /// Polled every frame. FadeOut sets Islock at once, so a key press starts only one fade
        /// out.
        /// </summary>
        private void Update()
        {
            if (Islock)
                return;

            if (Input.anyKeyDown)
            {
                FadeOut();
            }
        }
    }
}
