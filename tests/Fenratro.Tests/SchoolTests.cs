using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Fenratro.Data;
using Fenratro.Manager;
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

        private static int Vit => Player.GetUpgradeablePropertyLevel(CharacterUpgradableProperty.Vit) * 100 +
            Player.GetUpgradeablePropertyExp(CharacterUpgradableProperty.Vit);

        [Theory]
        // On the first map by keys: C opens the home on the first companion, R (LB) picks the player, Home (RT) the next page, Alpha2 closes.
        [InlineData(false, "C\nwait 60\nR\nwait 10\n", "Home\nwait 10\n", "Alpha2\nwait 60\n", "InGame")]
        // From the dorm menu's 狀態 by clicks: the player, the next page's tab, a right click closes.
        [InlineData(true, "click Btn6\nwait 60\nclick community/Content/Item0\nwait 10\n", "click tab/MartialArts\nwait 10\n",
            "rightclick UIHome/TouchArea\nwait 60\n", "InNurturance")]
        public void HomeShowsAttributesMoneyAndDate(bool dorm, string open, string nextPage, string close, string state)
        {
            string[] screens = Regex.Split(Run("screen\n" + open + "#home\nscreen\n" + nextPage + "screen\nclick tab/Inventory\nwait 10\nscreen\n" + close + "screen", new Dictionary<string, Action>
            {
                ["#home"] = () => Assert.Equal("UIOpen", Game.FSM.enabledState.stateName),
            }, toDorm: dorm).Replace("\r", ""), "^Canvas$", RegexOptions.Multiline).Skip(1).ToArray();

            Assert.Contains("Date: \"第1年 第1旬 時段1\"", screens[0]);
            string home = screens[1].Substring(screens[1].IndexOf("UIHome"));
            CharacterExteriorData exterior = Game.GameData.Exterior[GameConfig.Player];
            Assert.Contains($"money\n        text: \"{Game.GameData.Money}\"", home);
            Assert.Contains($"str\n          text: \"{Player.GetUpgradeableProperty(CharacterUpgradableProperty.Str)}\"", home);
            Assert.Contains($"fullName\n          text: \"{exterior.SurName + exterior.Name}\"", home);
            Assert.DoesNotContain("UIMartialArts", home);
            Assert.Contains("UIMartialArts", screens[2]);
            // the inventory's tab shows the player's overview again, which the martial arts hid
            Assert.Contains("overview", screens[3]);
            Assert.DoesNotContain("UIHome", screens[4]);
            Assert.Equal(state, Game.FSM.enabledState.stateName);
        }

        [Fact]
        public void SettingsMenuOfTheNurturanceMenuSavesWithTheQuestAndGoesToTheTitle()
        {
            // The slot's title is the main quest in progress.
            string screen = Run("Alpha2\nwait 60\nclick Buttons/Save\nwait 60\nclick Slot3\nwait 60\nscreen\nAlpha2\nwait 60\nAlpha2\nwait 60\n" +
                "click Buttons/Title\nwait 30\nclick Buttons/confirm\nwait 200").Replace("\r", "");

            Assert.Contains("title\n              text: \"入學報到\"", screen.Substring(screen.IndexOf("Slot3")));

            Assert.Single(Directory.GetFiles(Path.Combine(Folder, "PersistentData", "SaveData"), "*_03.save"));
            Assert.Equal("MainMenu", Game.FSM.enabledState.stateName);
        }

        [Fact]
        public void NurturancePickAdvancesTimeAndGivesItsReward()
        {
            // Four 打工 (mood -15 each; two a round, then out of the room and back through the dorm's door, by key, then by clicks on the prompt) leave mood 40.
            const string work = "click Btn3\nwait 400\nclick Btn3\nwait 400\nAlpha1\nwait 300\nAlpha1\nwait 300\n";
            int str = 0, vit = 0, time = 0, emotion = 0;
            // After 練武 the home's four-attribute window is confirmed unchanged, and 練武 again.
            Run(work + work.Replace("Alpha1", "click UITarget") + "#before\nclick Btn1\nwait 400\n#first\nC\nwait 60\nclick community/Content/Item0\nwait 10\n" +
                "click fourAttributes/editBtn\nwait 30\nclick UIFourAttributesWindow/Buttons/confirm\nwait 30\nC\nwait 60\nclick Btn1\nwait 400",
                new Dictionary<string, Action>
                {
                    ["#before"] = () => (str, vit, time, emotion) = (Str, Vit, Game.GameData.Round.TotalTime, Game.GameData.Emotion),
                    // 練武 at mood 40 gives 70%: Str +140 exp, Vit +70; mood -10, and its movie loads the room at the next time.
                    ["#first"] = () => Assert.Equal((str + 140, vit + 70, emotion - 10, time + 1, "InNurturance"),
                        (Str, Vit, Game.GameData.Emotion, Game.GameData.Round.TotalTime, Game.FSM.enabledState.stateName)),
                });

            // The window kept the exp that gave no level.
            Assert.Equal((str + 280, vit + 140), (Str, Vit));
        }

        [Fact]
        public void MoodBarRunsToTheNewValue()
        {
            // The nurturance menu's mood bar, run from 50 to 90 of 100, counts up between them and comes to rest on 90.
            var go = new UnityEngine.GameObject("Emotion");
            go.SetActive(false);
            var bar = go.AddComponent<WGEmotionRunBar>();
            bar.FormValue = (UnityEngine.RectTransform)new UnityEngine.GameObject("FormValue", typeof(UnityEngine.RectTransform), typeof(UnityEngine.UI.Image)).transform;
            bar.ToValue = (UnityEngine.RectTransform)new UnityEngine.GameObject("ToValue", typeof(UnityEngine.RectTransform), typeof(UnityEngine.UI.Image)).transform;
            bar.display = new UnityEngine.GameObject("display", typeof(UnityEngine.UI.Text), typeof(WGText)).GetComponent<WGText>();
            go.SetActive(true);
            bar.InitValue(50, 100);
            bar.SetUpValue(50, 90, true);
            var text = bar.display.GetComponent<UnityEngine.UI.Text>();
            for (int i = 0; i < 120; i++)
            {
                UnityEngine.Host.Step();
                if (i == 45) Assert.InRange(float.Parse(text.text.Split('/')[0]), 51f, 89f);
            }
            Assert.Equal("90 /  100", text.text);
        }

        [Fact]
        public void ReadingKeepsProgressAndGivesTheGainWhenFinished()
        {
            const string read = "click Btn4\nwait 60\nclick Btn1\nwait 60\nclick Item0\nwait 30\nclick Buttons/confirm\nwait 400\n";
            int str = 0, time = 0;
            BookData book = null;
            // The second read ends the round: out of the room and back through the dorm's door to the library.
            string screen = Run("#before\n" + read + "#first\n" + read + "Alpha1\nwait 300\nAlpha1\nwait 300\nclick Btn4\nwait 60\nclick Btn1\nwait 60\nscreen",
                new Dictionary<string, Action>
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
            // The library is empty and shows no book.
            Assert.DoesNotContain("拳經", screen.Substring(screen.LastIndexOf("UIReading")));
        }

        [Fact]
        public void RelationshipShowsFavorabilityAndAGiftRaisesIt()
        {
            // The gifts are bought at the shop (the facilities' seventh order, its fifth good), then back up;
            // after her reaction, travel with her plays its cinematic and comes back at the next time (the first gift and travel by keys:
            // Alpha1 on 贈禮, the first entry, on the good, on the confirm and on her reaction, and Down to 遊歷).
            // Three more gifts (exp 20 of 15) and travel plays her rank-up cinematic, which ends the round;
            // back through the dorm's door, her next travel plays the level-2 one. 打工 ends that round; with its pay,
            // three more gifts (the shop's seventh good from round 3) and travel rank her up to level 3.
            const string gift = "click Gift\nwait 30\nclick UIGiftInvertoryWindow/props/Content/Item0\nwait 30\n";
            const string reaction = "click Buttons/confirm\nwait 120\nclick UITalk/TouchArea\nwait 30\n";
            string Buy(int item, int count) => "click Btn4\nwait 30\nclick Btn7\nwait 30\n" + string.Concat(Enumerable.Repeat(
                $"click shop/Content/Item{item}\nwait 5\nclick Buttons/confirm\nwait 5\nclick Buttons/submit\nwait 5\n", count)) + "Alpha2\nwait 30\nclick Btn0\nwait 30\n";
            int time = 0;
            var favorability = new Func<FavorabilityData>(() => Game.GameData.Community["in0102"].Favorability);
            string screen = Run("#before\n" + Buy(4, 4) + "click Btn5\nwait 60\nscreen\nAlpha1\nwait 30\nAlpha1\nwait 30\n" +
                "screen\nAlpha1\nwait 120\nscreen\nAlpha1\nwait 30\n#gift\nDownArrow\nwait 2\nscreen\nAlpha1\nwait 400\n#travel\nclick Btn5\nwait 60\n" +
                string.Concat(Enumerable.Repeat(gift + reaction, 3)) + "click Travel\nwait 400\n#rankup\n" +
                "Alpha1\nwait 300\nAlpha1\nwait 300\nclick Btn5\nwait 60\nscreen\nclick Travel\nwait 400\n#level2\n" +
                "click Btn3\nwait 400\nAlpha1\nwait 300\nAlpha1\nwait 300\n" + Buy(6, 3) + "click Btn5\nwait 60\n" +
                string.Concat(Enumerable.Repeat(gift + reaction, 3)) + "click Travel\nwait 400\nclick Btn5\nwait 60\nscreen",
                new Dictionary<string, Action>
                {
                    ["#before"] = () => time = Game.GameData.Round.TotalTime,
                    ["#gift"] = () => Assert.Equal(5, favorability().Exp),
                    ["#travel"] = () => Assert.Equal((time + 1, "InNurturance"), (Game.GameData.Round.TotalTime, Game.FSM.enabledState.stateName)),
                    // Level 2, the exp past 15 carried over.
                    ["#rankup"] = () => Assert.Equal((2, 5, time + 2), (favorability().Level, favorability().Exp, Game.GameData.Round.TotalTime)),
                    ["#level2"] = () => Assert.Equal((2, 5, time + 3, "InNurturance"),
                        (favorability().Level, favorability().Exp, Game.GameData.Round.TotalTime, Game.FSM.enabledState.stateName)),
                }).Replace("\r", "");

            Assert.Contains("community_name: \"林若雪\"", screen);
            Assert.Contains("Level1\n          title: \"相識\"\n          content: \"初入書院時照顧過你的師姐。\"", screen);
            Assert.Contains("Message: \"要讓林若雪使用胭脂嗎？\"", screen);
            // Her reaction to a gift of its value.
            Assert.Contains("message\n          text: \"真是好東西，謝謝你！\"", screen);
            // 遊歷 chosen, its tip tells what travel does.
            Assert.Contains("travel_tip\n        V0\n          Title: \"同遊\"\n        V1\n          Title: \"一同出遊，消磨半天。\"", screen);
            Assert.Contains("Level2\n          title: \"朋友\"\n          content: \"願意與你談心的師姐。\"", screen);
            Assert.Contains("Level3\n          title: \"好友\"\n          content: \"常與你結伴同行的師姐。\"", screen);
            Assert.Equal((3, 0), (favorability().Level, favorability().Exp));
            Assert.Equal(0, Game.GameData.Inventory.PropsCount("pp0101"));
            Assert.Equal(time + 5, Game.GameData.Round.TotalTime);
        }

        [Fact]
        public void GiftWithNothingToGiveIsRefused()
        {
            // A right click closes the relationship screen; one while 設施's buttons come in is ignored, and the next goes back up.
            string screen = Run("click Btn5\nwait 60\nclick Gift\nwait 30\nscreen\nclick Buttons/submit\nwait 30\nrightclick UIRelationship/TouchArea\nwait 30\nscreen\n" +
                "click Btn4\nrightclick UINurturance/TouchArea\nwait 60\nrightclick UINurturance/TouchArea\nwait 60\nscreen");

            int back = screen.LastIndexOf("\nCanvas\n");
            Assert.Contains("Message: \"沒有可以贈送的禮物。\"", screen);
            Assert.Equal(0, Game.GameData.Community["in0102"].Favorability.Exp);
            Assert.DoesNotContain("UIRelationship", screen.Substring(screen.LastIndexOf("UINurturance", back)));
            Assert.Equal("InNurturance", Game.FSM.enabledState.stateName);
            Assert.Contains("Btn_Name: \"練武\"", screen.Substring(back));
        }

        [Theory]
        [InlineData("click UIAdjustment/community/Content/Item1\nwait 10\nclick UIAdjustment/Confirm")]
        // by keys: down to 林若雪, who joins, then down past the list to 確定
        [InlineData("S\nwait 10\nS\nwait 10\nAlpha1\nwait 10\nS\nwait 10\nAlpha1")]
        public void CommissionIsTakenAdjustedForAndItsEvaluationGivesTheReward(string joinAndConfirm)
        {
            int medicine = 0;
            string screen = Run("click Btn4\nwait 60\nclick Btn3\nwait 60\nclick UICommission/commission/Content/Item0\nwait 30\nscreen\n" +
                "click Buttons/confirm\nwait 120\n#taken\nclick UIAdjustment/Confirm\nwait 10\nscreen\nclick Buttons/submit\nwait 10\n" +
                joinAndConfirm + "\nwait 10\nclick Buttons/confirm\nwait 300\nscreen\nAlpha2\nwait 120\nscreen\n#first\n" +
                // Two rounds on (each new round out of the room and back through the dorm's door), 後山巡守 is on the board.
                string.Concat(Enumerable.Repeat("click Btn1\nwait 400\nclick Btn1\nwait 400\nAlpha1\nwait 300\nAlpha1\nwait 300\n", 2)) +
                "click Btn4\nwait 60\nclick Btn3\nwait 60\nclick UICommission/commission/Content/Item0\nwait 30\nclick Buttons/confirm\nwait 120\n" +
                "click UIAdjustment/Confirm\nwait 10\nclick Buttons/confirm\nwait 300\nscreen\nAlpha2\nwait 120",
                new Dictionary<string, Action>
                {
                    ["#taken"] = () =>
                    {
                        Assert.Equal("q0001", Game.GameData.Quest.InProgress[(int)Manager.QuestManager.QuestKind.Commission]);
                        Assert.DoesNotContain(Game.GameData.Commission.GetCommissionDatas(), x => x.Id == "q0001");
                        medicine = Game.GameData.Inventory.PropsCount("pm0001");
                    },
                    ["#first"] = () => Assert.Equal(new[] { GameConfig.Player, "in0102" }, Game.GameData.Party.ToArray()),
                });

            string board = screen.Replace("\r", "");
            Assert.Contains("CommissionName\n          text: \"護送書信\"", board);
            Assert.Contains("R0\n            text: \"金錢  100\"", board);
            Assert.Contains("R1\n            text: \"金創藥  2個\"", board);
            Assert.Contains("Schedule\n          text: \"半天\"", board);
            Assert.Contains("Message: \"確定要接下此委託嗎？\"", board);
            // The quest's adjustment (two to three members) refuses the player alone.
            Assert.Contains("Message: \"至少還需要 1 人。\"", board);
            // Its cinematic ends with the evaluation: two of three points, Top.
            string evaluation = board.Substring(board.IndexOf("UIEvaluation"));
            Assert.Contains("text: \"書信完好\"", evaluation);
            Assert.Contains("text: \"金創藥  2個\"", evaluation);
            Assert.Equal(medicine + 2, Game.GameData.Inventory.PropsCount("pm0001"));
            Assert.True(Game.GameData.Quest.IsPassed("q0001"));
            Assert.Null(Game.GameData.Quest.InProgress[(int)Manager.QuestManager.QuestKind.Commission]);
            Assert.Equal(EvaluationLevel.Top, Game.GameData.Evaluation.Results["q0001"]);
            Assert.Contains(Game.GameData.Commission.GetPassedCommission(), x => x.Id == "q0001");
            // Closing the evaluation goes back to the nurturance menu; the quest panel tracks the running main quest.
            Assert.Contains("QuestName: \"入學報到\"", evaluation.Substring(evaluation.IndexOf("UINurturance")));
            // 後山巡守 (one member or more) ends with its evaluation too: one point, Medium.
            Assert.Contains("text: \"巡守整夜\"", board.Substring(board.LastIndexOf("UIEvaluation")));
            Assert.Equal(EvaluationLevel.Medium, Game.GameData.Evaluation.Results["q0002"]);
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

        [Theory]
        [InlineData("click UIElective/course/Content/Item0", "click UIElective/Submit", "click Buttons/confirm", "rightclick UIElective/TouchArea")]
        [InlineData("Alpha1", "Alpha1", "Alpha1", "Alpha2")]
        public void ElectiveCourseIsChosenForThePeriod(string course, string submit, string confirm, string close)
        {
            // A few steps left of the start, the notice of the round's opening stage opens the elective form;
            // once the course is chosen the notice is gone. Round 2 opens in its room, and the notice is back;
            // chosen after its cinematics, nothing of the notice's cinematic is left on screen.
            string left = string.Concat(Enumerable.Repeat("A\n", 9)), back = string.Concat(Enumerable.Repeat("D\n", 9)) + "Alpha1\nwait 300\n", choose = $"Alpha1\nwait 120\n{course}\nwait 10\n" +
                $"{submit}\nwait 10\nscreen\n{confirm}\nwait 200\n";
            string screen = Run(left + choose + "screen\n" + left + "wait 60\nscreen\n" + back +
                "click Btn1\nwait 400\nclick Btn1\nwait 400\n#round2\nAlpha1\nwait 300\n" + left + choose + "screen\n#chosen\n" +
                // with no course left, the dorm's 選修 (設施, then 選修) opens empty and closes; the menu's Up and Alpha1 open 藏書閣
                back + string.Concat(Enumerable.Repeat("DownArrow\nwait 2\n", 4)) +
                $"Alpha1\nwait 60\nDownArrow\nwait 2\nAlpha1\nwait 60\nscreen\n{close}\nwait 60\nUpArrow\nwait 2\nAlpha1\nwait 60\nscreen", new Dictionary<string, Action>
                {
                    ["#round2"] = () => Assert.Equal((2, TimeStage.Begin, "S0202"), (Game.GameData.Round.CurrentRound, Game.GameData.Round.CurrentStage, Game.GameData.MapId)),
                    ["#chosen"] = () => Assert.Equal("InGame", Game.FSM.enabledState.stateName),
                }, toDorm: false).Replace("\r", "");

            Assert.Contains("Message: \"確定要選修《拳法基礎》嗎？\"", screen);
            int first = screen.IndexOf("《拳法基礎》");
            string afterChoice = screen.Substring(first, screen.IndexOf("《吐納入門》") - first);
            Assert.DoesNotContain("本期選修課", afterChoice);
            Assert.Contains("remark\n        text: \"往後山\"", afterChoice);
            Assert.Contains("Message: \"確定要選修《吐納入門》嗎？\"", screen);
            Assert.DoesNotContain("UIFastMovie", screen.Substring(screen.IndexOf("《吐納入門》")));
            Assert.Equal(new[] { "el0001", "el0002" }, Game.GameData.Elective.Triggered);
            string[] dorm = Regex.Split(screen.Substring(screen.LastIndexOf("《吐納入門》")), "^Canvas$", RegexOptions.Multiline);
            Assert.Contains("UIElective", dorm[2]);
            Assert.DoesNotContain("courseIntroduction", dorm[2]);
            Assert.Contains("UIReading", dorm[3]);
        }

        [Fact]
        public void ElectiveOfTheDormKeepsItsCoursesOnThePageKeys()
        {
            // 設施, then 選修: only the first grade has courses, so RT and LT find no other tab to show.
            string screen = Run(string.Concat(Enumerable.Repeat("DownArrow\nwait 2\n", 4)) + "Alpha1\nwait 60\nDownArrow\nwait 2\nAlpha1\nwait 60\n" +
                "Home\nwait 10\nscreen\nEnd\nwait 10\nscreen");

            Assert.Equal(2, Regex.Matches(screen, "text: \"吐納入門\"").Count);
        }

        [Fact]
        public void TeamStatusAndAttributeWindowsShowTheMembersValues()
        {
            bool explore = GameConfig.IsShowExploreInfo;
            GameConfig.IsShowExploreInfo = true;
            string screen;
            (CharacterUpgradableProperty, bool) pressed = default;
            try
            {
                // On the map: the home's status page, whose edit button opens the member's four-attribute window,
                // its first button highlighted; the arrow key highlights another, a click right after it a third, whose button is pressed;
                // once confirmed, back to the map with the team panel.
                screen = Run("C\nwait 60\nclick community/Content/Item0\nwait 10\nclick fourAttributes/editBtn\nwait 30\nscreen\n" +
                    "DownArrow\nwait 5\nscreen\nclick DexLess\nwait 5\n#pressed\nscreen\n" +
                    "click UIFourAttributesWindow/Buttons/confirm\nwait 30\nscreen\nAlpha2\nwait 60\nscreen", new Dictionary<string, Action>
                    {
                        // the press reaches the controller, which keeps the attribute and the way it steps
                        ["#pressed"] = () =>
                        {
                            const BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
                            object controller = typeof(UIFourAttributesWindow).GetField("controller", field).GetValue(UnityEngine.Object.FindObjectOfType<UIFourAttributesWindow>());
                            pressed = ((CharacterUpgradableProperty)typeof(CtrlFourAttributesWindow).GetField("fourAttributes", field).GetValue(controller),
                                (bool)typeof(CtrlFourAttributesWindow).GetField("isAdd", field).GetValue(controller));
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
            int window = screen.IndexOf("UIFourAttributesWindow");
            Assert.Contains($"str\n          text: \"{str}\"", screen.Substring(window));
            Assert.Equal(new[] { "臂力：影響攻擊力", "根骨：影響生命與防禦", "身法：影響命中與閃避" },
                Regex.Matches(screen, "description\n          text\n            text: \"(.*)\"").Select(m => m.Groups[1].Value));
            Assert.Equal((CharacterUpgradableProperty.Dex, false), pressed);
            // Confirmed, the window closes and the home shows the member's four attributes as they now stand.
            window = screen.LastIndexOf("UIFourAttributesWindow");
            string confirmed = screen.Substring(screen.IndexOf("\nCanvas\n", window), screen.IndexOf("UITeamMember") - screen.IndexOf("\nCanvas\n", window));
            Assert.DoesNotContain("UIFourAttributesWindow", confirmed);
            Assert.Contains($"fourAttributes\n        editBtn\n        str\n          text: \"{str}\"", confirmed);
        }
    }
}
