using UnityEngine;

namespace Fenratro.Components
{
    /// <summary>
    /// Keeps its object across scene loads.
    /// </summary>
    public class DontDestroyOnLoad : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
