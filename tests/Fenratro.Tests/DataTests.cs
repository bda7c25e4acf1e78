/*
 * Checks that the shipped tables load through the start scene and that a new game built from them
 * survives a save and load unchanged. Before every test the constructor resets the host and builds
 * the scene, so Game.Data and Game.Kernel are fresh each time. Tests that assign Game.GameData
 * share the "Game" collection, so xUnit does not run them in parallel with each other.
 */
using System.Linq;
using Fenratro.Data;
using Fenratro.Manager;
using Fenratro.Start;
using UnityEngine;
using Xunit;

namespace Fenratro.Tests
{
    /// <summary>
    /// The data layer through the program's own wiring: the scene of the start program, whose
    /// Game object builds the kernel and fills Game.Data from the shipped tables.
    /// </summary>
    [Collection("Game")]
    public class DataTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so this reset-then-build pair runs before every
        /// test.
        /// </summary>
        public DataTests()
        {
            Host.Reset();
            ScriptRunner.CreateScene();
        }

        [Fact]
        public void ShippedTablesLoad()
        {
            var data = Game.Data;
            // The text is a format string; the {0} placeholder is kept as stored, not filled in.
            Assert.Equal("版本 {0}", data.Get<StringTable>("SecondaryInterface2413").Text);

            Props sword = data.Get<Props>("pw0001");
            Assert.Equal(PropsType.Weapon, sword.PropsType);
            Assert.Equal(PropsCategory.Sword, sword.PropsCategory);
            // The cast throws, failing the test, if pm0002's first effect is another effect type.
            Assert.Equal(CharacterUpgradableProperty.Str, ((PropsUpgradableProperty)data.Get<Props>("pm0002").PropsEffect[0]).Property);

            Skill skill = data.Get<Skill>("sk0101");
            // Assert.Same checks that the skill holds the very formula object from the formula
            // table.
            Assert.Same(data.Get<GameFormula>("skill_damage_basic"), skill.DamageFormula);

            CharacterInfo player = data.Get<CharacterInfo>("in0101");
            Assert.Equal("pw0001", player.Equip[EquipType.Weapon]);
            Assert.Equal(100, player.Property[CharacterProperty.Max_HP]);
            Assert.Equal(3, player.Skills.Count);
            // Single throws unless the player row has exactly one mantra.
            Assert.True(player.Mantras.Single().IsWork);

            Assert.Equal(20, data.Get<Mantra>("mt0101").MantraPropertyEffects[0].MaxValue);
            Assert.Equal(Gender.Male, data.Get<CharacterExterior>("in0101").Gender);
            Assert.NotNull(data.Get<Map>(GameConfig.DefaultMapId));
            Assert.NotNull(data.Get<Map>(GameConfig.PlayerRoomMapId));
            Assert.Equal(WeatherType.Sunny, data.Get<Round>("1").WeatherType);
            // With attacker_attack 10 and defender_defense 3 the formula must give exactly 17.
            Assert.Equal(17f, data.Get<GameFormula>("basic_damage").Evaluate(new System.Collections.Generic.Dictionary<string, int>
            {
                { "attacker_attack", 10 }, { "defender_defense", 3 }
            }));
            // Called without an id, Get returns the whole table, whose Values are filtered here.
            Assert.Equal(4, data.Get<Trait>().Values.Count(x => x.IsInitial));
        }

        [Fact]
        public void UnknownIdGivesNull()
        {
            Assert.Null(Game.Data.Get<Props>("no-such-props"));
            // A null id also yields null rather than an exception.
            Assert.Null(Game.Data.Get<StringTable>(null));
        }

        [Fact]
        public void NewGameComesFromTheTables()
        {
            // Builds a fresh state from the kernel without making it Game.GameData.
            GameData data = GameData.GetDefault(Game.Kernel);

            Assert.Equal(new[] { GameConfig.Player }, data.Party.ToArray());
            Assert.Equal(0, data.Money);
            Assert.Equal(1, data.Round.CurrentRound);
            CharacterInfoData player = data.Character[GameConfig.Player];
            Assert.Equal(10, player.GetUpgradeableProperty(CharacterUpgradableProperty.Str));
            Assert.NotNull(player.GetSkill("sk0101"));
            // Max_HP is the row's 100 plus the property_max_hp formula: vit 10 * 10 + level 1 * 5.
            Assert.Equal(205, player.Property[CharacterProperty.Max_HP].Value);
            // A new game starts with HP equal to Max_HP, both 205.
            Assert.Equal(205, player.Property[CharacterProperty.HP].Value);
        }

        [Fact]
        public void SavedGameLoadsBackEqual()
        {
            GameData data = GameData.GetDefault(Game.Kernel);
            // Installed as Game.GameData so the global and the local refer to one object while it
            // is changed.
            Game.GameData = data;
            data.AddMoney(250);
            data.SetMap(GameConfig.PlayerRoomMapId);
            data.PlayerPostioion = new Vector3(1, 2, 3);
            // Two are added and one is used below, so one is expected after loading.
            data.Inventory.Add("pm0002", 2, true);
            data.Flag["met_teacher"] = 1;
            data.Round.NextRound();
            CharacterInfoData player = data.Character[GameConfig.Player];
            // The test expects 150 Dex exp to give level 11 with 50 exp left over.
            player.AddUpgradeablePropertyExp(CharacterUpgradableProperty.Dex, 150);
            Assert.True(data.Inventory.UseProps("pm0002", player));
            // The used pm0002 targets Str (see ShippedTablesLoad), which leaves Str exp at 50.
            Assert.Equal(50, player.GetUpgradeablePropertyExp(CharacterUpgradableProperty.Str));

            byte[] bytes = SaveFile.Write(new PathOfWuxiaSaveHeader { Year = 1 }, data);
            // The bytes are read straight back without going through a file.
            GameData loaded = SaveFile.ReadData(bytes);

            Assert.Equal(250, loaded.Money);
            Assert.Equal(GameConfig.PlayerRoomMapId, loaded.MapId);
            Assert.Equal(new Vector3(1, 2, 3), loaded.PlayerPostioion);
            Assert.Equal(1, loaded.Inventory.PropsCount("pm0002"));
            Assert.Equal(1, loaded.Flag["met_teacher"]);
            Assert.Equal(2, loaded.Round.CurrentRound);
            Assert.Equal(data.Party.ToArray(), loaded.Party.ToArray());
            // in0102 is never added here, so it comes from the default state and must survive the
            // round trip.
            Assert.True(loaded.Community.ContainsKey("in0102"));
            CharacterInfoData back = loaded.Character[GameConfig.Player];
            Assert.Equal(11, back.GetUpgradeablePropertyLevel(CharacterUpgradableProperty.Dex));
            Assert.Equal(50, back.GetUpgradeablePropertyExp(CharacterUpgradableProperty.Dex));
            Assert.Equal("pw0001", back.Equip[EquipType.Weapon]);
            Assert.Equal(player.Skill.Keys.OrderBy(x => x), back.Skill.Keys.OrderBy(x => x));
            Assert.True(back.Mantra["mt0101"].IsWork);
            Assert.Equal(player.Property[CharacterProperty.Max_HP].Value, back.Property[CharacterProperty.Max_HP].Value);

            Game.GameData = loaded;
            loaded.Initialize();
            // back belongs to loaded, so this shows Initialize does not reset the exp that was
            // loaded.
            Assert.Equal(50, back.GetUpgradeablePropertyExp(CharacterUpgradableProperty.Str));
        }
    }
}
