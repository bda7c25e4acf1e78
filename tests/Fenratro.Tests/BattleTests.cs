/*
 * Each test builds a fresh battle through StartBattle and then drives it directly. It calls the
 * managers, strategies and actors the battle uses, steps the Host until an async task completes,
 * and checks the numbers that come back. StartBattle resets the Host and installs the resource
 * provider, data manager and updater into Game's static properties, so every test shares that
 * static state. The Game collection keeps xUnit from running these tests in parallel with one
 * another. Every test uses battle ba0001, with the player key pointing at character in0101.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fenratro.Battle;
using Fenratro.Data;
using Fenratro.Flow.Battle;
using Fenratro.Hexagon;
using Fenratro.Resource;
using UnityEngine;
using Xunit;

namespace Fenratro.Tests
{
    /// <summary>
    /// The rules battle rests on: hex distances and directions, ranges and paths on the shipped
    /// grid, damage by element and direction, a buffer's timing, and the win and lose conditions.
    /// </summary>
    [Collection("Game")]
    public class BattleTests
    {
        /// <summary>
        /// Order matters here: the DataManager is constructed from the provider installed one line
        /// earlier. A false return from Initialize fails the test here rather than in the caller.
        /// </summary>
        private static WuxiaBattleManager StartBattle()
        {
            Host.Reset();
            var resource = new BuiltinResourceProvider(null);
            // The setters are non-public, so GetSetMethod(true) fetches them; the null target
            // works because these properties are static.
            typeof(Game).GetProperty(nameof(Game.Resource)).GetSetMethod(true).Invoke(null, new object[] { resource });
            typeof(Game).GetProperty(nameof(Game.Data)).GetSetMethod(true).Invoke(null, new object[] { new DataManager(resource) });
            typeof(Game).GetProperty(nameof(Game.Updater)).GetSetMethod(true).Invoke(null, new object[] { new GameObject("Updater").AddComponent<UpdaterManager>() });
            Game.GameData = new GameData();
            // Stores under the player key the entry already held under in0101, so the battle finds
            // the player there.
            Game.GameData.Character[GameConfig.Player] = Game.GameData.Character["in0101"];

            var prefab = Resources.Load<GameObject>(GameConfig.BattleManager);
            var manager = Object.Instantiate(prefab).GetComponent<WuxiaBattleManager>();
            Assert.True(manager.Initialize(null, "ba0001"));
            return manager;
        }

        [Fact]
        public void HexDistanceDirectionAndPlane()
        {
            var a = new HexCoord(0, 0, 0);
            var b = new HexCoord(2, -2, 0);
            Assert.Equal(2, HexCoord.Distance(a, b));
            Assert.Equal(HexDirtion.NorthEast, a.Direction(b));
            // Going back is the opposite of six directions, so the index moves by 3 modulo 6: for
            // example, index 4 maps to 1, since 7 % 6 is 1.
            Assert.Equal((HexDirtion)(((int)a.Direction(b) + 3) % 6), b.Direction(a));
            var p = HexCoord.HexToPixel(b, Vector2.zero, HexOrientation.layout_pointy, 1f);
            // Converting b to a pixel point and back, with the same origin, layout and size 1,
            // must give b again.
            Assert.Equal(b, HexCoord.PixelToHex(p, Vector2.zero, HexOrientation.layout_pointy, 1f));
        }

        [Fact]
        public void GridRangesAndPathsFollowUnitsAndZoc()
        {
            var manager = StartBattle();
            var grid = manager.GridGenerator;
            Assert.Equal(19, grid.GetAllCellList().Count);
            // The count of 7 is the centre plus its six neighbours, so a ring range from 0 to 1
            // includes both of its bounds.
            Assert.Equal(7, grid.GetRingRange(grid[9], 0, 1).Count);
            Assert.Equal(5, manager.UnitGenerator.WuxiaUnits.Count);

            var player = manager.UnitGenerator[GameConfig.Player];
            // No cell in the range holds a unit, so cells taken by either side are left out of it.
            var range = manager.GetCellRange(player.Coord, player.faction, 3);
            Assert.DoesNotContain(range, c => c.Unit != null);
            Assert.Contains(grid.GetWuxiaCellByNumber(9), range);

            // The path runs from the destination back to the start: First is cell 9 and Last is
            // the player's own cell.
            var path = manager.GetWalkPath(player.Cell, grid.GetWuxiaCellByNumber(9), range, player.faction);
            Assert.Equal(grid.GetWuxiaCellByNumber(9), path.First());
            Assert.Equal(player.Cell, path.Last());

            // A cell next to an enemy ends the move there.
            var enemy = manager.UnitGenerator["in0903"];
            enemy.SetCell(grid.GetWuxiaCellByNumber(8));
            var near = manager.GetCellRange(player.Coord, player.faction, 3);
            Assert.True(grid.IsZoc(player.faction, grid.GetWuxiaCellByNumber(4)));
            // Only a strict drop in size is asserted, not which cells go missing.
            Assert.True(near.Count < range.Count);

            // With every cell taken, the number lookup finds no free cell and gives null.
            foreach (var cell in grid.GetAllCellList()) cell.Unit = player;
            Assert.Null(grid[9]);
        }

        [Fact]
        public void AClipPlayedOverAPendingOneRunsItsFullTime()
        {
            var actor = StartBattle().UnitGenerator[GameConfig.Player].Actor;
            var clip = new AnimationClip { length = 1f };
            // The first call is left pending. The second starts over it and must not finish at
            // once; Host.Step then runs frames until it does, with no cap on the number of steps.
            actor.PlayCustomAsync(clip, 1f);
            var second = actor.PlayCustomAsync(clip, 1f);
            Assert.False(second.IsCompleted);
            while (!second.IsCompleted) Host.Step();
        }

        [Fact]
        public void DamageFollowsElementAndDirection()
        {
            var manager = StartBattle();
            var fire = manager.UnitGenerator["in0901"];
            var metal = manager.UnitGenerator["in0902"];
            var computer = BattleComputer.Instantiate;
            computer.Initialize();
            computer.AttachBattleComputerProperty(fire, metal);
            // With in0901 attacking in0902 the element table gives 1.2; reversed it gives 1.0, so
            // the bonus works one way only.
            Assert.Equal(1.2f, computer.ProcessElementTable(manager.ElementTable), 3);
            computer.AttachBattleComputerProperty(metal, fire);
            Assert.Equal(1f, computer.ProcessElementTable(manager.ElementTable), 3);

            var damage = new Damage(fire, metal);
            // Identical direction vectors count as a hit from behind and set the damage's
            // dir_coefficient to 1.5. Opposite vectors count as the front and set it to 1. The
            // call writes into damage as well as returning the direction.
            Assert.Equal(DamageDirection.Back, computer.ProcessTargetOrientation(damage, Vector3.forward, Vector3.forward));
            Assert.Equal(1.5f, damage.dir_coefficient, 3);
            Assert.Equal(DamageDirection.Front, computer.ProcessTargetOrientation(damage, Vector3.forward, Vector3.back));
            Assert.Equal(1f, damage.dir_coefficient, 3);
        }

        [Fact]
        public void CounterStrikesAtItsDamageCoefficient()
        {
            var manager = StartBattle();
            var bandit = manager.UnitGenerator["in0901"];
            var player = manager.UnitGenerator[GameConfig.Player];
            var skill = bandit.LearnedSkills[bandit.EquipSkills[0]];
            var targets = new List<WuxiaUnit> { player };
            // Records HP and seeds Random with 2 so both strategies draw the same rolls. It then
            // runs the strategy to completion and restores HP, so each strike starts from the same
            // state and returns only its own loss.
            int Strike(BattleProcessStrategy strategy, BattleEventArgs args)
            {
                int hp = player.HP;
                Random.InitState(2);
                var task = strategy.Process(args);
                while (!task.IsCompleted) Host.Step();
                int lost = hp - player.HP;
                player.HP = hp;
                return lost;
            }
            // With the same rolls as a plain attack, a counter lands for damage_coefficient_of_counter (0.5) of it.
            int counter = Strike(new CounterProcessStrategy(manager, Game.Data, Game.Resource),
                new CounterEventArgs(bandit, player.Cell, targets, skill, 1, CounterEventArgs.CounterType.Counter));
            int hit = Strike(new AttackProcessStrategy(manager, Game.Data, Game.Resource), new AttackEventArgs(bandit, player.Cell, targets, skill));
            // Requiring hit above 1 keeps hit / 2 at least 1, so a counter that did no damage
            // cannot pass. Integer division means a hit of 21 requires a counter of 10.
            Assert.True(hit > 1);
            Assert.Equal(hit / 2, counter);
        }

        [Fact]
        public void BufferActsAtItsTimingAndWearsOff()
        {
            var manager = StartBattle();
            var unit = manager.UnitGenerator["in0903"];
            // Times 2 gives the buffer two turns. Its graph lowers HP by 5 on BeginTurn and raises
            // Defense by 3 on BufferAdd.
            var buffer = new Fenratro.Data.Buffer
            {
                Id = "poison",
                Times = 2,
                BufferEffect = new BufferBehaviourConverter().StringToField(
                    "BufferRootNode([BufferEventNode(BeginTurn, [BufferHpAction(-5)]), BufferEventNode(BufferAdd, [BufferPropertyAction(Defense, 3)])])") as BufferBehaviourGraph
            };
            int hp = unit.HP, defense = unit[BattleProperty.Defense];
            // Adding the buffer raises its BufferAdd event, so Defense rises before any turn has
            // started.
            unit.Buffer.AddBuffer(unit, buffer, true);
            Assert.Equal(defense + 3, unit[BattleProperty.Defense]);

            unit.OnBufferEvent(BufferTiming.BeginTurn);
            Assert.Equal(hp - 5, unit.HP);

            // Two turn starts use up Times 2. The buffer is then gone, its Defense bonus is
            // removed, and a later BeginTurn no longer costs HP.
            unit.OnTurnStart();
            unit.OnTurnStart();
            Assert.Empty(unit.GetBuffers());
            Assert.Equal(defense, unit[BattleProperty.Defense]);
            unit.OnBufferEvent(BufferTiming.BeginTurn);
            Assert.Equal(hp - 5, unit.HP);
        }

        [Fact]
        public void BattleIsWonWhenTheEnemyFallsAndLostWhenThePlayerDoes()
        {
            var manager = StartBattle();
            // No unit has fallen yet, so the check at EndUnit decides nothing.
            Assert.Equal(WinLoseType.None, manager.BattleWinLose.CheckWinLose(BattleEventToggleTime.EndUnit));
            foreach (var enemy in manager.GetUnits(Faction.Enemy))
            {
                enemy.HP = 0;
                manager.UnitGenerator.OnUnitDestory(enemy, true);
            }
            Assert.Equal(WinLoseType.Win, manager.BattleWinLose.CheckWinLose(BattleEventToggleTime.EndUnit));

            // A new battle is built so that the lose case does not start with the enemies already
            // gone.
            manager = StartBattle();
            var player = manager.UnitGenerator[GameConfig.Player];
            player.HP = 0;
            manager.UnitGenerator.OnUnitDestory(player, true);
            Assert.Equal(WinLoseType.Lose, manager.BattleWinLose.CheckWinLose(BattleEventToggleTime.EndUnit));
        }

        [Fact]
        public void EmittedEffectStartsAtItsHalfScaleAnchorAndFacesItsTarget()
        {
            Host.Reset();
            var router = new Events.EventRouter(new BuiltinResourceProvider(null), null, null);
            var source = new GameObject("Source");
            source.transform.position = new Vector3(2, 0, 0);
            source.transform.localScale = Vector3.one * 0.5f;
            var target = new GameObject("Target");
            target.transform.position = new Vector3(2, 0, 4);
            router.Send(new Events.EffectEventArgs { Source = source, Target = new List<GameObject> { target }, Duration = 1, ParentPath = "", AttachPointPath = "",
                PrefabPath = "Effect_Prefab/0_atk_effect_cn/effect_buff", IsOnTarget = true, IsEmitter = true, IsEmitForward = true });
            var effect = Object.FindObjectOfType<Events.EffectEventHandler.MoveTo>();
            // Before any Update, the effect sits at the source's own position (2, 0, 0), not at
            // the target.
            Assert.Equal(new Vector3(2, 0, 0), effect.transform.position);
            // A single direct Update turns the effect toward the target, which lies (0, 0, 4) from
            // the start, straight along +z. Assert.Equal compares through Vector3.Equals, exactly
            // per component, not through the approximate == operator.
            effect.Update();
            Assert.Equal(Vector3.forward, effect.transform.forward);
        }
    }
}
