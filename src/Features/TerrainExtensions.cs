using UnityEngine;

namespace Fenratro.Features
{
    /// <summary>
    /// Placement of the world's models.
    /// </summary>
    public static class TerrainExtensions
    {
        /// <summary>
        /// Puts the object at position, dropped onto the ground below or above it when there is
        /// ground there.
        /// </summary>
        public static void OnTerrain(this GameObject gameObject, Vector3 position)
        {
            RaycastHit hit;
            if (Physics.Raycast(position + Vector3.up * 50f, Vector3.down, out hit, 100f, LayerMask.GetMask("Ground", "Terrain")))
                position.y = hit.point.y;
            gameObject.transform.position = position;
        }
    }
}
