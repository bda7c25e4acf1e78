/*
 * Output nodes that expose Unity's game time and last-frame duration in seconds.
 */
using UnityEngine;

namespace Fenratro.Flow
{
	[Description("時間/Time.time")]
	public class TimeNode : OutputNode<float>
	{
		public override float GetValue()
		{
			return Time.time;
		}
	}

	[Description("時間/Time.deltaTime")]
	public class DeltaTimeNode : OutputNode<float>
	{
		public override float GetValue()
		{
			return Time.deltaTime;
		}
	}
}
