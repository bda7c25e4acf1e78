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
    /// The trade jobs, each a script of Scripts/Trade run from the program's start: a new game
    /// (for the medicine, with the fight of battle.txt), the walk to the dorm (whose enrolment
    /// gives money, the facilities, a forge drawing and an alchemy recipe), then the job. A line
    /// of the script named in the hooks runs code in the test at that point. Returns what each
    /// `screen` showed.
    /// </summary>
    public class TradeTests : ScriptedGame
    {
        private static string[] RunTrade(string name, Dictionary<string, Action> hooks = null) =>
            Screens(Run(ScriptFile(Path.Combine("Trade", name + ".txt")), hooks));

        /// <summary>The script with each click of the pairs (a click, then its keys) given by its keys.</summary>
        private static string[] RunTradeByKeys(string name, params string[] clickThenKeys)
        {
            string script = ScriptFile(Path.Combine("Trade", name + ".txt"));
            for (int i = 0; i < clickThenKeys.Length; i += 2)
                script = script.Replace(clickThenKeys[i], clickThenKeys[i + 1]);
            return Screens(Run(script));
        }

        private static string[] Screens(string output) =>
            Regex.Split(output, "^Canvas\r?$", RegexOptions.Multiline).Skip(1).ToArray();

        private static GameData Data => Game.GameData;

        private static int Count(string id) => Data.Inventory.PropsCount(id);

        private static PropertyValue Hp(string id) => Data.Character[id].Property[CharacterProperty.HP];

        private static Action Hurt(string id) => () => Hp(id).Base -= 150;

        [Fact]
        public void InventoryListsByCategoryAndAMedicineHealsThePlayer()
        {
            string[] screens = RunTrade("inventory", new Dictionary<string, Action> { ["#hurt"] = Hurt(GameConfig.Player) });

            Assert.Contains("\"胭脂\"", screens[0]);
            Assert.DoesNotContain("\"當歸\"", screens[0]);
            Assert.Contains("\"當歸\"", screens[1]);
            Assert.DoesNotContain("\"胭脂\"", screens[1]);
            // 金創藥 (Hp, 50, 0, 0) gives back 50 of the 150 lost
            Assert.Equal(Data.Character[GameConfig.Player].Property[CharacterProperty.Max_HP].Value - 100, Hp(GameConfig.Player).Value);
            Assert.Equal(0, Count("pm0001"));
        }

        [Fact]
        public void EquipASwordThenTheOldOneAgain()
        {
            PropertyValue attack = null;
            int before = 0;
            RunTrade("equip", new Dictionary<string, Action>
            {
                ["#before"] = () => { attack = Data.Character[GameConfig.Player].Property[CharacterProperty.Attack]; before = attack.Value; },
                ["#equipped"] = () =>
                {
                    Assert.Equal("pw0101", Data.Character[GameConfig.Player].Equip[EquipType.Weapon]);
                    Assert.Equal(before + 10, attack.Value);
                    Assert.Equal(1, Count("pw0001"));
                },
            });

            Assert.Equal("pw0001", Data.Character[GameConfig.Player].Equip[EquipType.Weapon]);
            Assert.Equal(before, attack.Value);
            Assert.Equal(1, Count("pw0101"));
        }

        [Fact]
        public void ShopSellsAGoodThatThePawnshopBuysBack()
        {
            string[] screens = RunTrade("shop", new Dictionary<string, Action>
            {
                ["#bought"] = () =>
                {
                    Assert.Equal(440, Data.Money);
                    Assert.Equal(1, Count("pm0101"));
                    Assert.False(Data.Shop.HadNewCommodity(Data.Round.CurrentRound));
                },
            });

            // the goods unseen are marked new in the list, and none once all are seen
            Assert.Contains("sign", screens[0]);
            Assert.DoesNotContain("sign", screens[2]);
            Assert.Contains("Message: \"購買了回春丹。\"", screens[2]);
            // the shop's facility button shows its notice while goods are unseen, and not after;
            // the pawnshop's, passed by keys, is gone
            Assert.Matches("\"商店\"[^\"]*NoticeNew", screens[1]);
            Assert.DoesNotMatch("\"當鋪\"[^\"]*NoticeNew", screens[1]);
            Assert.Contains("商店", screens[3]);
            Assert.DoesNotMatch("\"商店\"[^\"]*NoticeNew", screens[3]);
            Assert.Equal(470, Data.Money);
            Assert.Equal(0, Count("pm0101"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PawnshopPaysHalfThePriceForEach(bool keys)
        {
            // the tab, the good, the count (up twice, down once) and the deal by clicks, or the same by keys
            string[] screens = keys ? RunTradeByKeys("pawnshop", "click tab/Medicine", "Home\nwait 5\nHome\nwait 5\nHome",
                "click props/Content/Item0", "Alpha1", "click itemdeal/Add", "RightArrow",
                "click itemdeal/Sub", "LeftArrow", "click itemdeal/Deal", "Alpha1") : RunTrade("pawnshop");

            // with its first tab empty the pawnshop opens over the facilities, which are hidden
            Assert.Contains("UIPawnshop", screens[0]);
            Assert.DoesNotContain("UINurturance", screens[0]);
            Assert.Contains("Message: \"確定要典當當歸×2嗎？\"", screens[1]);
            // the empty tab's placeholder goes once a good is described
            Assert.DoesNotContain("empty", screens[1]);
            Assert.Equal(480, Data.Money);
            Assert.Equal(1, Count("ph0001"));
        }

        [Fact]
        public void ForgeSpendsMoneyAndMaterials()
        {
            string[] screens = RunTrade("forge");

            Assert.Contains("Message: \"確定要鍛造鐵劍嗎？\"", screens[0]);
            Assert.Equal(190, Data.Money);
            Assert.Equal(0, Count("ph0001"));
            Assert.Equal(1, Count("pw0003"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AlchemyRefinesAnElixir(bool keys)
        {
            string[] screens = keys ? RunTradeByKeys("alchemy", "click elixir/Content/Item0", "Alpha1", "click alchemyDeal/Add", "RightArrow", "click alchemyDeal/Deal", "Alpha1") : RunTrade("alchemy");

            Assert.Contains("Message: \"確定要煉製金創藥×2嗎？\"", screens[0]);
            Assert.Equal(400, Data.Money);
            Assert.Equal(0, Count("ph0001"));
            Assert.Equal(2, Count("pm0001"));
        }

        [Fact]
        public void MedicineTreatsTheChosenMember()
        {
            int hurt = 0;
            string output = Run(ScriptFile("battle.txt") + ScriptFile(Path.Combine("Trade", "medicine.txt")), new Dictionary<string, Action>
            {
                ["#seed"] = () => UnityEngine.Random.InitState(1),
                ["#hurt"] = () => hurt = Hp("in0102").Value,
            });

            // 林若雪 comes home hurt from the fight, and 回春丹 gives her up to 100 HP.
            Assert.Contains("Message: \"要讓林若雪使用回春丹嗎？\"", output);
            int max = Data.Character["in0102"].Property[CharacterProperty.Max_HP].Value;
            Assert.InRange(hurt, 1, max - 1);
            Assert.Equal(Math.Min(max, hurt + 100), Hp("in0102").Value);
            Assert.Equal(0, Count("pm0101"));
        }

        [Fact]
        public void MartialArtsShowSkillsAndSwitchTheWorkingMantra()
        {
            string[] screens = RunTrade("martialarts");

            Assert.Contains("\"連環踢擊。\"", screens[0]);
            Assert.Contains("UIMartialArtsWindow", screens[0]);
            // Her values follow the working mantra: 吐納功 gives Max_MP +20, 鐵布衫 Defense +10.
            Assert.Contains("mp\n          text: \"90/90\"", screens[0]);
            Assert.Contains("defense\n          text: \"18\"", screens[0]);
            Assert.Contains("mp\n          text: \"70/70\"", screens[2]);
            Assert.Contains("defense\n          text: \"28\"", screens[2]);
            Assert.Contains("\"鐵布衫\"", screens[1]);
            var mantras = Data.Character["in0102"].Mantra;
            Assert.True(mantras["mt0102"].IsWork);
            Assert.False(mantras["mt0101"].IsWork);
            Assert.Matches("MartialArts4\\s+name\\s+text: \"鐵布衫\"", screens[2]);
            Assert.Matches("mantraIntroduction\\s+name\\s+text: \"鐵布衫\"", screens[2]);
        }

        [Fact]
        public void ShortMoneyIsRefusedWithItsMessage()
        {
            string[] screens = RunTrade("refused");

            Assert.Contains("Message: \"金錢不足。\"", screens[0]);
            Assert.Equal(490, Data.Money);
            Assert.Equal(0, Count("pw0101"));
        }
    }
}
