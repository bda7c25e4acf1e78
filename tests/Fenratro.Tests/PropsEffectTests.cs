using Fenratro.Data;
using Fenratro.Start;
using UnityEngine;
using Xunit;

namespace Fenratro.Tests
{
    /// <summary>
    /// Props' effects through the program's own wiring: the start program's scene, a new game, and
    /// the inventory's use of a prop on a character.
    /// </summary>
    [Collection("Game")]
    public class PropsEffectTests
    {
        private readonly GameData data;

        public PropsEffectTests()
        {
            Host.Reset();
            ScriptRunner.CreateScene();
            data = GameData.GetDefault(Game.Kernel);
            Game.GameData = data;
        }

        [Fact]
        public void UsingAMedicineAndAGiftChangesTheMembersValues()
        {
            CharacterInfoData player = data.Character[GameConfig.Player];
            PropertyValue hp = player.Property[CharacterProperty.HP];
            int max = player.Property[CharacterProperty.Max_HP].Value;
            hp.Base -= 150;
            data.Inventory.Add("pm0101", 2, false);

            // (Hp, 100, 0, 0): 100 back, then no more than the maximum.
            Assert.True(data.Inventory.UseProps("pm0101", player));
            Assert.Equal(max - 50, hp.Value);
            Assert.Equal(1, data.Inventory.PropsCount("pm0101"));
            Assert.True(data.Inventory.UseProps("pm0101", player));
            Assert.Equal(max, hp.Value);
            Assert.Equal(0, data.Inventory.PropsCount("pm0101"));

            // (Favorable, in0102, 5)(Favorable, in0103, 2) given to in0102 counts for in0102 only.
            data.Inventory.Add("pp0101", 1, false);
            Assert.True(data.Inventory.UseProps("pp0101", data.Character["in0102"]));
            Assert.Equal(5, data.Community["in0102"].Favorability.Exp);
            Assert.Equal(0, data.Community["in0103"].Favorability.Exp);
        }

        [Fact]
        public void EquipmentEffectsFollowTheSlot()
        {
            CharacterInfoData player = data.Character[GameConfig.Player];
            int attack = player.Property[CharacterProperty.Attack].Value;
            int defense = player.Property[CharacterProperty.Defense].Value;
            int maxHp = player.Property[CharacterProperty.Max_HP].Value;
            data.Inventory.Add("pw0101", 1, false);
            data.Inventory.Add("pa0101", 1, false);

            // (BattleProperty, Attack, Add, 10); the sword worn before goes back to the inventory.
            Assert.True(data.Inventory.UseProps("pw0101", player));
            Assert.Equal(attack + 10, player.Property[CharacterProperty.Attack].Value);
            Assert.Equal(1, data.Inventory.PropsCount("pw0001"));
            // (BattleProperty, Defense, Add, 8)(BattleProperty, Max_HP, Multiply, 10).
            Assert.True(data.Inventory.UseProps("pa0101", player));
            Assert.Equal(defense + 8, player.Property[CharacterProperty.Defense].Value);
            Assert.Equal(maxHp + maxHp / 10, player.Property[CharacterProperty.Max_HP].Value);

            Assert.True(data.Inventory.UseProps("pw0001", player));
            player.Equip[EquipType.Cloth] = "";
            Assert.Equal(attack, player.Property[CharacterProperty.Attack].Value);
            Assert.Equal(defense, player.Property[CharacterProperty.Defense].Value);
            Assert.Equal(maxHp, player.Property[CharacterProperty.Max_HP].Value);
        }
    }
}
