/*
 * Boots the game and holds its shared services and settings. Game's Awake reads Config.json into
 * GameConfig's static settings, builds the dependency kernel, resolves each service into a static
 * property and then instantiates the main state machine. MusicPlayer plays background music on two
 * looping sources that it cross-fades between, and short sounds on a pool of sixteen sources; both
 * are routed through the mixer that Game loads. GameConfig's static fields hold settings, paths
 * and format strings that other code fills with string.Format, and Game writes and reads save
 * files under the persistent data path.
 */
using Artemis;
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.Events;
using Fenratro.Features;
using Fenratro.Creator;
using Fenratro.FSM.Main;
using Fenratro.Manager;
using Fenratro.Platform;
using Fenratro.Resource;
using Fenratro.UI;
using Fenratro.Utility;
using Newtonsoft.Json;
using Ninject;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;

namespace Fenratro
{
    public class MusicPlayer
    {
        /// <summary>
        /// Name last accepted by ChangeMusic; it is compared on each call to decide whether the
        /// request only resumes the current track.
        /// </summary>
        public string current_music { get; private set; } = string.Empty;

        private const int audioCount = 2;

        private IResourceProvider resource;

        private UpdaterManager updater;

        /// <summary>
        /// Two music sources: the audible one and the spare one that the next track fades in on.
        /// </summary>
        private AudioSource[] music_source;

        private AudioSource[] sound_source;

        /// <summary>
        /// Snapshot that ChangeAudioSnapshots blends away from.
        /// </summary>
        private UnityEngine.Audio.AudioMixerSnapshot current_snapshot = null;

        private const int max_sound = 16;

        /// <summary>
        /// While true, only a ChangeMusic call with _isfocusChange set can replace the music;
        /// StopByAction and FocusStop clear it.
        /// </summary>
        private bool focus_change = false;

        /// <summary>
        /// Held true for the length of a cross-fade so ChangeMusic ignores requests until the fade
        /// ends.
        /// </summary>
        private bool ischanging = false;

        /// <summary>
        /// Share of MusicVolume the current track plays at; set by the fading path and reused by
        /// SetVolume and SetPreviewVolume.
        /// </summary>
        private float current_volume_percent = 1.0f;

        /// <summary>
        /// Music source that is now audible; null until the first track starts.
        /// </summary>
        private AudioSource current_source = null;

        /// <summary>
        /// The getter reports the source's actual volume, while the setter takes a share of
        /// MusicVolume, so setting 0.5 with MusicVolume 0.8 reads back as 0.4. With no source yet,
        /// the getter falls back to MusicVolume and the setter does nothing.
        /// </summary>
        public float Current_Volume
        {
            get
            {
                if (current_source != null)
                    return current_source.volume;

                return GameConfig.MusicVolume;
            }
            set
            {
                if (current_source != null)
                    current_source.volume = GameConfig.MusicVolume * value;
            }
        }

        public MusicPlayer(IResourceProvider _resource, UpdaterManager _updater)
        {
            resource = _resource;
            updater = _updater;

            music_source = new AudioSource[audioCount];
            sound_source = new AudioSource[max_sound];

            // All music and sound sources are built up front, so playback never has to create
            // objects.
            create_audio_source();
        }

        // Mix方案
        public void ChangeAudioSnapshots(string name)
        {
            // On first use the blend starts from the "Default" snapshot; an unknown name below
            // also falls back to it.
            if (current_snapshot == null)
            {
                current_snapshot = Game.AudioMixer.FindSnapshot("Default");
            }

            UnityEngine.Audio.AudioMixerSnapshot snapshot = Game.AudioMixer.FindSnapshot(name);
            if (snapshot == null)
            {
                snapshot = Game.AudioMixer.FindSnapshot("Default");
            }

            // Weights 1 and 0 put the whole blend on the requested snapshot, reached over two
            // seconds.
            UnityEngine.Audio.AudioMixerSnapshot[] _snapshot = new UnityEngine.Audio.AudioMixerSnapshot[] { snapshot, current_snapshot };
            float[] _snapWeights = new float[] { 1, 0 };
            Game.AudioMixer.TransitionToSnapshots(_snapshot, _snapWeights, 2);
        }

        #region 初始化
        /// <summary>
        /// Every source is parented under one "AudioPlayer" object that survives scene loads, and
        /// each sits at that object's origin.
        /// </summary>
        private void create_audio_source()
        {
            // 建立AudioPlayer物件
            GameObject audioplayer = new GameObject("AudioPlayer");
            //Set AudioPlayer DontDestroyOnLoad
            audioplayer.AddComponentIfNotExist<Components.DontDestroyOnLoad>(false);

            for (int i = 0; i < audioCount; i++)
            {
                // 建立AudioSource物件
                GameObject obj = new GameObject($"Source_{i:00}");
                obj.transform.parent = audioplayer.transform;
                obj.transform.localPosition = Vector3.zero;
                // Sources start stopped and don't play on awake, so nothing sounds until
                // ChangeMusic or PlaySound starts them.
                music_source[i] = obj.AddComponentIfNotExist<AudioSource>(false);
                music_source[i].loop = true;
                music_source[i].playOnAwake = false;
                music_source[i].Stop();
            }

            for (int j = 0; j < max_sound; j++)
            {
                GameObject _obj = new GameObject($"SoundSource_{j:00}");
                _obj.transform.parent = audioplayer.transform;
                _obj.transform.localPosition = Vector3.zero;
                sound_source[j] = _obj.AddComponentIfNotExist<AudioSource>(false);
                sound_source[j].loop = true;
                sound_source[j].playOnAwake = false;
                sound_source[j].Stop();
            }
        }
        #endregion

        #region 更換音樂
        /// <summary>
        /// Plays the track found by filling BackgroundMusicPath with _name. A fade-out of zero or
        /// less swaps sources at once; otherwise change_music cross-fades over that many seconds.
        /// _continuous starts the new track at the old track's playback position.
        /// </summary>
        public void ChangeMusic(string _name, float _fadeout = 2.0f, float _volumePercent = 1.0f, bool _continuous = false, bool _isfocusChange = false, bool _isloop = true)
        {
            if (ischanging)
                return;

            // Asking for the current track again never reloads it; it only restarts the source at
            // the stored volume share if the source has stopped.
            if (_name == current_music)
            {
                if (current_source != null && !current_source.isPlaying)
                {
                    SetVolume();
                    current_source.Play();
                }
                
                return;
            }   
            
            if (_name.IsNullOrEmpty())
                return;

            // A focus change in force blocks ordinary requests. With focus_change true,
            // ChangeMusic("x") returns here, but ChangeMusic("x", _isfocusChange: true) goes
            // ahead.
            if (focus_change && !_isfocusChange)
                return;

            focus_change = _isfocusChange;

            current_music = _name;

            string path = string.Format(GameConfig.BackgroundMusicPath, _name);
            AudioClip next_music = resource.Load<AudioClip>(path);

            if (next_music != null)
            {
                if (_fadeout <= 0.0f)
                {
                    // get_free_source hands back the source that isn't current, so the old track
                    // keeps its own source until Stop below.
                    AudioSource source = get_free_source();
                    source.clip = next_music;
                    source.volume = GameConfig.MusicVolume * _volumePercent;
                    source.loop = _isloop;
                    if (_continuous)
                        source.time = current_time;
                    else
                        source.time = 0;

                    // At this point Stop still halts the old track, because current_source is only
                    // replaced after the new one starts.
                    Stop();
                    source.Play();

                    current_source = source;
                }
                else
                    updater.StartCoroutine(change_music(next_music, _fadeout, _volumePercent, _continuous, _isloop));
            }
        }

        /// <summary>
        /// Uses the given volume in place of MusicVolume, still scaled by the stored share.
        /// </summary>
        public void SetPreviewVolume(float volume)
        {
            if (current_source != null)
                current_source.volume = volume * current_volume_percent;
        }

        public void SetVolume()
        {
            if (current_source != null)
                current_source.volume = GameConfig.MusicVolume * current_volume_percent;
        }

        /// <summary>
        /// The new clip starts silent on the spare source. Each frame the old source drops linearly
        /// from MusicVolume to zero while the new one rises to its target. For a 2 s fade with
        /// MusicVolume 0.8 and share 0.5, at 1 s the old source plays at 0.4 and the new one at
        /// 0.2.
        /// </summary>
        private IEnumerator change_music(AudioClip _clip, float _fadeout = 1.0f, float _volume_percent = 1.0f, bool _continuous = false, bool _isloop = true)
        {
            ischanging = true;
            float _count = 0.0f;
            float _currentMusicVolume = GameConfig.MusicVolume;
            current_volume_percent = _volume_percent;
            float _nextMusicVolume = GameConfig.MusicVolume * current_volume_percent;
            AudioSource source = get_free_source();
            source.clip = _clip;
            source.volume = 0.0f;
            source.loop = _isloop;
            if (_continuous)
            {
                source.time = current_time;
            }
            else
            {
                source.time = 0.0f;
            }

            source.Play();

            // The last frame can overshoot the fade length slightly, so both volumes are set to
            // exact values after the loop.
            while (_count < _fadeout)
            {
                _count += UnityEngine.Time.deltaTime;

                // Writes through the current_volume setter to current_source, which still holds
                // the old track during the fade.
                current_volume = _currentMusicVolume - _currentMusicVolume * (_count / _fadeout);
                source.volume = _nextMusicVolume * (_count / _fadeout);

                yield return new WaitForEndOfFrame();
            }

            current_volume = 0.0f;
            source.volume = _nextMusicVolume;

            // The old track is stopped only once it is silent; then the new source becomes
            // current.
            Stop();
            current_source = source;

            // ischanging stays set for one more frame after the swap.
            yield return new WaitForEndOfFrame();
            ischanging = false;
        }

        private float current_volume
        {
            set
            {

                if (current_source != null)
                    current_source.volume = value;
            }
        }

        /// <summary>
        /// Playback position of the current track, or 0 when there is none; read for _continuous
        /// starts.
        /// </summary>
        private float current_time
        {
            get
            {
                if (current_source)
                {
                    return current_source.time;
                }

                return 0;
            }
        }

        public void StopByAction(float _fade_out_time)
        {
            updater.StartCoroutine(StopByActionAsync(_fade_out_time));
        }

        /// <summary>
        /// Fades from the source's present volume rather than from MusicVolume, then stops it. The
        /// source stays current, so a later ChangeMusic call with the same name plays it again.
        /// </summary>
        private IEnumerator StopByActionAsync(float _fade_out_time)
        {
            float _count = 0.0f;
            float _currentMusicVolume = current_source.volume;

            // 逐漸變小聲
            while (_count < _fade_out_time)
            {
                _count += UnityEngine.Time.deltaTime;

                float current_volume = _currentMusicVolume - _currentMusicVolume * (_count / _fade_out_time);

                current_source.volume = current_volume;

                yield return new WaitForEndOfFrame();
            }

            // 聲音變為0才停掉
            Stop();

            // Clearing focus lets ordinary music requests through again.
            focus_change = false;
        }

        public void FocusStop()
        {
            focus_change = false;
        }

        public void Stop()
        {
            if (current_source != null)
            {
                current_source.Stop();
            }
        }

        /// <summary>
        /// With two sources this returns whichever one isn't current, or the first when none is
        /// current. Each pick is routed to the first mixer group that matches "Music".
        /// </summary>
        private AudioSource get_free_source()
        {
            for (int i = 0; i < audioCount; i++)
            {
                if (music_source[i] == current_source)
                {
                    continue;
                }

                music_source[i].outputAudioMixerGroup = Game.AudioMixer.FindMatchingGroups("Music")[0];

                return music_source[i];
            }

            return null;
        }
        #endregion

        #region 撥音效
        /// <summary>
        /// Plays one fixed UI clip at the given share of SoundVolume; nothing plays if no pooled
        /// source is free.
        /// </summary>
        public void PlayPreviewSound(float volume)
        {
            AudioSource source = get_free_sound_source();
            if (source == null)
                return;

            AudioClip clip = resource.Load<AudioClip>("Audio/Sound/UI/UISE_upgrade01.wav");

            source.volume = volume* GameConfig.SoundVolume;

            source.PlayOneShot(clip);
        }

        /// <summary>
        /// Plays the event's clip on the first idle pooled source; when all sixteen are busy, the
        /// sound is dropped.
        /// </summary>
        public void PlaySound(SoundEventArgs e)
        {
            AudioSource source = get_free_sound_source();
            if (source == null)
                return;

            AudioClip clip = resource.Load<AudioClip>(e.SoundPath);

            // 3D sounds play from the parent's world position at full spatial blend; 2D sounds are
            // reset to the pool's origin.
            source.spatialBlend = e.Is3D ? 1 : 0;

            if (e.Is3D)
            {
                source.gameObject.transform.position = e.Parent.transform.position;
            }
            else
            {
                source.gameObject.transform.localPosition = Vector3.zero;
            }


            // Volume is the event's own level times the global SoundVolume, for example 0.5 × 0.8
            // = 0.4.
            source.volume = e.SoundVolume* GameConfig.SoundVolume;

            // A delayed sound assigns the loaded clip to the source; otherwise PlayOneShot plays it.
            if (e.Delay > 0)
            {
                source.clip = clip;
                source.PlayDelayed(e.Delay);
            }
            else
            {
                source.PlayOneShot(clip);
            }
        }

        /// <summary>
        /// Sources are scanned in order, so lower-numbered idle sources are reused first.
        /// </summary>
        private AudioSource get_free_sound_source()
        {
            for (int i = 0; i < sound_source.Length; i++)
            {
                if (sound_source[i].isPlaying)
                {
                    continue;
                }

                sound_source[i].outputAudioMixerGroup = Game.AudioMixer.FindMatchingGroups("Sound")[0];

                return sound_source[i];
            }

            return null;
        }
        #endregion
    }

    /// <summary>
    /// Static fields hold the settings, paths and format strings. Only fields marked JsonProperty
    /// are filled from Config.json by Game.LoadConfig; the rest keep their built-in values.
    /// </summary>
    [Serializable]
    public sealed class GameConfig
    {
        #region You can't use JsonObjectAttribute for static class since the Json.NET serializer creates an instance of it
        [JsonProperty]
        public static string UISoundFolder = "Audio/Sound/UI/";

        [JsonProperty]
        public static string Language = "chs";

        [JsonProperty]
        public static string Quality = "Fantastic";

        [JsonProperty]
        public static string Resolution = "1920x1080";


        [JsonProperty]
        public static bool FullScreen = true;

        [JsonProperty]
        public static int vSyncCount = 1;


        [JsonProperty]
        public static float MusicVolume = 1.0f;

        [JsonProperty]
        public static float SoundVolume = 1.0f;

        [JsonProperty]
        public static bool IsShowNormalGrid = false;

        [JsonProperty]
        public static bool IsShowElement = false;

        [JsonProperty]
        public static bool IsSkipSkillEffect = false;

        [JsonProperty]
        public static bool IsShowExploreInfo = false;
        #endregion

        public const string GameVersion = "1.036041042";


        #region Game system setting

        public static string ConfigName = "Config.json";

        [JsonProperty]
        public static string ExternalDirectory = "mods/";// Debug only

        public static string TextFilePath = "Config/{0}/TextFiles/";// Debug only

        /// <summary>
        /// This is a flags value, and the string converter handles it by name, so ERROR | DEBUG is
        /// written as "DEBUG, ERROR". With this default, Logger.Log lets through only DEBUG and
        /// ERROR messages.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        [JsonProperty]
        public static Logger.LogLevel LogLevel = Logger.LogLevel.ERROR | Logger.LogLevel.DEBUG;
        #endregion


        #region Gameplay setting
        [JsonProperty]
        public static float DifficultyValue = 1;// Debug mode

        public static bool IsSkipOpening = false;// Debug mode

        public static bool IsLoadAll = true;// Debug mode

        public static bool IsLoadNpc = true;// Debug mode

        public static bool IsLoadEventCube = true;// Debug mode

        public static bool IsLoadUI = true;// Debug mode

        public static bool IsPreloadEffect = true;

        public static float BlackScreenFadeTime = 0.3f;// Debug mode

        [JsonProperty]
        public static float TimeScale_Cinema = 5f;

        [JsonProperty]
        public static float TimeScale_Battle = 2f;

        [JsonProperty]
        public static float TimeScale_Common = 1f;
        #endregion

        #region GameObject
        public static string DefaultMapId = "S0605";

        public static string Player = "Player";

        public static string PlayerTag = "Player";

        public static string BattleFSMPath = "FSM/BattleStateMachine";

        public static string BattleManager = "Battle/WuxiaBattleManager";

        public static string PlayerRoomMapId = "S0202";

        #endregion

        #region 3D Model
        public static string AssetBundlePath = "AssetBundles/";

        /// <summary>
        /// Built once from AssetBundlePath when the type initialises, so later changes to
        /// AssetBundlePath don't reach it.
        /// </summary>
        public static string AssetBundleSheet = AssetBundlePath + "AssetBundleSheet.sheet";

        public static int AssetBundleMaxCount = 100;

        public static bool IsResourcesLoadFromAssetBundle = true;
        #endregion

        #region Save File

        public static string SaveFilePath = "SaveData/{0}";//$"UserName/SaveFile.sav"

        public static string BattleSaveFile = "BS.save";// $"SaveData/{GameDataManager.UserName}/{BattleSaveFile}"->file

        public static string DebugSaveFilePath = "SaveData/{0}.json";// $"SaveData/{fileName}" // Debug only

        public static string GameDataHeader = "WUXIASCHOOL_B_1_0";
        #endregion

        #region Game Object Name
        public static string MainGameObjectName = "Game";
        #endregion

        #region Resources file path
        /// <summary>
        /// {2} fills both the folder and the file name: the arguments "Female", "m", "in0102" give
        /// Character/Female_m/in0102/Prefab/in0102.prefab.
        /// </summary>
        public static string ModelPath = "Character/{0}_{1}/{2}/Prefab/{2}.prefab";

        public static string DefaultModelPath = "Character/Female_m/in0102/Prefab/in0102.prefab";

        public static string BackgroundMusicPath = "Audio/Music/{0}";

        public static string BattlePortraitVoicePath = "Audio/Sound/BattlePortraitVoice/{0}.wav";

        public static string SkillVoicePath = "Audio/Sound/SkillVoice/{0}.wav";

        public static string EnvironmentalSoundPath = "Audio/Sound/Environmental/{0}";

        public static string EffectPath = "Config/{0}/Effect/{1}";

        public static string EffectPathFormat = "Config/{0}/Effect/{1}.json";

        public static string EffectPrefabPath = "Effects";

        public static string EffectPrefabPathFormat = "Effects/{0}.prefab";

        public static string CinematicPath = "Config/{0}/Cinematic/{1}.json";

        /// <summary>A path's points, which a path move walks through.</summary>
        public static string MovePathPath = "Config/{0}/Path/{1}.json";

        public static string SchedulerPath = "Config/{0}/Schedule/{1}.json";

        public static string NpcAnimatorPath = "Characters/Animator/OverrideNPC.overrideController";

        public static string AnimationPath = "Character/All_action/Animation/";

        public static string UnitAnimatorPath = "Characters/Animator/OverrideUnit.overrideController";

        public static string BattleLuaScriptPath = "Config/Battle/Lua/";

        public static string BattleImagePath = "Image/UI/UIUtility/BattleText/{0}.png";

        //Config/{env}/Battle/Schedule/{Name}.json	
        public static string BattleSchedulePath = "Config/{0}/Battle/Schedule/{1}";

        //Config/{env}/Battle/Buffer/{BufferID}.json	
        public static string ButtleBufferPath = "Config/{0}/Battle/Buffer/{1}";

        //不須改檔名，Icon名稱不會重複
        public static string IconPath = "Image/Icon/{0}.png";

        public static string FullProtraitPath = "Image/FullProtrait/{0}.png";

        public static string FullEmotionalProtraitPath = "Image/FullProtrait/{0}_{1}.png";

        public static string HalfProtraitPath = "Image/HalfProtrait/{0}_General.png";

        public static string HeadProtraitPath = "Image/HeadProtrait/{0}_General_s.png";

        //不須改檔名，Icon名稱不會重複	
        public static string ElementPath = "Image/Icon/Element_{0:00}.png";

        /// <summary>
        /// The number is padded to three digits, so 7 gives Image/Icon/PropsCategory007.png;
        /// ElementPath above pads to two digits in the same way.
        /// </summary>
        public static string PropsCategoryPath = "Image/Icon/PropsCategory{0:000}.png";

        //角色培養
        public static string NurturanceBackPath = "Image/NurturanceBack/{0}_{1}.png";

        public static string HotKeyPath = "Image/Icon/HotKey_{0}.png";
        #endregion

        #region Screen Setting Type
        public static string Normal = "Normal";

        public static string Highlighted = "Highlighted";

        public static string UnHighlighted = "UnHighlighted";

        public static string Disabled = "Disabled";

        public static string Show = "Show";

        public static string Close = "Close";

        public static string Pressed = "Pressed";
        #endregion
    }

    /// <summary>
    /// The program's start: the component on the main "Game" object. Awake builds the kernel from
    /// the two binding modules, fills the shared services below and sets the main state machine
    /// going, which opens the title. Saves go to SaveData/ under the persistent data path.
    /// </summary>
    public class Game : MonoBehaviour
    {
        /// <summary>
        /// Resource path of the main state machine prefab that Awake instantiates.
        /// </summary>
        public const string MainStateMachinePath = "FSM/MainStateMachine";

        public static IKernel Kernel { get; private set; }
        public static IResourceProvider Resource { get; private set; }
        public static IDataProvider Data { get; private set; }
        /// <summary>
        /// Publicly settable, and replaced by ReBoot and LoadAsync, so code holding an older
        /// reference won't see the swap.
        /// </summary>
        public static GameData GameData { get; set; }
        public static EventRouter Event { get; private set; }
        public static IEntityManager EntityManager { get; private set; }
        public static ICullingManager Culler { get; private set; }
        public static GameWorldPool WorldPool { get; private set; }
        public static UpdaterManager Updater { get; private set; }
        public static InputManager Input { get; private set; }
        public static UIManager UI { get; private set; }
        public static MusicPlayer MusicPlayer { get; private set; }
        public static IPlatform Platform { get; private set; }
        public static AudioMixer AudioMixer { get; private set; }
        public static MainStateMachine FSM { get; private set; }
        public static Fenratro.FSM.Battle.BattleStateMachine BattleStateMachine { get; set; }
        public static Fenratro.Components.GameCamera MainCamera { get; set; }
        public static GameListener GameListener { get; set; }

        private void Awake()
        {
            // Config is read first so its settings are in place before services are built and
            // OnGameSet applies them.
            LoadConfig();
            // The binding modules make these services singletons, so at startup the static
            // properties match what other code resolves from the kernel.
            Kernel = new StandardKernel(new GlobalBindingModule(), new MonoBehaviourBindingModule());
            Updater = Kernel.Get<UpdaterManager>();
            Resource = Kernel.Get<IResourceProvider>();
            Data = Kernel.Get<IDataProvider>();
            // IEventRouter is bound to EventRouter, so the cast yields that singleton.
            Event = Kernel.Get<IEventRouter>() as EventRouter;
            EntityManager = Kernel.Get<IEntityManager>();
            Culler = Kernel.Get<ICullingManager>();
            WorldPool = Kernel.Get<GameWorldPool>();
            Platform = Kernel.Get<IPlatform>();
            // Loaded before MusicPlayer is requested, because MusicPlayer's source and snapshot
            // methods read Game.AudioMixer.
            AudioMixer = Resource.Load<AudioMixer>("Audio/AudioMixer");
            MusicPlayer = Kernel.Get<MusicPlayer>();
            Input = Kernel.Get<InputManager>();
            GameData = Kernel.Get<GameData>();
            UI = Kernel.Get<UIManager>();
            // Resolved only so its singleton gets created; the instance isn't kept here.
            Kernel.Get<GameCursor>();
            // Called after MusicPlayer is assigned, so OnGameSet's null check on it passes.
            OnGameSet();

            GameObject fsm = Resource.Load<GameObject>(MainStateMachinePath).Instantiate();
            // Kept across scene loads, like the other shared objects.
            DontDestroyOnLoad(fsm);
            FSM = fsm.GetComponent<MainStateMachine>();
        }

        private void Update()
        {
            // InputManager gets its per-frame tick from this component.
            Input.Update();
        }

        /// <summary>
        /// Reads Config.json into GameConfig's settings when the file exists.
        /// </summary>
        private static void LoadConfig()
        {
            // Json.NET sets GameConfig's static JsonProperty fields while it builds an instance,
            // and that instance is then dropped. A missing file leaves every default in place.
            if (File.Exists(GameConfig.ConfigName))
                JsonConvert.DeserializeObject<GameConfig>(File.ReadAllText(GameConfig.ConfigName));
        }

        /// <summary>
        /// Applies GameConfig's settings to the running game.
        /// </summary>
        public static void OnGameSet()
        {
            Time.timeScale = GameConfig.TimeScale_Common;
            QualitySettings.vSyncCount = GameConfig.vSyncCount;
            if (MusicPlayer != null)
                MusicPlayer.Current_Volume = 1;
        }

        /// <summary>
        /// Starts a new game's state again, as the title expects after the end of a game.
        /// </summary>
        public static void ReBoot()
        {
            // Only the static property gets the fresh default; the kernel's own GameData singleton
            // is left as it was.
            GameData = GameData.GetDefault(Kernel);
            GameData.Initialize();
        }

        private static string SavePath(string fileName)
        {
            // For example, "Slot1" becomes SaveData/Slot1 under the persistent data path.
            return Path.Combine(Application.persistentDataPath, string.Format(GameConfig.SaveFilePath, fileName));
        }

        /// <summary>
        /// Writes the header and the game data to the named save file, then calls onFinish; an
        /// auto-save shows its notice.
        /// </summary>
        public static void SaveAsync(string fileName, Action onFinish = null)
        {
            // The name is empty when there is no "Player" exterior, and QuestName is null when the
            // mainline quest isn't found. Two rounds make a month: for CurrentRound 5, with
            // RoundsPerYear above 4, Month is (4 % RoundsPerYear) / 2 + 1 = 3 and RoundOfMonth is
            // 4 % 2 + 1 = 1.
            var header = new PathOfWuxiaSaveHeader
            {
                Name = GameData.Exterior.ContainsKey(GameConfig.Player) ? GameData.Exterior[GameConfig.Player].FullName() : string.Empty,
                HasData = true,
                QuestName = Data.Get<Quest>(GameData.Quest.InProgress[(int)QuestManager.QuestKind.Mainline])?.Name,
                GameVersion = GameConfig.GameVersion,
                Year = GameData.Round.CurrentYear,
                Month = (GameData.Round.CurrentRound - 1) % RoundManager.RoundsPerYear / 2 + 1,
                RoundOfMonth = (GameData.Round.CurrentRound - 1) % 2 + 1,
                CurrentTime = GameData.Round.CurrentTime,
                SaveTime = DateTime.Now,
                TotalTime = GameData.TotalTime,
            };
            string path = SavePath(fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            byte[] bytes = SaveFile.Write(header, GameData);
            File.WriteAllBytes(path, bytes);
            Logger.Log($"Saved {fileName}", Logger.LogLevel.DEBUG);
            // Auto-saves are told apart only by their file name ending with the auto-save
            // extension from SteamPlatform.
            if (fileName.EndsWith(SteamPlatform.Extension(GameSaveType.Auto)))
                UI.Open<UIAutoSave>();
            // Despite the name, the write completes before this point, so onFinish runs within the
            // caller's call.
            onFinish?.Invoke();
        }

        /// <summary>
        /// Reads the named save file into GameData and sends the main state machine to load its
        /// map; a missing or unreadable file leaves the game as it is.
        /// </summary>
        public static void LoadAsync(string fileName, Action onFinish = null)
        {
            string path = SavePath(fileName);
            // A missing file is logged as an error, and onFinish is not called.
            if (!File.Exists(path))
            {
                Logger.Log($"No save file {fileName}", Logger.LogLevel.ERROR);
                return;
            }
            byte[] bytes = File.ReadAllBytes(path);
            GameData data = SaveFile.ReadData(bytes);
            // Unreadable data returns quietly, also without onFinish, and leaves GameData
            // unchanged.
            if (data == null)
                return;
            GameData = data;
            GameData.Initialize();
            // The loading event carries the saved map and player placement, and onFinish fires
            // right after the event is sent.
            FSM.SendEvent("LOADING", new LoadingEventArgs
            {
                MapId = GameData.MapId,
                PlayerPosition = GameData.PlayerPostioion,
                PlayerForward = GameData.PlayerForward,
                LoadType = LoadType.Default,
            });
            onFinish?.Invoke();
        }

        public static void DeleteSaveFile(string fileName)
        {
            string path = SavePath(fileName);
            // Deleting a file that doesn't exist does nothing.
            if (File.Exists(path))
                File.Delete(path);
        }
    }
}
