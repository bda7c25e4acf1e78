/*
 * Full-screen video player that silences the game's music and sound while a clip plays. Show
 * pushes input and calls Initialization. Initialization saves the current volumes, builds a
 * VideoPlayer from the prefab if none is set, gives the clip's audio the saved music volume and
 * mutes the game. PlayVideo loads a file from StreamingAssets and starts it. The clip's end or the
 * Down or Cancel key leads to OnFinish, which stops playback, restores the volumes and runs the
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Fenratro.Data;
using Fenratro.Resource;
using Fenratro.Utility;
using Fenratro.FSM;
using Fenratro.Controller;
using Fenratro.Manager;

namespace Fenratro.UI {
    public class UITheater : UIForm
    {
        [SerializeField] private GameObject prefab;
        public RawImage VedioScreen;
        public VideoPlayer VideoPlayer;

        private Action onFinish;
        /// <summary>
        /// Both start at 0 and are only filled by Initialization, so OnFinish restores 0 if
        /// Initialization never ran.
        /// </summary>
        private float musicVolume = 0f;
        private float soundVolume = 0f;

        public override void Show()
        {
            base.Show();
            Input?.Push(this);
            Initialization();
        }

        public override void Hide()
        {
            base.Hide();
            Input?.Pop(this);
        }

        public void Initialization()
        {
            musicVolume = GameConfig.MusicVolume;
            soundVolume = GameConfig.SoundVolume;
            if (VideoPlayer == null)
            {
                GameObject go = prefab.Instantiate();
                VideoPlayer = go.GetComponent<VideoPlayer>();
            }
                
            // The clip's first audio track plays at the music volume read before muting.
            var audioSource = VideoPlayer.GetTargetAudioSource(0);
            audioSource.volume = GameConfig.MusicVolume;
            GameConfig.MusicVolume = 0;
            GameConfig.SoundVolume = 0;
        }        

        public void OnFinish()
        {
            VideoPlayer.Stop();
            VedioScreen.texture = null;
            VedioScreen.gameObject.SetActive(false);
            GameConfig.MusicVolume = musicVolume;
            GameConfig.SoundVolume = soundVolume;
            onFinish?.Invoke();
        }

        public void OnClick(GameObject go)
        {
            
        }

        public async void PlayVideo(string name, Action callback)
        {
            VedioScreen.texture = VideoPlayer.targetTexture;
            VideoPlayer.url = "file://" + Application.streamingAssetsPath + "/" + name;
            VideoPlayer.Play();       
            // The handler is removed before being added, so repeated plays run OnFinish once
            // per end.
            VideoPlayer.loopPointReached -= CheckOver;
            VideoPlayer.loopPointReached += CheckOver;
            // The callback is stored per call, so it replaces the one from any earlier clip.
            onFinish = callback;
            await 0.1f;
            VedioScreen.gameObject.SetActive(true);
        }

        public override void OnKeyDown(Key key)
        {
            base.OnKeyDown(key);
            // The base handler runs first; Down and Cancel then end the video early.
            switch(key)
            {
                case Key.Down:
                case Key.Cancel:
                    OnFinish();
                    break;
            }
        }

        private void CheckOver(VideoPlayer vp)
        {
            print("Video Is Over");
            OnFinish();
        }

        [ContextMenu("TestPlay")]
        public void TestPlay()
        {
            Initialization();
            PlayVideo("test.mp4", null);
        }
    }
}
