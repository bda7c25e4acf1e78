using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// An image whose picture depends on the game's language: on start it loads the sprite at
    /// path, "{0}" standing for the language.
    /// </summary>
    public class ImageLanguage : MonoBehaviour
    {
        [SerializeField]
        private Image image;

        [SerializeField]
        private string path;

        protected virtual void Start()
        {
            if (image == null) image = GetComponent<Image>();
            if (image != null && !string.IsNullOrEmpty(path))
                image.sprite = Game.Resource.Load<Sprite>(string.Format(path, GameConfig.Language));
        }
    }
}
