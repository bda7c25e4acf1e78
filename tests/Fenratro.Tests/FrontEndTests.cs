using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Fenratro.Data;
using Xunit;

namespace Fenratro.Tests
{
    /// <summary>
    /// The front end's jobs, each a script run from the program's start in a fresh working folder
    /// (Config.json and the hot-key files are written there, saves under its PersistentData).
    /// </summary>
    public class FrontEndTests : ScriptedGame
    {
        private const string ToMainMenu = "wait 120\nReturn\nwait 120\n";

        /// <summary>A new game: a girl with the fifth portrait, dice spend the attributes, the trait point goes to the fourth trait, a surname is typed.</summary>
        private const string NewGame = ToMainMenu + "click btnNewGame\nwait 30\nclick Gender_Female\nwait 5\nclick Head_5\nwait 5\nclick Dice\nclick StrLess\nclick StrAdd\n" +
            "click U4\nclick UIRegistration/Confirm\nwait 10\ntype InputLastName 林\nclick UIRegistration/Confirm\nwait 300\n";

        [Theory]
        [InlineData("Return")]
        [InlineData("click UITitle/Tip")]
        public void StartShowsTitleThenMainMenu(string anyKey)
        {
            string screen = Run("wait 10\nscreen\n" + ToMainMenu.Replace("Return", anyKey) + "screen");
            int menu = screen.IndexOf("UIMain");
            Assert.True(screen.IndexOf("UITitle") is int title && title >= 0 && title < menu);
            Assert.Contains("btnNewGame: \"新遊戲\"", screen.Substring(menu));
            Assert.Contains("btnQuitGame: \"離開遊戲\"", screen.Substring(menu));
            Assert.Contains("Version: \"版本 1.036041042\"", screen);
            Assert.DoesNotContain("btnContinue", screen);
        }

        private static string Keys(string key, int times = 1) => string.Concat(Enumerable.Repeat(key + "\nwait 2\n", times));

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NewGameRefusesUnspentPointsAndEmptyNameThenLoadsFirstMap(bool byKeys)
        {
            // By keys 確定 follows the learned traits on the property page and the first name on the name page.
            string screen = Run(byKeys ? ToMainMenu + "Alpha1\nwait 30\n" + Keys("RightArrow", 5) + "Alpha1\nwait 10\nscreen\nAlpha2\nwait 10\n" +
                Keys("LeftArrow", 3) + Keys("Alpha1") + Keys("RightArrow", 8) + Keys("Alpha1") + Keys("Alpha2") + Keys("RightArrow", 3) + "Alpha1\nwait 10\nscreen\nAlpha2\nwait 10\n" +
                Keys("LeftArrow", 2) + Keys("Alpha1") + Keys("DownArrow", 3) + Keys("Alpha1") + Keys("Alpha2") + Keys("RightArrow", 2) + "Alpha1\nwait 10\n" +
                Keys("RightArrow", 2) + "Alpha1\nwait 10\nscreen\nAlpha1\nwait 10\nAlpha2\nwait 10\n" + Keys("Alpha1", 2) + Keys("Alpha2") +
                Keys("RightArrow") + Keys("Alpha1") + Keys("RightArrow", 2) + Keys("Alpha1") + Keys("Alpha2") + Keys("RightArrow", 4) + "Alpha1\nwait 10\n" +
                "type InputLastName 林\ntype InputFirstName 小雨\n" + Keys("RightArrow", 2) + "Alpha1\nwait 300" :
                ToMainMenu + "click btnNewGame\nwait 30\nclick UIRegistration/Confirm\nwait 10\nscreen\n" +
                "click Buttons/cancel\nwait 10\nclick Dice\nclick UIRegistration/Confirm\nwait 10\nscreen\nclick Buttons/cancel\nwait 10\n" +
                "click U4\nclick UIRegistration/Confirm\nwait 10\nclick UIRegistration/Confirm\nwait 10\nscreen\n" +
                "click Buttons/submit\nwait 10\nclick Gender_Male\nwait 5\nclick Head_3\nwait 5\ntype InputLastName 林\ntype InputFirstName 小雨\nclick UIRegistration/Confirm\nwait 300");

            Assert.Contains("Message: \"還有 50 點屬性點與 1 點特性點未分配，確定嗎？\"", screen);
            // The form opens with the new player's gender marked, and that one only.
            Assert.Single(Regex.Matches(screen.Substring(0, screen.IndexOf("Message:")), "GenderSelect"));
            Assert.Contains("Message: \"還有 1 點特性點未分配，確定嗎？\"", screen);
            Assert.Contains("Message: \"請輸入名字\"", screen);
            Assert.Equal("InGame", Game.FSM.enabledState.stateName);
            Assert.Equal(GameConfig.DefaultMapId, Game.GameData.MapId);
            var player = Game.GameData.Character[GameConfig.Player];
            Assert.Equal(90, new[] { CharacterUpgradableProperty.Str, CharacterUpgradableProperty.Vit, CharacterUpgradableProperty.Dex,
                CharacterUpgradableProperty.Spi }.Sum(p => player.GetUpgradeablePropertyLevel(p)));
            Assert.Contains("begin_trait04_shangcai", player.Trait.Values.Select(t => t.Id));
            var exterior = Game.GameData.Exterior[GameConfig.Player];
            Assert.Equal("林小雨", exterior.SurName + exterior.Name);
            Assert.Equal(Gender.Male, exterior.Gender);
            Assert.EndsWith("_3", exterior.Protrait);
        }

        [Fact]
        public void SaveInGameThenContinueAndLoadBringBackTheGame()
        {
            var saved = new List<(int, int, string, Gender, string)>();
            var loaded = new List<(int, int, string, Gender, string)>();
            (int, int, string, Gender, string) State() => (Game.GameData.Money, Game.GameData.Round.CurrentRound, Game.GameData.MapId,
                Game.GameData.Exterior[GameConfig.Player].Gender, Game.GameData.Exterior[GameConfig.Player].Protrait);
            // In game: the settings menu's save into a slot (a used slot asks first), then back to the title.
            string Save(string slot) => "Alpha2\nwait 60\nclick Buttons/Save\nwait 60\n" + slot +
                "wait 60\n#saved\nAlpha2\nwait 60\nAlpha2\nwait 60\nclick Buttons/Title\nwait 30\nclick Buttons/confirm\nwait 200\n#title\n";
            var hooks = new Dictionary<string, Action>
            {
                ["#change"] = () => { Game.GameData.AddMoney(500); Game.GameData.Round.NextRound(); },
                ["#saved"] = () => saved.Add(State()),
                ["#title"] = () => Assert.Equal("MainMenu", Game.FSM.enabledState.stateName),
                ["#loaded"] = () => loaded.Add(State()),
            };

            Run(NewGame + "#change\n" + Save("click Slot2\nwait 10\n") + "click btnContinue\nwait 300\n#loaded\n" +
                "#change\n" + Save("click Slot2\nwait 10\nclick Buttons/confirm\n") + "click btnLoadGame\nwait 30\nclick Slot2\nwait 10\nclick Buttons/confirm\nwait 300\n#loaded\n" +
                // the wheel brings slot 10 into the first row, which is the one selected
                "#change\n" + Save("scroll Slots 10\nwait 2\nclick Slot0\nwait 10\n"), hooks);
            RestoreConfig();
            UnityEngine.Host.Reset();
            Run(ToMainMenu + "click btnLoadGame\nwait 30\nscroll Slot0 9\nwait 2\nclick Slot1\nwait 10\nclick Buttons/confirm\nwait 300\n#loaded", hooks);

            Assert.Equal(3, loaded.Count);
            Assert.Equal(saved, loaded);
            Assert.NotEqual(saved[0], saved[1]);
            Assert.Single(Directory.GetFiles(Path.Combine(Folder, "PersistentData", "SaveData"), "*_10.save"));
            Assert.Equal(GameConfig.DefaultMapId, loaded[1].Item3);
            Assert.Equal((Gender.Female, "in0115_5"), (loaded[1].Item4, loaded[1].Item5));
            Assert.Single(Directory.GetFiles(Path.Combine(Folder, "PersistentData", "SaveData"), "*_02.save"));
        }

        [Fact]
        public void OptionsHoldAfterRestart()
        {
            // Up's main key rebound to I and, scrolled to the fifteenth row, X's to Q, which the
            // camera's left turn gives up; then on the game tab music volume two steps down by keys
            // and the battle grid on; then, after a key capture left by Escape, sound three steps down.
            string rebound = Run(ToMainMenu + "click btnSystem\nwait 30\nclick TabHotKey\nwait 10\nclick Row1/Controls/HotKey/MainBtn\nwait 5\nI\nwait 10\n" +
                "scroll HotKeySetting 12\nwait 2\nclick Row2/Controls/HotKey/MainBtn\nwait 5\nQ\nwait 10\nclick Buttons/confirm\nwait 10\nscreen\n" +
                "click UIOption/Store\nwait 10\nclick Buttons/confirm\nwait 30\n" +
                "click TabGame\nwait 10\nAlpha1\nwait 2\nLeftArrow\nwait 2\nLeftArrow\nwait 2\nAlpha2\nwait 2\n" +
                "click Row3/Controls/Selections/Two/B1\nclick UIOption/Store\nwait 10\nclick Buttons/confirm\nwait 30\n" +
                "click TabHotKey\nwait 10\nclick Row1/Controls/HotKey/MainBtn\nwait 5\nEscape\nwait 10\nclick TabGame\nwait 10\nclick Buttons/confirm\nwait 10\n" +
                "DownArrow\nwait 2\nAlpha1\nwait 2\nLeftArrow\nwait 2\nLeftArrow\nwait 2\nLeftArrow\nwait 2\nclick UIOption/Store\nwait 10\nclick Buttons/confirm\nwait 30");
            Assert.True(File.Exists("Config.json") && File.Exists("Hotkey_Keyboard.json"));
            // the list stays where it was, and the rebound row shows its new key
            Assert.Matches("Row2\\s+HotKeyTitle: \"任務\"\\s+Controls\\s+HotKey\\s+MainBtn\\s+Text: \"Q\"", rebound);

            RestoreConfig();
            UnityEngine.Host.Reset();
            // the whole list, a screen at a time
            string screen = Run(ToMainMenu + "click btnSystem\nwait 30\nclick TabHotKey\nwait 10\nscreen\n" +
                string.Concat(Enumerable.Repeat("scroll HotKeySetting 6\nwait 2\nscreen\n", 4)));

            Assert.Equal(0.8f, GameConfig.MusicVolume, 3);
            Assert.Equal(0.7f, GameConfig.SoundVolume, 3);
            Assert.True(GameConfig.IsShowNormalGrid);
            Assert.Equal(UnityEngine.KeyCode.I, Game.Input.GetKeyCode(Controller.InputType.Keyboard, Controller.Key.Up));
            Assert.Equal(UnityEngine.KeyCode.Q, Game.Input.GetKeyCode(Controller.InputType.Keyboard, Controller.Key.X));
            Assert.Equal(UnityEngine.KeyCode.None, Game.Input.GetKeyCode(Controller.InputType.Keyboard, Controller.Key.Right2));
            // no key slot is blank: a locked one shows its label over its cover, or the controller's icon
            Assert.DoesNotMatch("(?m)^( *)\\w+Btn\\n +Cover\\n(?!\\1ControllerIcon)", screen);
            // Each key once, with its title (Up shares its value with the left stick's up).
            Assert.Single(Regex.Matches(screen, "Text: \"I\""));
            // a key that the table names, as Up's second key, shows that name
            Assert.Contains("Text: \"↑\"", screen);
            Assert.Equal(new[] { "選單", "上移", "下移", "左移", "右移" },
                Regex.Matches(screen, "HotKeyTitle: \"(.*)\"").Select(m => m.Groups[1].Value).Take(5));
        }

        [Fact]
        public void EndingPlaysEachVideoThenReturnsToTheTitle()
        {
            var played = new List<string>();
            Run(ToMainMenu + "#end\n" + string.Concat(Enumerable.Repeat("#frame\n", 5)) + "wait 60", new Dictionary<string, Action>
            {
                ["#end"] = () => new Flow.ProcessAction { endgameid = "E1.mp4,E2.mp4,E3.mp4" }.GetValue(),
                ["#frame"] = () => { if (Game.FSM.enabledState.stateName == "InEndGame") played.Add(Game.UI.Get<UI.UITheater>().VideoPlayer.url); },
            });
            // Each video runs to its own end: the last is not cut short by the earlier ones' end handlers.
            Assert.EndsWith("/E3.mp4", played.Last());
            Assert.Equal("MainMenu", Game.FSM.enabledState.stateName);
        }

        [Fact]
        public void QuitFromMainMenuThroughConfirmWindow()
        {
            string screen = Run(ToMainMenu + "click btnQuitGame\nwait 30\nscreen\nclick Buttons/cancel\nwait 30\n" +
                "click btnQuitGame\nwait 30\nclick Buttons/confirm\nwait 30");
            Assert.Contains("Message: \"確定要離開遊戲嗎？\"", screen);
            Assert.True(UnityEngine.Host.QuitRequested);
        }
    }
}
