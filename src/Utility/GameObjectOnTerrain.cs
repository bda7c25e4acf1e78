using UnityEngine;

namespace Fenratro.Utility
{
	/// <summary>
	/// Puts points onto the ground below or above them.
	/// </summary>
	public static class GameObjectOnTerrain
	{
		private const float CastHeight = 100f;

		/// <summary>
		/// The ground point under position, found by a ray cast down from high above it; position
		/// itself when there is no ground there.
		/// </summary>
		public static Vector3 GetTerrainPoint(Vector3 position)
		{
			RaycastHit hit;
			if (Physics.Raycast(position + Vector3.up * CastHeight, Vector3.down, out hit, CastHeight * 2f))
				return hit.point;
			return position;
		}
	}
}
