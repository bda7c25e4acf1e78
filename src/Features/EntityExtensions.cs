using System.Linq;
using Artemis;
using Artemis.Interface;
using UnityEngine;

namespace Fenratro.Features
{
    /// <summary>
    /// Lookups on world entities and placement of their models.
    /// </summary>
    public static class EntityExtensions
    {
        /// <summary>
        /// The entity's component of type T or of a type derived from it (GetComponent matches the
        /// exact type only), or null.
        /// </summary>
        public static T GetBaseComponent<T>(this Entity entity) where T : class, IComponent
        {
            if (entity == null)
                return null;
            return entity.GetComponent<T>() ?? entity.Components.OfType<T>().FirstOrDefault();
        }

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
