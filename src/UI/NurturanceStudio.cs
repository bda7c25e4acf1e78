using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// The nurturance backdrop, instantiated once by UINurturance: shows the picture of the
    /// activity being done.
    /// </summary>
    public class NurturanceStudio : MonoBehaviour
    {
        [SerializeField]
        private RawImage screen;

        public void ShowNurturanceStudio(Texture texture)
        {
            gameObject.SetActive(true);
            if (screen != null) screen.texture = texture;
        }
    }
}
