/*
 * Moves the attacker to the chosen point as a skill action. It builds a walk path within the
 * skill's MaxRange, waits while the unit moves, then clears the point's mark. The movement speed
 * is forced to 100 for the move and restored afterwards.
 */
using DG.Tweening;
using Fenratro.Data;
using Fenratro.Hexagon;
using Fenratro.Resource;
using Fenratro.Utility;
using System;
using System.Collections.Generic;

using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using ET = System.Func<UnityEngine.WaitUntil, bool>;

using Logger = Fenratro.Logger;
using Fenratro.Events;

namespace Fenratro.Battle
{
    public class MoveProcessStrategy : BattleProcessStrategy
    {
        const float moveUnitPerSecond = 0.2f;

        public MoveProcessStrategy(WuxiaBattleManager controller, IDataProvider data, IResourceProvider resource)
            : base(controller, data, resource)
        {
        }

        public override async Task Process(BattleEventArgs arg)
        {
            var e = arg as AttackEventArgs;
            var storePoint = e.Attacker.MovementSpeed;
            // The original speed is saved first so it can be restored once the move ends.
            e.Attacker.MovementSpeed = 100;
            var cellList = manager.GetCellRange(e.Attacker.Cell.Coord, e.Attacker.faction, e.Skill.Item.MaxRange);
            // The path search is given the cells within MaxRange of the attacker and passes
            // Faction.None.
            List<WuxiaCell> path = manager.GetWalkPath(e.Attacker.Cell, e.Point, cellList, Faction.None);

            e.Attacker.Move(e.Point, path);

            // Polls IsMoving on every await, so the method completes only after the move has
            // finished.
            while (e.Attacker.IsMoving)
                await 0;

            e.Point.UnMark();
            e.Attacker.MovementSpeed = storePoint;
            await 0;
        }
    }
}
