/*
 * Defines loading steps. Each is a LoadingItem built with a weight passed to the base class, and
 * its StartLoading does the step's work. The environment step applies the round's current time and
 * weather to every GameEnvironmentSetting in the scene. The camera step picks the first active
 * GameCamera or instantiates a camera rig prefab, initializes it and registers it as the main and
 * culling camera. The audio step creates or re-enables the shared GameListener. The wait step
 * unloads unused assets, and the UI step does nothing in StartLoading.
 */
using UnityEngine;
using Fenratro.Actor;
using Fenratro.Data;
using Fenratro.Flow;
using Fenratro.Global;
using Fenratro.Utility;
using Fenratro.UI;
using Fenratro.Manager;
using Fenratro.Components;

namespace Fenratro.FSM.Main
{
    /// <summary>
    /// 載入環境設定
    /// </summary>
    class LoadingEnvironment : LoadingItem
    {
        string sceneName;

        public LoadingEnvironment(float weights, string sceneName) : base(weights)
        {
            this.sceneName = sceneName;
        }

        public override void StartLoading()
        {
            RoundManager roundManager = Game.GameData.Round;
            GameEnvironmentSetting[] gameEnvSettings = GameObject.FindObjectsOfType<GameEnvironmentSetting>();
            if (gameEnvSettings.Length == 0)
                Logger.Log("環境設定沒找到", Logger.LogLevel.ERROR, "white");
            for (int i = 0; i < gameEnvSettings.Length; i++)
            {
                GameEnvironmentSetting item = gameEnvSettings[i];
                // The round values are cast straight to the enums, so their numbers must match
                // TimeType and WeatherType.
                TimeType timeType = (TimeType)roundManager.CurrentTime;
                WeatherType weatherType = (WeatherType)roundManager.CurrentWeather;
                item.SetEnvironment(timeType, weatherType);
            }
        }
    }

    /// <summary>
    /// 載入主鏡頭
    /// </summary>
    class LoadingMainCamera : LoadingItem
    {
        float delay = 0.2f;

        float delayCount = 0;

        /// <summary>
        /// When set, the camera change time is zeroed and the camera data is written after the new
        /// camera is registered.
        /// </summary>
        public bool isWriteCamera = false;


        public LoadingMainCamera(float weights) : base(weights)
        {
        }

        public override void StartLoading()
        {
            GameCamera[] gameCam = GameObject.FindObjectsOfType<GameCamera>();
            // FindObjectsOfType runs synchronously, so a scene without a GameCamera is searched
            // once more and then falls through to the camera rig prefab below.
            if(gameCam.Length == 0)
            {
                Logger.Log("攝影機沒找到", Logger.LogLevel.ERROR, "white");
                gameCam = GameObject.FindObjectsOfType<GameCamera>();
                
            }
            GameCamera mainCam = null;
            // The first active GameCamera wins; a scene with only inactive ones falls through to
            // the rig prefab.
            for (int i = 0; i < gameCam.Length; i++)
            {
                if (gameCam[i].gameObject.activeSelf)
                {
                    mainCam = gameCam[i];
                    break;
                }
            }
            
            if (mainCam == null)
            {
                string path = "Resources/Camera/Camera Rig";
                var go = Game.Resource.Load<GameObject>(path);
                if (go == null)
                {
                    Logger.Log(string.Format("找不到路徑: {0} 的prefab", path), Logger.LogLevel.ERROR, "white");
                }
                var newObj = go.Instantiate();
                mainCam = newObj.GetComponent<GameCamera>();
            }

            // The camera is initialized before it is handed to the culler and Game.MainCamera.
            mainCam.Initialization();

            Game.Culler.CullingCamera = mainCam.Camera;
            Game.MainCamera = mainCam;

            if (isWriteCamera)
            {
                Game.GameData.CameraData.ChangeTime = 0;
                Game.GameData.WriteCameraInfo();
            }

            // The AudioListener under the camera is turned off, so the camera itself does not act
            // as listener.
            var audioListener = mainCam.GetComponentInChildren<AudioListener>();
            if (audioListener != null)
                audioListener.enabled = false;
        }
    }

    /// <summary>
    /// 載入音樂及音效聽取裝置
    /// </summary>
    class LoadingAudioListener : LoadingItem
    {
        public LoadingAudioListener(float weights) : base(weights)
        {
        }

        public override void StartLoading()
        {
            // Later loads reuse and re-enable the existing listener instead of creating another.
            if (Game.GameListener == null)
            {
                var go = new GameObject("AudioListener");
                Game.GameListener = go.AddComponentIfNotExist<GameListener>();
            }
            else
                Game.GameListener.enabled = true;
        }
    }

    /// <summary>
    /// 載入其他的介面
    /// </summary>
    class LoadingUI : LoadingItem
    {
        float delay = 0.2f;

        float delayCount = 0;

        public LoadingUI(float weights) : base(weights)
        {
        }

        public override void StartLoading()
        {
        }
    }

    /// <summary>
    /// 等待製作者
    /// </summary>
    class LoadingWaitForCreator : LoadingItem
    {
        public string sceneName = string.Empty;

        public LoadingWaitForCreator(float weights) : base(weights)
        {
        }

        public override void StartLoading()
        {
            // Starts unloading assets that nothing references any more; the returned operation is
            // not awaited.
            Resources.UnloadUnusedAssets();
        }
    }
}
