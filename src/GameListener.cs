/*
 * Keeps the audio listener one unit above a target transform each frame, and switches the listener
 * on and off along with this component.
 */
using UnityEngine;

namespace Fenratro
{
    [RequireComponent(typeof(AudioListener))]
    [RequireComponent(typeof(Components.DontDestroyOnLoad))]
    public class GameListener : MonoBehaviour
    {
        public Transform target { get; set; }

        private AudioListener listener;

        // Use this for initialization
        void Start()
        {
            listener = GetComponent<AudioListener>();
        }

        // Update is called once per frame
        void Update()
        {
            if (target != null)
                this.transform.position = target.position + Vector3.up;
        }

        /// <summary>
        /// The first OnEnable comes before Start, so listener is still null then and the toggle is
        /// skipped.
        /// </summary>
        void OnEnable()
        {
            if (listener != null)
                listener.enabled = true;
        }

        void OnDisable()
        {
            if (listener != null)
                listener.enabled = false;
        }
    }
}
