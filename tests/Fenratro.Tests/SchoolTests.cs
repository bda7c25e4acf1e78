using System;
using System.Collections.Generic;
using System.Linq;
using Fenratro.Data;
using Fenratro.UI;
using Xunit;

namespace Fenratro.Tests
{
    /// <summary>
    /// School life from the program's start: a new game, then the dorm's door (the event cube
    /// beside the start) opens the nurturance menu, from which each job runs by script.
    /// </summary>
    public class SchoolTests : ScriptedGame
    {
        private const string NewGameToDorm = "wait 120\nReturn\nwait 120\nclick btnNewGame\nwait 30\nclick Dice\n" +
            "click U4\nclick UIRegistration/Confirm\nwait 10\ntype InputLastName 林\nclick UIRegistration/Confirm\nwait 300\n" +
            "Alpha1\nwait 300\n";

        private static string Run(string script, Dictionary<string, Action> hooks = null, bool toDorm = true)
        {
            string newGame = toDorm ? NewGameToDorm : NewGameToDorm.Substring(0, NewGameToDorm.IndexOf("Alpha1"));
            return ScriptedGame.Run(newGame + script, hooks);
        }

        private static CharacterInfoData Player => Game.GameData.Character[GameConfig.Player];

        private static int Str => Player.GetUpgradeablePropertyLevel(CharacterUpgradableProperty.Str) * 100 +
            Player.GetUpgradeablePropertyExp(CharacterUpgradableProperty.Str);

        [Fact]
        public void HomeShowsAttributesMoneyAndDate()
        {
            string screen = Run("screen\nC\nwait 60\nclick community/Content/Item0\nwait 10\n#home\nscreen", new Dictionary<string, Action>
            {
                ["#home"] = () => Assert.Equal("UIOpen", Game.FSM.enabledState.stateName),
            });

            Assert.Contains("Date: \"第1年 第1旬 時段1\"", screen);
            string home = screen.Substring(screen.IndexOf("UIHome"));
            Assert.Contains($"money\n        text: \"{Game.GameData.Money}\"", home.Replace("\r", ""));
            Assert.Contains($"str\n          text: \"{Player.GetUpgradeableProperty(CharacterUpgradableProperty.Str)}\"", home.Replace("\r", ""));
            Assert.Contains("fullName\n          text: \"林", home.Replace("\r", ""));
        }

        [Fact]
        public void NurturancePickAdvancesTimeAndGivesItsReward()
        {
            int str = 0, time = 0, emotion = 0;
            Run("#before\nclick Btn1\nwait 400", new Dictionary<string, Action>
            {
                ["#before"] = () => (str, time, emotion) = (Str, Game.GameData.Round.TotalTime, Game.GameData.Emotion),
            });

            // 練武: Str +200 exp, mood -10, and its movie loads the room at the next time.
            Assert.Equal(str + 200, Str);
            Assert.Equal(emotion - 10, Game.GameData.Emotion);
            Assert.Equal(time + 1, Game.GameData.Round.TotalTime);
            Assert.Equal("InNurturance", Game.FSM.enabledState.stateName);
        }

        [Fact]
        public void ReadingKeepsProgressAndGivesTheGainWhenFinished()
        {
            const string read = "click Btn4\nwait 60\nclick Btn1\nwait 60\nclick Item0\nwait 30\nclick Buttons/confirm\nwait 400\n";
            int str = 0, time = 0;
            BookData book = null;
            Run("#before\n" + read + "#first\n" + read, new Dictionary<string, Action>
            {
                ["#before"] = () => (str, time) = (Str, Game.GameData.Round.TotalTime),
                ["#first"] = () =>
                {
                    book = Game.GameData.ReadBookManager["bk0001"];
                    Assert.Equal((1, false, str), (book.CurrentReadTime, book.IsReadFinish, Str));
                },
            });

            // 拳經 takes two reads, each a time step; finishing it gives rw_book01: Str +300 exp.
            Assert.Equal((2, true), (book.CurrentReadTime, book.IsReadFinish));
            Assert.Equal(str + 300, Str);
            Assert.Equal(time + 2, Game.GameData.Round.TotalTime);
            Assert.DoesNotContain(Game.Data.Get<Book>("bk0001"), Game.GameData.ReadBookManager.bookDatas());
        }

        [Fact]
        public void RelationshipShowsFavorabilityAndAGiftRaisesIt()
        {
            // The gift is bought at the shop (the facilities' seventh order, its fifth good), then back up.
            string screen = Run("click Btn4\nwait 30\nclick Btn7\nwait 30\nclick shop/Content/Item4\nwait 5\nclick Buttons/confirm\nwait 5\n" +
                "Alpha2\nwait 30\nclick Btn0\nwait 30\nclick Btn5\nwait 60\nscreen\nclick Gift\nwait 30\nclick UIGiftInvertoryWindow/props/Content/Item0\n" +
                "wait 30\nscreen\nclick Buttons/confirm\nwait 120");

            Assert.Contains("community_name: \"林若雪\"", screen);
            Assert.Contains("Level1\n          title: \"相識\"\n          content: \"初入書院時照顧過你的師姐。\"", screen.Replace("\r", ""));
            Assert.Contains("Message: \"要讓林若雪使用胭脂嗎？\"", screen);
            Assert.Equal(5, Game.GameData.Community["in0102"].Favorability.Exp);
            Assert.Equal(0, Game.GameData.Inventory.PropsCount("pp0101"));
        }

        [Fact]
        public void GiftWithNothingToGiveIsRefused()
        {
            string screen = Run("click Btn5\nwait 60\nclick Gift\nwait 30\nscreen");

            Assert.Contains("Message: \"沒有可以贈送的禮物。\"", screen);
            Assert.Equal(0, Game.GameData.Community["in0102"].Favorability.Exp);
        }

        [Fact]
        public void CommissionIsTakenAdjustedForAndItsEvaluationGivesTheReward()
        {
            int medicine = 0;
            string screen = Run("click Btn4\nwait 60\nclick Btn3\nwait 60\nclick UICommission/commission/Content/Item0\nwait 30\nscreen\n" +
                "click Buttons/confirm\nwait 120\n#taken\nclick UIAdjustment/Confirm\nwait 10\nscreen\nclick Buttons/submit\nwait 10\n" +
                "click UIAdjustment/community/Content/Item1\nwait 10\nclick UIAdjustment/Confirm\nwait 10\nclick Buttons/confirm\nwait 300\nscreen\nAlpha2\nwait 120",
                new Dictionary<string, Action>
                {
                    ["#taken"] = () =>
                    {
                        Assert.Equal("q0001", Game.GameData.Quest.InProgress[(int)Manager.QuestManager.QuestKind.Commission]);
                        Assert.DoesNotContain(Game.GameData.Commission.GetCommissionDatas(), x => x.Id == "q0001");
                        medicine = Game.GameData.Inventory.PropsCount("pm0001");
                    },
                });

            string board = screen.Replace("\r", "");
            Assert.Contains("CommissionName\n          text: \"護送書信\"", board);
            Assert.Contains("R0\n            text: \"金錢  100\"", board);
            Assert.Contains("R1\n            text: \"金創藥  2個\"", board);
            Assert.Contains("Schedule\n          text: \"半天\"", board);
            Assert.Contains("Message: \"確定要接下此委託嗎？\"", board);
            // The quest's adjustment (two to three members) refuses the player alone.
            Assert.Contains("Message: \"至少還需要 1 人。\"", board);
            Assert.Equal(new[] { GameConfig.Player, "in0102" }, Game.GameData.Party.ToArray());
            // Its cinematic ends with the evaluation: two of three points, Top.
            string evaluation = board.Substring(board.LastIndexOf("UIEvaluation"));
            Assert.Contains("text: \"書信完好\"", evaluation);
            Assert.Contains("text: \"金創藥  2個\"", evaluation);
            Assert.Equal(medicine + 2, Game.GameData.Inventory.PropsCount("pm0001"));
            Assert.True(Game.GameData.Quest.IsPassed("q0001"));
            Assert.Null(Game.GameData.Quest.InProgress[(int)Manager.QuestManager.QuestKind.Commission]);
            Assert.Equal(EvaluationLevel.Top, Game.GameData.Evaluation.Results["q0001"]);
            Assert.Contains(Game.GameData.Commission.GetPassedCommission(), x => x.Id == "q0001");
            // Closing the evaluation goes back to the nurturance menu.
            Assert.Equal("InNurturance", Game.FSM.enabledState.stateName);
        }

        [Fact]
        public void QuestPanelTracksTheQuest()
        {
            string screen = Run("screen");

            // The quest panel tracks the main quest started at enrolment.
            Assert.Contains("QuestName: \"入學報到\"", screen);
            Assert.Contains("Description: \"到書院報到，安頓下來。\"", screen);
        }

        [Fact]
        public void ElectiveCourseIsChosenForThePeriod()
        {
            // A few steps left of the start, the notice of the round's opening stage plays the elective cinematic.
            string screen = Run(string.Concat(Enumerable.Repeat("A\n", 9)) + "Alpha1\nwait 120\nclick UIElective/course/Content/Item0\nwait 10\n" +
                "click UIElective/Submit\nwait 10\nscreen\nclick Buttons/confirm\nwait 120", toDorm: false);

            Assert.Contains("Message: \"確定要選修《拳法基礎》嗎？\"", screen);
            Assert.Contains("el0001", Game.GameData.Elective.Triggered);
            Assert.Equal("InGame", Game.FSM.enabledState.stateName);
        }

        [Fact]
        public void TeamStatusAndAttributeWindowsShowTheMembersValues()
        {
            bool explore = GameConfig.IsShowExploreInfo;
            GameConfig.IsShowExploreInfo = true;
            string screen;
            try
            {
                // On the map: the home's status page, then back to the map with the team panel.
                screen = Run("C\nwait 60\nclick community/Content/Item0\nwait 10\nscreen\nAlpha2\nwait 60\nscreen\n#windows\nwait 30\nscreen",
                    new Dictionary<string, Action>
                    {
                        ["#windows"] = () =>
                        {
                            Game.UI.Open<UIFourAttributesWindow>().OpenWindow(GameConfig.Player);
                        },
                    }, toDorm: false).Replace("\r", "");
            }
            finally
            {
                GameConfig.IsShowExploreInfo = explore;
            }

            string str = Player.GetUpgradeableProperty(CharacterUpgradableProperty.Str).ToString();
            Assert.Contains("Name\n              text: \"商才\"", screen.Substring(screen.IndexOf("UIStatus")));
            Assert.Contains("UITeamMember", screen);
            Assert.Contains($"str\n          text: \"{str}\"", screen.Substring(screen.IndexOf("UIFourAttributesWindow")));
        }
    }
}
