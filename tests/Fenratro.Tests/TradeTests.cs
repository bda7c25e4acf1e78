using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Fenratro.Data;
using Fenratro.Start;
using Xunit;

namespace Fenratro.Tests
{
    /// <summary>
    /// Issue 9's jobs, each a script of Scripts/Trade run from the program's start: a new game,
    /// the walk to the dorm (whose enrolment gives money, the facilities, a forge drawing and an
    /// alchemy recipe), then the job. A line of the script named in the hooks runs code in the
    /// test at that point. Returns what each `screen` showed.
    /// </summary>
    [Collection("Engine")]
    public class TradeTests : IDisposable
    {
        private readonly string oldDirectory = Directory.GetCurrentDirectory();
        private readonly string directory = Path.Combine(Path.GetTempPath(), "fenratro-trade-" + Guid.NewGuid().ToString("N"));
        private readonly string root;

        public TradeTests()
        {
            Directory.CreateDirectory(directory);
            Directory.SetCurrentDirectory(directory);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(directory, "PersistentData"));
            root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "Assets", "Resources"))) root = Path.GetDirectoryName(root);
            Environment.SetEnvironmentVariable("RESOURCES_ROOT", Path.Combine(root, "Assets", "Resources"));
            UnityEngine.Host.Reset();
        }

        public void Dispose()
        {
            UnityEngine.Host.Reset();
            Directory.SetCurrentDirectory(oldDirectory);
            Directory.Delete(directory, true);
        }

        private sealed class Script : StringReader
        {
            private readonly Dictionary<string, Action> hooks;

            public Script(string text, Dictionary<string, Action> hooks) : base(text) => this.hooks = hooks;

            public override string ReadLine()
            {
                string line = base.ReadLine();
                if (line != null && hooks.TryGetValue(line.Trim(), out Action hook)) hook();
                return line;
            }
        }

        private string[] Run(string name, Dictionary<string, Action> hooks = null)
        {
            var output = new StringWriter();
            string text = File.ReadAllText(Path.Combine(root, "tests", "Fenratro.Tests", "Scripts", "Trade", name + ".txt"));
            ScriptRunner.Run(new Script(text, hooks ?? new Dictionary<string, Action>()), output);
            return Regex.Split(output.ToString(), "^Canvas\r?$", RegexOptions.Multiline).Skip(1).ToArray();
        }

        private static GameData Data => Game.GameData;

        private static int Count(string id) => Data.Inventory.PropsCount(id);

        private static PropertyValue Hp(string id) => Data.Character[id].Property[CharacterProperty.HP];

        private static Action Hurt(string id) => () => Hp(id).Base -= 150;

        [Fact]
        public void InventoryListsByCategoryAndAMedicineHealsThePlayer()
        {
            string[] screens = Run("inventory", new Dictionary<string, Action> { ["#hurt"] = Hurt(GameConfig.Player) });

            Assert.Contains("\"胭脂\"", screens[0]);
            Assert.DoesNotContain("\"當歸\"", screens[0]);
            Assert.Contains("\"當歸\"", screens[1]);
            Assert.DoesNotContain("\"胭脂\"", screens[1]);
            Assert.Equal(Data.Character[GameConfig.Player].Property[CharacterProperty.Max_HP].Value - 50, Hp(GameConfig.Player).Value);
            Assert.Equal(0, Count("pm0101"));
        }

        [Fact]
        public void EquipASwordThenTheOldOneAgain()
        {
            PropertyValue attack = null;
            int before = 0;
            Run("equip", new Dictionary<string, Action>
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
            Run("shop", new Dictionary<string, Action>
            {
                ["#bought"] = () => { Assert.Equal(440, Data.Money); Assert.Equal(1, Count("pm0101")); },
            });

            Assert.Equal(470, Data.Money);
            Assert.Equal(0, Count("pm0101"));
        }

        [Fact]
        public void PawnshopPaysHalfThePriceForEach()
        {
            string[] screens = Run("pawnshop");

            Assert.Contains("Message: \"確定要典當當歸×2嗎？\"", screens[0]);
            Assert.Equal(480, Data.Money);
            Assert.Equal(1, Count("ph0001"));
        }

        [Fact]
        public void ForgeSpendsMoneyAndMaterials()
        {
            string[] screens = Run("forge");

            Assert.Contains("Message: \"確定要鍛造鐵劍嗎？\"", screens[0]);
            Assert.Equal(190, Data.Money);
            Assert.Equal(0, Count("ph0001"));
            Assert.Equal(1, Count("pw0003"));
        }

        [Fact]
        public void AlchemyRefinesAnElixir()
        {
            string[] screens = Run("alchemy");

            Assert.Contains("Message: \"確定要煉製金創藥×1嗎？\"", screens[0]);
            Assert.Equal(450, Data.Money);
            Assert.Equal(0, Count("ph0001"));
            Assert.Equal(1, Count("pm0001"));
        }

        [Fact]
        public void MedicineTreatsTheChosenMember()
        {
            string[] screens = Run("medicine", new Dictionary<string, Action> { ["#hurt"] = Hurt("in0102") });

            Assert.Contains("Message: \"要讓林若雪使用回春丹嗎？\"", screens[0]);
            Assert.Equal(Data.Character["in0102"].Property[CharacterProperty.Max_HP].Value - 50, Hp("in0102").Value);
            Assert.Equal(0, Count("pm0101"));
        }

        [Fact]
        public void MartialArtsShowSkillsAndSwitchTheWorkingMantra()
        {
            string[] screens = Run("martialarts");

            Assert.Contains("\"連環踢擊。\"", screens[0]);
            Assert.Contains("\"鐵布衫\"", screens[1]);
            var mantras = Data.Character["in0102"].Mantra;
            Assert.True(mantras["mt0102"].IsWork);
            Assert.False(mantras["mt0101"].IsWork);
            Assert.Matches("MartialArts4\\s+name\\s+text: \"鐵布衫\"", screens[2]);
        }

        [Fact]
        public void ShortMoneyIsRefusedWithItsMessage()
        {
            string[] screens = Run("refused");

            Assert.Contains("Message: \"金錢不足。\"", screens[0]);
            Assert.Equal(490, Data.Money);
            Assert.Equal(0, Count("pw0101"));
        }
    }
}
