using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Fenratro.Battle;
using Fenratro.Data;
using Fenratro.Hexagon;
using Fenratro.UI;
using Xunit;

namespace Fenratro.Tests
{
    /// <summary>
    /// A battle from the program's start (Scripts/battle.txt): the bandits' event cube starts it,
    /// the companion changes her element from her menu by keys, then the hero moves by keys, a target out of reach is refused,
    /// the skill chosen with the cursor on the chief hits him (its preview shown),
    /// the turn ends, the bandits act, the hero's status shows, then the companion's,
    /// she changes back to her first element by keys, and the win's result screen leads back to the map. The rolls are seeded.
    /// By mouse the cells are clicked: the move (undone by a right click and made again), the aim out of reach cancelled by a
    /// right click, the strike on the chief, and a click closes the result.
    /// </summary>
    public class BattleScriptTests : ScriptedGame
    {
        private static FSM.Battle.BattleStateMachine Fsm => Game.BattleStateMachine;

        private static WuxiaUnit Unit(string id) => Fsm.UnitGenerator[id];

        private static int Hp(Faction faction) => Fsm.WuxiaUnits.Where(u => u.faction == faction).Sum(u => u.HP);

        /// <summary>The script's keys and the clicks that do the same by mouse.</summary>
        private static readonly (string Keys, string Clicks)[] ByMouse =
        {
            ("UpArrow\nwait 2\nRightArrow\nwait 2\nRightArrow\nwait 2\nAlpha1\nwait 60\n#moved",
                "click 1,0,-1 : Cell014\nwait 60\nrightclick 1,0,-1 : Cell014\nwait 10\n#undone\nclick 1,0,-1 : Cell014\nwait 60\n#moved"),
            ("#refused\nAlpha2", "#refused\nrightclick 0,2,-2 : Cell011"),
            ("screen\nAlpha1\nwait 200\n#hit", "screen\nclick 2,-1,-1 : Cell017\nwait 200\n#hit"),
            ("Alpha2\nwait 300\n#map", "click Settlement\nwait 300\n#map"),
        };

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ScriptedBattleMovesHitsRefusesAndEndsInTheResult(bool mouse)
        {
            int enemyHp = 0, allyHp = 0, chiefHp = 0, companionHp = 0;
            string script = ScriptFile("battle.txt").Replace("\r", "");
            if (mouse)
                foreach (var (keys, clicks) in ByMouse) script = script.Replace(keys, clicks);
            string screen = Run(script, new Dictionary<string, Action>
            {
                ["#seed"] = () => UnityEngine.Random.InitState(1),
                ["#battle"] = () =>
                {
                    Assert.Equal("InBattle", Game.FSM.enabledState.stateName);
                    Assert.Equal("BeginUnit", Fsm.CurrentState.stateName);
                    Assert.Equal(1, Unit(GameConfig.Player).Cell.CellNumber);
                    enemyHp = Hp(Faction.Enemy);
                    // The battle camera shows the grid.
                    Assert.All(Fsm.WuxiaCells.Values, c => Assert.InRange(UnityEngine.Camera.main.WorldToViewportPoint(c.transform.position).y, 0f, 1f));
                },
                ["#undone"] = () => Assert.Equal((1, false), (Unit(GameConfig.Player).Cell.CellNumber, Unit(GameConfig.Player).IsMoved)),
                ["#moved"] = () => Assert.Equal(14, Unit(GameConfig.Player).Cell.CellNumber),
                ["#refused"] = () =>
                {
                    // The fist reaches one cell; the cursor stands two away, so nothing happens.
                    Assert.Equal("AbilityRange", Fsm.CurrentState.stateName);
                    Assert.Equal(2, HexCoord.Distance(Unit(GameConfig.Player).Coord, Fsm.SelectedCell.Coord));
                    Assert.Equal(enemyHp, Hp(Faction.Enemy));
                },
                ["#hit"] = () =>
                {
                    chiefHp = Unit("in0903").HP;
                    Assert.InRange(chiefHp, 1, 119);
                    Assert.Equal(Unit("in0902").MaxHP, Unit("in0902").HP);
                },
                ["#endturn"] = () =>
                {
                    Assert.Equal((int)Element.Fire, Unit("in0102").Element);
                    allyHp = Hp(Faction.Player);
                },
                ["#turn2"] = () =>
                {
                    Assert.Equal((2, Faction.Player), (Fsm.Turn, Fsm.CurrentFaction));
                    Assert.True(Hp(Faction.Player) < allyHp);
                },
                ["#menu"] = () =>
                {
                    Assert.Equal("BeginUnit", Fsm.CurrentState.stateName);
                    Assert.False(Game.UI.Get<UIBattle>().GetComponentInChildren<UIAttributeList>());
                    Assert.Equal((int)Element.Fire, Unit("in0102").Element);
                },
                ["#result"] = () =>
                {
                    Assert.Equal(WinLoseType.Win, Fsm.WinLose.Type);
                    Assert.Equal((int)Element.Wood, Unit("in0102").Element);
                    companionHp = Unit("in0102").HP;
                    Assert.True(companionHp < Unit("in0102").MaxHP);
                    Assert.True(Game.UI.Get<UIBattle>().battle_settlement.gameObject.activeInHierarchy);
                },
                ["#map"] = () =>
                {
                    Assert.Equal("InGame", Game.FSM.enabledState.stateName);
                    Assert.Equal("S0605", Game.GameData.MapId);
                    // The companion leaves the fight as hurt as she ended it.
                    Assert.Equal(companionHp, Game.GameData.Character["in0102"].Property[CharacterProperty.HP].Value);
                },
            }).Replace("\r", "");

            // The hit's damage and the chief's HP left, as the screen shows them; the preview is the
            // battle computer's (the hit rolls its damage within 5 % of it).
            Assert.Contains($"message: \"-{120 - chiefHp}\"", screen);
            Assert.Contains("hit_rate: \"100%\"", screen);
            int preview = int.Parse(Regex.Match(screen, "damage: \"(\\d+)\"").Groups[1].Value);
            Assert.InRange(120 - chiefHp, (int)(preview * 0.95f), (int)(preview * 1.05f) + 1);
            Assert.Contains($"uint_info_enemy\n        HP\n          bar\n          display\n            text: \"{chiefHp} /  120\"", screen);
            // 林若雪 took fire by keys from the element list; her fist's preview marks the metal bandit weak to it.
            Assert.Contains("image_weak", screen);
            // The hero's status: his working mantra, his weapon and the chief's 破綻 on him, each with its tip.
            string tip = "Battle_Status_Tip\n          ability_info\n            ability_tip\n              V0\n                Title: ";
            Assert.Contains(tip + "\"吐納功\"", screen);
            Assert.Contains(tip + "\"木劍\"", screen);
            Assert.Contains(tip + "\"破綻\"", screen);
            Assert.Contains("Title: \"防禦\"\n                Value: \"-3\"", screen);
            // 林若雪's status, opened after his was left on his buffs, starts on her working mantra's tip.
            Assert.Contains(tip + "\"吐納功\"", screen.Substring(screen.LastIndexOf("battleStatus")));
            Assert.Contains("Settlement\n        Success\n          Label: \"勝利\"", screen);
            // The area's drops are listed on the result and given.
            Assert.Contains("Amount: \"x100\"\n            Name: \"金錢\"", screen);
            Assert.Contains("Amount: \"x2\"\n            Name: \"金創藥\"", screen);
        }

        /// <summary>
        /// A lost fight (Scripts/defeat.txt): the hero, his points unspent, falls right after his 療傷.
        /// The end of the fight reaches him all the same, so he is home with the HP he ended with, and
        /// the next fight opens with his 療傷 ready and is fought to its end.
        /// </summary>
        [Fact]
        public void FallenHeroEndsTheLostFightAndTheNextOneIsFoughtOut()
        {
            SkillData Heal() => Game.GameData.Character[GameConfig.Player].Skill["sk0103"];
            int HomeHp() => Game.GameData.Character[GameConfig.Player].Property[CharacterProperty.HP].Value;
            Run(ScriptFile("defeat.txt"), new Dictionary<string, Action>
            {
                ["#seed"] = () => UnityEngine.Random.InitState(1),
                ["#lost"] = () =>
                {
                    Assert.Equal(WinLoseType.Lose, Fsm.WinLose.Type);
                    Assert.Null(Unit(GameConfig.Player));
                    Assert.True(Heal().CurrentCD > 0);
                },
                ["#again"] = () =>
                {
                    Assert.Equal(0, HomeHp());
                    Assert.Equal(0, Heal().CurrentCD);
                    Assert.Equal(Unit(GameConfig.Player).MaxHP, Unit(GameConfig.Player).HP);
                },
                ["#end"] = () =>
                {
                    Assert.Equal("InGame", Game.FSM.enabledState.stateName);
                    Assert.Equal(0, HomeHp());
                },
            });
        }

        /// <summary>
        /// The hero of defeat.txt rests beside the bandits turn after turn: their strikes leave him less
        /// than the 5 HP that the chief's 破綻 takes when his turn begins, so he falls then, and the fight is lost.
        /// </summary>
        [Fact]
        public void HeroBroughtToZeroByABufferFallsAndTheFightIsLost()
        {
            string defeat = ScriptFile("defeat.txt"), rest = "click UnitMenu/Rest\nwait 120\nclick UnitMenu/Rest\nwait 1500\n";
            Run(defeat.Substring(0, defeat.IndexOf("# turn 1")) + "UpArrow\nwait 2\nRightArrow\nwait 2\nRightArrow\nwait 2\nAlpha1\nwait 60\n" +
                string.Concat(Enumerable.Repeat(rest, 5)) + "#fallen", new Dictionary<string, Action>
            {
                ["#seed"] = () => UnityEngine.Random.InitState(45),
                ["#fallen"] = () =>
                {
                    Assert.Equal(WinLoseType.Lose, Fsm.WinLose.Type);
                    Assert.Null(Unit(GameConfig.Player));
                },
            });
        }
    }
}
