/*
 * Holds one playthrough's save state: version, map, player position, money, play time, and
 * sub-managers for community, party, quests, characters and more, each created empty by its
 * initializer. GetDefault builds a new-game instance. It fills the managers with starting entries
 * and picks one of two player exteriors at random, reading templates from an IDataProvider
 * resolved through the Ninject kernel. Members marked JsonIgnore and IgnoreMember, such as
 * StartTime, Picture and PreMapId, stay out of both serialized forms. The camera methods share the
 * IsRecord flag: RecordCameraInfo sets it and WriteCameraInfo consumes and clears it.
 */
using Fenratro.Components;
using Fenratro.Data.Converter;
using Fenratro.Global;
using Fenratro.Manager;
using MessagePack;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Ninject;
using System;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// 遊戲資料 主要角色與入隊人員的資料
    /// </summary>
    public class GameData
    {
        public GameData()
        {

        }

        public string GameVersion { get; set; } = string.Empty;

        /// <summary>
        /// 用於返回地圖後視角的復原
        /// </summary>
        public GameCameraData CameraData { get; set; } = new GameCameraData();

        public string MusicName { get; set; } = string.Empty;

        /// <summary>
        /// Reads Game.Data anew on every access and is excluded from both serializers, so it is
        /// never stored with the save.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [MessagePack.IgnoreMember]
        public IDataProvider Data => Game.Data;

        public TimeSpan TotalTime { get; set; }

        [MessagePack.IgnoreMember]
        [Newtonsoft.Json.JsonIgnore]
        public DateTime StartTime { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        [MessagePack.IgnoreMember]
        public Texture2D Picture { get; set; }

        /// <summary>
        /// 記錄截圖位置與大小
        /// </summary>
        [MessagePack.IgnoreMember]
        [Newtonsoft.Json.JsonIgnore]
        public static Vector2 ScreenShotSize { get; set; } = Vector2.zero;
        [MessagePack.IgnoreMember]
        [Newtonsoft.Json.JsonIgnore]
        public static string ScreenShot { get; set; } = null;

        /// <summary>
        /// Excluded from serialization, so after a load it stays null until SetMap runs.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [MessagePack.IgnoreMember]
        public string PreMapId { get; set; }
        public string MapId { get; set; }

        /// <summary>
        /// Shifts the current map into PreMapId before storing the new one, e.g. MapId "A", then
        /// SetMap("B") gives PreMapId "A" and MapId "B".
        /// </summary>
        public void SetMap(string id)
        {
            PreMapId = MapId;
            MapId = id;
        }

        [JsonConverter(typeof(ShortVector3JsonConverter))]
        public Vector3 PlayerPostioion { get; set; }
        [JsonConverter(typeof(ShortVector3JsonConverter))]
        public Vector3 PlayerForward { get; set; }

        /// <summary>
        /// The value lives in the public field emotion, which starts at 100. Assignments through
        /// this property are clamped, e.g. 150 becomes 100 and -5 becomes 0.
        /// </summary>
        [MessagePack.IgnoreMember]
        [Newtonsoft.Json.JsonIgnore]
        public int Emotion
        {
            get => emotion;
            set
            {
                emotion = value;
                emotion = Mathf.Clamp(emotion, 0, 100);
            }
        }

        [DisplayName("金錢")]
        public int Money
        {
            get => _money;
            // Negative amounts are stored as 0, so Money never goes below zero through this
            // setter.
            set => _money = Mathf.Clamp(value, 0, int.MaxValue);
        }

        /// <summary>
        /// 記錄自動存檔時的遊戲時間
        /// </summary>
        public int AutoSaveTotalTime { get; set; }

        [DisplayName("養成待機的ID")]
        public string NurturanceIdleId = "Ni0001";
        #region SubData

        /// <summary>
        /// 社會關係
        /// </summary>
        public Community Community { get; set; } = new Community();

        /// <summary>
        /// 隊伍編成
        /// </summary>
        public Party Party { get; set; } = new Party();

        /// <summary>
        /// 遊戲事件
        /// </summary>
        public FlagManager Flag { get; set; } = new FlagManager();

        /// <summary>
        /// 任務狀態
        /// </summary>
        public RoundManager Round { get; set; } = new RoundManager();

        /// <summary>
        /// 遊戲任務
        /// </summary>
        public QuestManager Quest { get; set; } = new QuestManager();

        /// <summary>
        /// 主委託管理員 管理進行中的委託與完成紀錄
        /// </summary>
        public CommissionManager Commission { get; set; } = new CommissionManager();

        public ElectiveManager Elective { get; set; } = new ElectiveManager();

        /// <summary>
        /// 初始化時位置會於<see cref="NurturanceStartTrigger"/>設置
        /// id於<see cref="NurturanceOrderManager.Set(string)"/>
        /// </summary>
        public NurturanceOrderManager NurturanceOrder { get; set; } = new NurturanceOrderManager();

        /// <summary>
        /// 角色資料管理員
        /// </summary>
        public CharacterInfoManager Character { get; set; } = new CharacterInfoManager();

        /// <summary>
        /// 角色外觀資料管理員
        /// </summary>
        public CharacterExteriorManager Exterior { get; set; } = new CharacterExteriorManager();

        /// <summary>
        /// 角色行為事件管理員
        /// </summary>
        public CharacterBehaviourManager Behaviour { get; set; } = new CharacterBehaviourManager();

        public EventCubeManager EventCube { get; set; } = new EventCubeManager();

        public ReadBookManager ReadBookManager { get; set; } = new ReadBookManager();

        /// <summary>
        /// 煉丹管理員
        /// </summary>
        public AlchemyManager Alchemy { get; set; } = new AlchemyManager();

        /// <summary>
        /// 煉器管理員
        /// </summary>
        public ForgeManager Forge { get; set; } = new ForgeManager();

        /// <summary>
        /// 商人管理員
        /// </summary>
        public ShopManager Shop { get; set; } = new ShopManager();

        /// <summary>
        /// 資產評估
        /// </summary>
        public EvaluationManager Evaluation { get; set; } = new EvaluationManager();

        #endregion

        public Inventory Inventory { get; set; } = new Inventory();

        /// <summary>
        /// Writing this public field directly bypasses the 0 to 100 clamp that the Emotion property
        /// applies.
        /// </summary>
        public int emotion = 100;

        private int _money = 0;

        /// <summary>
        /// Set only by RecordCameraInfo and cleared by WriteCameraInfo, so a recorded camera
        /// snapshot is applied at most once.
        /// </summary>
        public bool IsRecord = false;

        #region Status
        /// <summary>
        /// Requires the kernel to resolve IDataProvider and the data to contain the requested
        /// CharacterInfo and CharacterExterior templates. The community, party and character
        /// entries are all keyed by GameConfig.Player for the player.
        /// </summary>
        public static GameData GetDefault(IKernel kernel)
        {
            GameData defGameData = new GameData();
            defGameData.GameVersion = "1.036041042";

            // 加入自己
            defGameData.Community.Add(GameConfig.Player, new CommunityData(true));
            // 預設相關角色
            defGameData.Community.Add("in0102", new CommunityData(true));
            defGameData.Community.Add("in0106", new CommunityData(false));
            defGameData.Community.Add("in0103", new CommunityData(false));
            defGameData.Community.Add("in0107", new CommunityData(false));
            defGameData.Community.Add("in0105", new CommunityData(false));
            defGameData.Community.Add("in0111", new CommunityData(false));
            defGameData.Community.Add("in0104", new CommunityData(false));
            defGameData.Community.Add("in0110", new CommunityData(false));
            defGameData.Community.Add("in0109", new CommunityData(false));
            defGameData.Community.Add("in0703", new CommunityData(false));

            // 加入自己
            defGameData.Party.Add(GameConfig.Player);

            defGameData.TotalTime = TimeSpan.Zero;
            defGameData.StartTime = DateTime.Now;
            defGameData.PlayerPostioion = Vector3.zero;
            defGameData.PlayerForward = Vector3.zero;
            // Round must start its new game before the next line, because AutoSaveTotalTime copies
            // Round.TotalTime.
            defGameData.Round.StartNewGame();
            defGameData.AutoSaveTotalTime = defGameData.Round.TotalTime;

            // Ninject's Get throws if IDataProvider has no binding, so a default game cannot be
            // built without that binding.
            IDataProvider data = kernel.Get<IDataProvider>();
            var info = data.Get<CharacterInfo>("in0101");
            // Builds the player's character record from the template under the GameConfig.Player
            // key instead of the template id.
            CharacterInfoData infoData = new CharacterInfoData(info, GameConfig.Player);
            defGameData.Character.Add(GameConfig.Player, infoData);

            // Range(0, 100) with int arguments excludes 100 and yields 0 to 99. Values 0 to 49
            // pick the first exterior, so each exterior has an even chance.
            int rnd = UnityEngine.Random.Range(0, 100);
            if (rnd < 50)
            {
                var ext = data.Get<CharacterExterior>("in0101");
                CharacterExteriorData extData = new CharacterExteriorData(ext);
                defGameData.Exterior.Add(GameConfig.Player, extData);
            }
            else
            {
                var ext = data.Get<CharacterExterior>("in0115");
                CharacterExteriorData extData = new CharacterExteriorData(ext);
                defGameData.Exterior.Add(GameConfig.Player, extData);
            }

            return defGameData;
        }

        /// <summary>
        /// Initializes the character manager before the behaviour manager.
        /// </summary>
        public void Initialize()
        {
            Character.Initialize();
            Behaviour.Initialize();
        }

        /// <summary>
        /// Adds through the clamping setter, e.g. Money 30 with AddMoney(-50) gives -20, which is
        /// stored as 0.
        /// </summary>
        public void AddMoney(int value)
        {
            Money += value;
            Money = Mathf.Clamp(Money, 0, int.MaxValue);
        }

        /// <summary>
        /// Resets only the time and position fields. Unlike GetDefault, it leaves money, map and
        /// every manager unchanged.
        /// </summary>
        public void StartNewGame()
        {
            TotalTime = TimeSpan.Zero;
            StartTime = DateTime.Now;
            PlayerPostioion = Vector3.zero;
            PlayerForward = Vector3.zero;
        }

        private void NewPlayerData()
        {

        }

        private void NewCharacterData()
        {

        }

        #endregion

        /// <summary>
        /// Records only in LimitFollow mode. In any other mode, or with no main camera, CameraData
        /// and IsRecord keep their earlier values.
        /// </summary>
        public void RecordCameraInfo()
        {
            GameCamera camera = Game.MainCamera;
            if (camera != null)
            {
                switch (camera.Mode)
                {
                    case GameCamera.CameraMode.LimitFollow:
                        CameraData.Record(camera);
                        IsRecord = true;
                        break;
                }
            }
        }

        public void WriteCameraInfo()
        {
            GameCamera camera = Game.MainCamera;
            // The snapshot is written back only if one was recorded and no battle is running.
            // IsRecord is cleared either way, so a snapshot skipped during battle is discarded.
            if(camera != null && IsRecord &&!GameGlobal.IsInBattle)
            {
                CameraData.Write(camera);
            }
            IsRecord = false;
        }

        /// <summary>
        /// Changes the stored anchor point and change time only while a snapshot is pending, so the
        /// next WriteCameraInfo applies them with the recorded Mode.
        /// </summary>
        public void WriteCameraInfoInCinematic(Vector3 _anchorpoint, float _changetime)
        {
            if (IsRecord)
            {
                CameraData.AnchorPoint = _anchorpoint;
                CameraData.ChangeTime = _changetime;
            }
        }
    }
}
