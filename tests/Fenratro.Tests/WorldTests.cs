using System.IO;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.FSM.Main;
using Fenratro.FSM.Player;
using Fenratro.Start;
using Fenratro.UI;
using UnityEngine;
using Xunit;

namespace Fenratro.Tests
{
    /// <summary>
    /// The world through the program's own wiring: a new game's map with its townsfolk and event
    /// cubes, a talk with a choice, an event cube's cinematic and a map change.
    /// </summary>
    [Collection("Engine")]
    public class WorldTests
    {
        private static PlayerStateMachine StartOnMap(string mapId)
        {
            Host.Reset();
            ScriptRunner.CreateScene();
            Host.Step();
            Game.GameData = GameData.GetDefault(Game.Kernel);
            Game.GameData.Initialize();
            Game.FSM.SendEvent("LOADING", new LoadingEventArgs { MapId = mapId });
            Host.Step(300);
            return Game.EntityManager.GetPlayerEntity().GetComponent<PlayerStateMachine>();
        }

        /// <summary>
        /// Stands the player at the position, then uses what is nearest with the Submit key.
        /// </summary>
        private static void UseAt(Vector3 position)
        {
            Game.EntityManager.GetPlayerEntity().GetComponent<ObjectComponent>().Model.transform.position = position;
            Host.Step(5);
            ScriptRunner.Execute("Alpha1", TextWriter.Null);
            Host.Step(60);
        }

        [Fact]
        public void KeysWalkThePlayerAndTheGameKeepsWhereItStands()
        {
            StartOnMap("S0605");
            Transform model = Game.EntityManager.GetPlayerEntity().GetComponent<ObjectComponent>().Model.transform;
            Vector3 start = model.position;
            for (int i = 0; i < 30; i++)
            {
                ScriptRunner.Execute("D", TextWriter.Null);
                Host.Step();
            }
            Host.Step(30);
            Assert.True(model.position.x > start.x + 0.5f);

            // Leaving the map for a form writes where the player stands into the game data.
            Game.FSM.SendEvent("UI");
            Assert.Equal(model.position, Game.GameData.PlayerPostioion);
        }

        [Fact]
        public void TalkCinematicAndMapChange()
        {
            var player = StartOnMap("S0605");
            Assert.Equal("InGame", Game.FSM.enabledState.stateName);
            Assert.False(player.IsPause);
            Assert.True(Game.EntityManager.GetComponent<NpcComponent>("n0102").Model.activeSelf);
            Assert.NotNull(Game.EntityManager.GetEntity("e0001"));
            Assert.Equal("In_map_01.wav", Game.MusicPlayer.current_music);

            // Talk: the townsperson's line, then the second choice gives money.
            int money = Game.GameData.Money;
            UseAt(new Vector3(0, 0, -2));
            Assert.True(Game.UI.Get<UITalk>().isActiveAndEnabled);
            ScriptRunner.Execute("click TouchArea", TextWriter.Null);
            Host.Step(10);
            ScriptRunner.Execute("click Option2", TextWriter.Null);
            Host.Step(10);
            ScriptRunner.Execute("click TouchArea", TextWriter.Null);
            Host.Step(30);
            Assert.Equal(money + 100, Game.GameData.Money);
            Assert.Equal("InGame", Game.FSM.enabledState.stateName);

            // Event cube: its cinematic walks the townsperson over and play returns to the map.
            UseAt(new Vector3(0, 0, 2));
            Assert.Equal("InCinematic", Game.FSM.enabledState.stateName);
            Host.Step(600);
            Assert.Equal("InGame", Game.FSM.enabledState.stateName);
            Assert.Equal(new Vector3(1.5f, 0, 2), Game.EntityManager.GetComponent<NpcComponent>("n0102").Model.transform.position);

            // Map change: the new map's townsfolk and music come up, the old ones go.
            Game.FSM.SendEvent("LOADING", new LoadingEventArgs { MapId = "S0101" });
            Host.Step(300);
            Assert.Equal("S0101", Game.GameData.MapId);
            Assert.Null(Game.EntityManager.GetEntity("n0102"));
            Assert.NotNull(Game.EntityManager.GetEntity("n0103"));
            Assert.Equal("In_map_02.wav", Game.MusicPlayer.current_music);
        }
    }
}
