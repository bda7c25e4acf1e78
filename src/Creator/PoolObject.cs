/*
 * Per-object marker holding a pool name and whether the object is pooled.
 */
using UnityEngine;

namespace Fenratro.Creator
{
    public class PoolObject : MonoBehaviour
    {
        public string poolName;
        public bool isPooled;
    }
}
