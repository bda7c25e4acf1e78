using Artemis;
using Fenratro.Data;
using Fenratro.Events;
using Fenratro.FSM.Main;
using Fenratro.Manager;
using UnityEngine;

namespace Fenratro.Flow
{
    /// <summary>
    /// Starts a talk and completes when its view closes; the graph's "Entity" (the townsperson
    /// used) is the one talked to.
    /// </summary>
    [Description("動作/開始對話")]
    public class TalkAction : RunnableAction
    {
        [InputField("對話編號", required = true)]
        public string talkId;

        public override bool GetValue()
        {
            if (string.IsNullOrEmpty(talkId) || Game.Data.Get<Fenratro.Data.Talk>(talkId) == null)
                return false;
            Game.Event.Send(new TalkEventArgs
            {
                Owner = Graph?.GetVariable<Entity>("Entity"),
                TalkId = talkId,
                OnViewHide = OnComplete,
            });
            return true;
        }
    }

    /// <summary>
    /// Plays a cinematic: the main state machine goes to the cinematic state with its id.
    /// </summary>
    [Description("動作/進入演出")]
    public class RunCinematicAction : GameAction
    {
        [InputField("演出編號", required = true)]
        public string cinematicId;

        public override bool GetValue()
        {
            if (string.IsNullOrEmpty(cinematicId))
                return false;
            Game.FSM.SendEvent("CINEMATIC", new CinematicEventArgs { CinematicId = cinematicId });
            return true;
        }
    }

    /// <summary>
    /// Plays a nurturance cinematic; play comes back to the map, which reopens nurturance there.
    /// </summary>
    [Description("動作/養成/進入養成演出")]
    public class RunNurturanceAction : RunCinematicAction
    {
    }

    /// <summary>
    /// Loads a map, the player standing at the given place and facing the given rotation.
    /// </summary>
    [Description("動作/切換場景")]
    public class LoadScenesAction : GameAction
    {
        [InputField("場景編號", required = true)]
        public string mapId;

        [InputField("玩家位置")]
        public Vector3 position;

        [InputField("玩家旋轉值")]
        public Vector3 rotation;

        [InputField("載入類型", true)]
        public LoadType loadType;

        [InputField("是否切換日夜", true)]
        public bool isNextTime;

        [InputField("切換到哪個階段", true)]
        public TimeStage timeStage = TimeStage.None;

        public override bool GetValue()
        {
            if (string.IsNullOrEmpty(mapId))
                return false;
            Game.FSM.SendEvent("LOADING", new LoadingEventArgs
            {
                MapId = mapId,
                PlayerPosition = position,
                PlayerForward = (Quaternion.Euler(rotation) * Vector3.forward).normalized,
                LoadType = loadType,
                IsNextTime = isNextTime,
                TimeStage = timeStage,
            });
            return true;
        }
    }

    /// <summary>
    /// Gives the player money, or takes it with a negative amount.
    /// </summary>
    [Description("動作/增減金錢")]
    public class AddMoneyAction : GameAction
    {
        [InputField("金額", required = true)]
        public int money;

        public override bool GetValue()
        {
            Game.GameData.AddMoney(money);
            return true;
        }
    }
}
