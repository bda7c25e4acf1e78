using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Fenratro.Controller;
using Fenratro.Features;
using Fenratro.Flow;
using UnityEngine;
using Xunit;

namespace Fenratro.Tests
{
    /// <summary>
    /// The world from the program's start: a new game's map with its townsfolk and event cubes,
    /// walked with W/A/S/D and used with Alpha1: talks, an exit cube to the back hill and back, the
    /// notice board's cinematic. A line of the script named in the hooks reads the game's state there.
    /// </summary>
    public class WorldTests : ScriptedGame
    {
        private const string NewGame = "wait 120\nReturn\nwait 120\nclick btnNewGame\nwait 30\nclick Dice\n" +
            "click U4\nclick UIRegistration/Confirm\nwait 10\ntype InputLastName 林\nclick UIRegistration/Confirm\nwait 300\n";

        private static string Keys(string key, int count) => string.Concat(Enumerable.Repeat(key + "\n", count));

        /// <summary>Runs a new game, then the script; returns what each `screen` showed.</summary>
        private static string[] RunWorld(string script, Dictionary<string, Action> hooks) =>
            Regex.Split(Run(NewGame + script, hooks).Replace("\r", ""), "^Canvas$", RegexOptions.Multiline).Skip(1).ToArray();

        private static Vector3 PlayerAt => Game.EntityManager.GetPlayerEntity().GetComponent<ObjectComponent>().Model.transform.position;

        [Fact]
        public void NoticeBoardCinematicMovesTheTownspersonAndWalksThePlayerAlongItsPath()
        {
            string[] screens = RunWorld(Keys("W", 16) + "wait 10\nAlpha1\nwait 600\n#after\nscreen\nAlpha1\nwait 30\nscreen\n",
                new Dictionary<string, Action>
                {
                    // The cinematic walked the player through the path's points to its end, beside the
                    // townsperson it moved, and play came back to the map.
                    ["#after"] = () =>
                    {
                        Assert.Equal("InGame", Game.FSM.enabledState.stateName);
                        Assert.Equal(new Vector3(1.2f, 0, 2.8f), PlayerAt);
                        Assert.Equal(new Vector3(1.5f, 0, 2), Game.EntityManager.GetComponent<TransformComponent>("n0102").Position);
                        // The fast-movie prompt, hidden when the cinematic ended, no longer takes keys.
                        var receivers = (List<IControllable>)typeof(InputManager).GetField("controllables", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Input);
                        Assert.DoesNotContain(receivers, receiver => receiver is UI.UIFastMovie);
                        // A move started while one for the same character runs ends the old one, which calls back once, and waits itself.
                        int done = 0;
                        new PlayerPathMoveAction { pathId = "p0001", onCompleted = () => done += 1 }.Start();
                        new PlayerPathMoveAction { pathId = "p0001", onCompleted = () => done += 10 }.Start();
                        Assert.Equal(1, done);
                        // A turn ended so leaves the townsperson where she stands; the new action, with nothing to do, is done at once.
                        done = 0;
                        new NpcSimpleTransformAction { npcId = "n0102", isMove = false, rotation = new Vector3(0, 90, 0), onCompleted = () => done += 1 }.Start();
                        new NpcSimpleTransformAction { npcId = "n0102", isMove = false, isRotate = false, onCompleted = () => done += 10 }.Start();
                        Assert.Equal(11, done);
                        Assert.Equal(new Vector3(1.5f, 0, 2), Game.EntityManager.GetComponent<NpcComponent>("n0102").Model.transform.position);
                    },
                });

            // She is what is nearest now, not the board: the target names her and the key talks with her.
            Assert.Contains("remark\n        text: \"林若雪\"", screens[0]);
            Assert.Contains("message\n          text: \"師弟，初來書院，可還習慣？\"", screens[1]);
        }

        [Fact]
        public void TalkTwiceGoToTheBackHillAndBackThenUseTheBoard()
        {
            int money = 0;
            // The first talk by keys: on to the choices, down to the second, picked, and on to the end.
            string[] screens = RunWorld("#map\n" + Keys("S", 8) + "wait 10\nAlpha1\nwait 30\n#talk\nAlpha1\nwait 10\n" +
                "S\nwait 5\nAlpha1\nwait 10\nAlpha1\nwait 30\n#talked\n" +
                "Alpha1\nwait 30\nscreen\nclick TouchArea\nwait 10\nclick Option1\nwait 10\nscreen\nclick TouchArea\nwait 30\n" +
                // The path to the back hill, on the left, and on the hill the way back, below.
                Keys("W", 6) + "wait 10\n" + Keys("A", 14) + "wait 10\nAlpha1\nwait 300\n#hill\nscreen\n" + Keys("S", 16) + "wait 10\nAlpha1\nwait 300\nscreen\n" +
                // The script ends as the notice board is used: the program runs until its cinematic ends.
                Keys("D", 16) + "wait 10\n" + Keys("W", 16) + "wait 10\nAlpha1\n",
                new Dictionary<string, Action>
                {
                    ["#map"] = () =>
                    {
                        Assert.Equal("InGame", Game.FSM.enabledState.stateName);
                        Assert.True(Game.EntityManager.GetComponent<NpcComponent>("n0102").Model.activeSelf);
                        Assert.Equal("In_map_01.wav", Game.MusicPlayer.current_music);
                        money = Game.GameData.Money;
                    },
                    // The keys walked the player to the townsperson; the talk over the map wrote where the player stands.
                    ["#talk"] = () =>
                    {
                        Assert.True(PlayerAt.z < -0.5f);
                        Assert.Equal(PlayerAt, Game.GameData.PlayerPostioion);
                        Assert.Equal("UIOpen", Game.FSM.enabledState.stateName);
                    },
                    // The second choice gives money.
                    ["#talked"] = () =>
                    {
                        Assert.Equal(money + 100, Game.GameData.Money);
                        Assert.Equal("InGame", Game.FSM.enabledState.stateName);
                    },
                    // The new map's townsfolk and music come up, the old ones go.
                    ["#hill"] = () =>
                    {
                        Assert.Equal("S0101", Game.GameData.MapId);
                        Assert.Null(Game.EntityManager.GetEntity("n0102"));
                        Assert.NotNull(Game.EntityManager.GetEntity("n0103"));
                        Assert.Equal("In_map_02.wav", Game.MusicPlayer.current_music);
                    },
                });

            // A second talk on the same spot shows the townsperson's line, and the answer to the first choice.
            Assert.Contains("talkerName\n          text: \"林若雪\"\n        talkerProtrait\n          image\n        message\n          text: \"師弟，初來書院，可還習慣？\"", screens[0]);
            Assert.Contains("message\n          text: \"那就好，有事儘管來找我。\"", screens[1]);
            // Each map shows its own labels only.
            string hill = screens[2].Substring(screens[2].IndexOf("Canvas3D"));
            Assert.Contains("text: \"陳守仁\"", hill);
            Assert.DoesNotContain("text: \"林若雪\"", hill);
            Assert.Equal(6, Regex.Matches(screens[3], "WGTextBillboard").Count);
            Assert.Equal("S0605", Game.GameData.MapId);
            Assert.Equal("InGame", Game.FSM.enabledState.stateName);
            Assert.Equal(new Vector3(1.5f, 0, 2), Game.EntityManager.GetComponent<NpcComponent>("n0102").Model.transform.position);
        }

        /// <summary>A battle begun on the back hill loads its own map, and there the fight starts.</summary>
        [Fact]
        public void BattleBegunOnAnotherMapStartsAfterItsMapLoads()
        {
            RunWorld(Keys("S", 2) + "wait 10\n" + Keys("A", 14) + "wait 10\nAlpha1\nwait 300\n#hill\nwait 600\n#battle\n",
                new Dictionary<string, Action>
                {
                    ["#hill"] = () =>
                    {
                        Assert.Equal("S0101", Game.GameData.MapId);
                        new Flow.Battle.StartBattleAction { battleId = "ba0001" }.GetValue();
                    },
                    ["#battle"] = () =>
                    {
                        Assert.Equal(("InBattle", "S0605"), (Game.FSM.enabledState.stateName, Game.GameData.MapId));
                        Assert.NotNull(Game.BattleStateMachine);
                    },
                });
        }
    }
}
