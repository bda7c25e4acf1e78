using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Fenratro.UI
{
    /// <summary>
    /// The event that a widget's show animation raises when its clip ends (a turn banner, a
    /// result banner): each time the object is enabled, onClipEnd is raised after length seconds.
    /// </summary>
    public class WGClipEnd : MonoBehaviour
    {
        public float length = 0.5f;

        public UnityEvent onClipEnd = new UnityEvent();

        private void OnEnable()
        {
            StartCoroutine(Play());
        }

        private IEnumerator Play()
        {
            yield return new WaitForSeconds(length);
            onClipEnd.Invoke();
        }
    }
}
