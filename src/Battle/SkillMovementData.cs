/*
 * Holds a skill's target cell, the cell the unit moves to once the skill ends, and that move's
 * duration.
 */
using UnityEngine;

namespace Fenratro.Battle
{
	public class SkillMovementData
	{
		public WuxiaCell targetCell; //技能鎖定對象
		public WuxiaCell endCell; //技能執行結束後移動的位置
		public float moveTime = 0.1f;


		public SkillMovementData(WuxiaCell targetCell, WuxiaCell endCell , float moveTime)
		{ 
			this.targetCell = targetCell;
			this.endCell = endCell;
			this.moveTime = moveTime;
		}
	}
}
