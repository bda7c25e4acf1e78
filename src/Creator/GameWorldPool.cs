using System.Collections.Generic;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Creator
{
    /// <summary>
    /// Keeps the world's models by pool name, so a map change reuses the objects of the last map
    /// instead of building them again.
    /// </summary>
    public class GameWorldPool
    {
        private readonly Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();

        private GameObject root;

        /// <summary>
        /// A pooled object of that name, or a new copy of the prefab when the pool is empty, handed
        /// out active; with dontDestroyOnLoad it is kept across scene loads.
        /// </summary>
        public GameObject GetObjectFromPool(string poolName, GameObject prefab, bool dontDestroyOnLoad = false)
        {
            GameObject obj = null;
            if (pools.TryGetValue(poolName, out var pool))
            {
                while (pool.Count > 0 && obj == null)
                    obj = pool.Pop();
            }

            if (obj == null)
            {
                obj = prefab.Instantiate();
                obj.name = prefab.name;
            }

            var poolObject = obj.AddComponentIfNotExist<PoolObject>();
            poolObject.poolName = poolName;
            poolObject.isPooled = false;
            obj.transform.SetParent(null, false);
            if (dontDestroyOnLoad)
                Object.DontDestroyOnLoad(obj);
            obj.SetActive(true);
            return obj;
        }

        /// <summary>
        /// Hides the object and keeps it for the next GetObjectFromPool of its pool; an object that
        /// did not come from a pool is destroyed.
        /// </summary>
        public void ReturnToPool(GameObject obj)
        {
            if (obj == null)
                return;
            var poolObject = obj.GetComponent<PoolObject>();
            if (poolObject == null)
            {
                Object.Destroy(obj);
                return;
            }
            if (poolObject.isPooled)
                return;

            if (root == null)
            {
                root = new GameObject("GameWorldPool");
                Object.DontDestroyOnLoad(root);
            }
            poolObject.isPooled = true;
            obj.SetActive(false);
            obj.transform.SetParent(root.transform, false);
            if (!pools.TryGetValue(poolObject.poolName, out var pool))
            {
                pool = new Stack<GameObject>();
                pools.Add(poolObject.poolName, pool);
            }
            pool.Push(obj);
        }
    }
}
