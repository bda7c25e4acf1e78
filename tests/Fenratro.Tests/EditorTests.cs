using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenratro.Actor;
using Fenratro.Start;
using Fenratro.UI;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Fenratro.Tests
{
    /// <summary>
    /// The two editors, each opened on its own by the start program and driven by a script in a
    /// fresh working folder (the editors write under its PersistentData).
    /// </summary>
    public class EditorTests : ScriptedGame
    {
        /// <summary>Opens the form alone, runs the script and returns what it printed.</summary>
        private static string Open(string form, string script, Dictionary<string, Action> hooks = null)
        {
            UnityEngine.Host.Reset();
            return Run(script, hooks, form);
        }

        [Fact]
        public void AppearanceEditorSavesAChangedPartThatReopeningShows()
        {
            // Load the second look (主角（女）, hair Hair_02), give it the first hair and a weapon in
            // hand, save; then its id typed lists it alone, saved again the whole list is offered.
            string[] saved = Open("UIAppearanceEditor", "click load/drop\nclick Item 2: ap0002\nclick hair/drop\nclick Item 1: Hair_01\n" +
                "click weapon/drop\nclick Item 1: pw0001\nclick isHandheld\nclick 存檔\n" +
                "type load ap0002\nclick load/drop\nscreen\nclick Item 0: ap0002\nclick 存檔\nclick load/drop\nclick Item 1: ap0001\nscreen\n").Split("Canvas3D");
            Assert.Matches("Content\\s+Item 0: ap0002\\s+Item Label: \"ap0002\"\\s+inputTitle", saved[0]);
            Assert.Contains("input: \"主角（男）\"", saved[1]);

            bool handheld = false;
            // The first look of the list loads too; the hair that no saved look wears any more is
            // still offered, as the Appearance table has it.
            string[] screens = Open("UIAppearanceEditor", "click load/drop\nclick Item 1: ap0001\nscreen\n" +
                "click load/drop\nclick Item 2: ap0002\nhandheld\nclick hair/drop\nscreen\n",
                new Dictionary<string, Action> { ["handheld"] = () => handheld = ScriptRunner.Find("isHandheld").GetComponent<Toggle>().isOn })
                .Split("Canvas3D");
            Assert.Contains("input: \"主角（男）\"", screens[0]);
            Assert.Contains("input: \"主角（女）\"", screens[1]);
            Assert.Matches("hair\\s+drop\\s+Label: \"Hair_01\"", screens[1]);
            Assert.Contains("Item 2: Hair_02", screens[1]);
            Assert.Matches("weapon\\s+drop\\s+Label: \"pw0001\"", screens[1]);
            Assert.True(handheld);
        }

        [Fact]
        public void AppearanceEditorSavesANewLookWithThePartsItShows()
        {
            // After New the look loaded before can be loaded again. A new look shows no parts until one is
            // chosen; the first hair of the list can be.
            string[] screens = Open("UIAppearanceEditor", "click load/drop\nclick Item 2: ap0002\nclick 新建\nclick load/drop\nclick Item 2: ap0002\nscreen\n" +
                "click 新建\ntype id ap0009\nclick hair/drop\nclick Item 1: Hair_01\nscreen\nclick 存檔\n").Split("Canvas3D");
            Assert.Contains("input: \"主角（女）\"", screens[0]);
            string screen = screens[1];
            Assert.Matches("elementModel\\s+drop\\s+Label\\n", screen);
            Assert.Matches("hair\\s+drop\\s+Label: \"Hair_01\"", screen);

            var look = JObject.Parse(File.ReadAllText(Path.Combine(Folder, "PersistentData", "Editor", "Appearance.json")))["ap0009"];
            Assert.Equal("", (string)look["ElementModel"]);
            Assert.Equal("Hair_01", (string)look["Hair"]);
        }

        [Fact]
        public void AppearanceEditorPlaysTheChosenAnimationAndEmotionOnTheModel()
        {
            string clip = null, emotion = null;
            Open("UIAppearanceEditor", "click 新建\nclick browse_animation/drop\nclick Item 1: Fist_Await\n" +
                "click emotion/drop\nclick Item 3: Angry\nmodel\n", new Dictionary<string, Action>
                {
                    ["model"] = () =>
                    {
                        var model = UnityEngine.Object.FindObjectOfType<ActorController>();
                        clip = model["custom"]?.name;
                        emotion = model.ActorEmotion.Emotion.ToString();
                    },
                });
            Assert.Contains("Fist_Await", clip);
            Assert.Equal("Angry", emotion);
        }

        [Fact]
        public void AnimEffectEditorShowsTheEventsInTheListAndOnTheTimeLineAfterATimeEdit()
        {
            // A red camera shake at a quarter of the animation, a sound at half of it moved to 0.1.
            var nodes = new List<string>();
            string[] screens = Open("UIAnimEffectEditor", "click AnimList/drop\nclick Item 1: Fist_Await\n" +
                "click BtnPlay\nwait 14\nclick BtnPause\nclick EventList/drop\nclick Item 6: 攝影機震動\nclick EventList/Use\n" +
                "click colors/drop\nclick Item 2: red\n" +
                "click BtnPause\nwait 14\nclick BtnPause\nclick EventList/drop\nclick Item 0: 播放音效\nclick EventList/Use\n" +
                "type time 0.1\nscreen\nnodes\nclick events/drop\nclick Item 1: 0.25 攝影機震動\nscreen\n",
                new Dictionary<string, Action>
                {
                    ["nodes"] = () =>
                    {
                        foreach (var node in UnityEngine.Object.FindObjectsOfType<WGEventNode>())
                            nodes.Add($"{node.Text.text} {node.transform.localPosition.x:0} {node.Image.color}");
                    },
                }).Split("Canvas3D");
            Assert.Matches("events\\s+drop\\s+Label: \"0.10 播放音效\"", screens[0]);
            Assert.Matches("events\\s+drop\\s+Label: \"0.25 攝影機震動\"", screens[1]);
            Assert.Matches("duration\\s+input: \"1\"", screens[1]);
            // Each event has its node on the time line, at its time, in its colour.
            Assert.Equal(new[] { $"播放音效 100 {Color.white}", $"攝影機震動 250 {Color.red}" }, nodes.OrderBy(node => node.Split(' ')[1]));
        }

        [Fact]
        public void AnimEffectEditorTriesTheEffectsOnTheChosenAttackerAndDefender()
        {
            // The defender chosen twice: the second choice takes the place of the first.
            string screen = Open("UIAnimEffectEditor", "click AttackerList/drop\nclick Item 1: in0101\n" +
                "click DefenderList/drop\nclick Item 3: in0103\nclick DefenderList/drop\nclick Item 2: in0102\nscreen\n");
            Assert.Matches("AttackerList\\s+drop\\s+Label: \"in0101\"", screen);
            Assert.Matches("DefenderList\\s+drop\\s+Label: \"in0102\"", screen);
            Assert.Matches("Attacker\\s+in0101\\s+Defender\\s+in0102\\s+TimeBar", screen);
        }

        [Fact]
        public void AnimEffectEditorSavesAnEventThatReopeningListsAndRefusesANonNumericId()
        {
            // Pick the first animation, pause it half way (the time bar with it), add an effect
            // event there and set its values.
            float timeBar = 0;
            string screen = Open("UIAnimEffectEditor", "click AnimList/drop\nclick Item 1: Fist_Await\n" +
                "click BtnPlay\nwait 29\nclick BtnPause\ntimeBar\nclick EventList/drop\nclick Item 4: 播放特效\nclick EventList/Use\n" +
                "type prefabName fx_hit\ntype timeout 2.5\n" +
                "type EffectID abc\nclick 9000104\nscreen\ntype EffectID 9001\nclick 9000104\n",
                new Dictionary<string, Action> { ["timeBar"] = () => timeBar = UnityEngine.Object.FindObjectOfType<UIAnimEffectEditor>().TimeBar.value });
            Assert.Equal(0.5f, timeBar, 0.01f);
            // The id that is not a number is refused with a warning and nothing is written.
            Assert.Contains("warringText: \"EffectID: abc ?\"", screen);
            Assert.DoesNotContain("abc", File.ReadAllText(Path.Combine(Folder, "PersistentData", "Editor", "AnimEffect.json")));

            // After New the animation list is empty, and the effect's animation chosen again is the new one's.
            screen = Open("UIAnimEffectEditor", "click EffectDesList/Use\nscreen\n" +
                "click 9000101\nclick AnimList/drop\nclick Item 1: Fist_Await\ntype EffectID 9002\nclick 9000104\n");
            Assert.Matches("EffectDesList\\s+drop\\s+Label: \"9001\"", screen);
            Assert.Matches("AnimList\\s+drop\\s+Label: \"Fist_Await\"", screen);
            Assert.Matches("events\\s+drop\\s+Label: \"0.50 播放特效\"", screen);
            Assert.Matches("prefabName\\s+input: \"fx_hit\"", screen);
            Assert.Matches("timeout\\s+input: \"2.5\"", screen);
            Assert.Equal("Fist_Await", (string)JObject.Parse(File.ReadAllText(Path.Combine(Folder, "PersistentData", "Editor", "AnimEffect.json")))["9002"]["Animation"]);
        }
    }
}
