using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// The stage that shows a character's 3D model on the overview: its camera is turned to the
    /// character of the given id.
    /// </summary>
    public class Show3DModel : MonoBehaviour
    {
        public string Target { get; private set; }

        public void SetCameraTarget(string id)
        {
            Target = id;
            gameObject.SetActive(true);
        }
    }
}
