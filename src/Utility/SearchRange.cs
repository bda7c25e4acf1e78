using UnityEngine;

namespace Fenratro.Utility
{
	/// <summary>
	/// Point-in-area tests on the XZ plane.
	/// </summary>
	public static class SearchRange
	{
		/// <summary>
		/// True when (px, py) lies within range of (cx, cy).
		/// </summary>
		public static bool IsPointInRange(float cx, float cy, float range, float px, float py)
		{
			float dx = px - cx;
			float dy = py - cy;
			return dx * dx + dy * dy <= range * range;
		}

		/// <summary>
		/// True when (px, py) lies in the circular sector centred on (cx, cy) with radius r, facing
		/// the unit vector (ux, uy), whose edges are theta radians to either side of it.
		/// </summary>
		public static bool IsPointInCircularSector(float cx, float cy, float ux, float uy, float r, float theta, float px, float py)
		{
			float dx = px - cx;
			float dy = py - cy;
			float squaredLength = dx * dx + dy * dy;
			if (squaredLength > r * r) return false;
			if (squaredLength == 0) return true;
			float length = Mathf.Sqrt(squaredLength);
			return dx * ux + dy * uy >= length * Mathf.Cos(theta) - 0.0001f;
		}
	}
}
