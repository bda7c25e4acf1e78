/*
 * Shows a sprite in an Image sized to the sprite's pixel area, activating the widget, and
 * deactivates it on reset.
 */
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGImageBillBoard : UIWidget
    {
        public Image Image;
        public void SetBillBoard(UnityEngine.Sprite sprite)
        {
            Image.sprite = sprite;
            // textureRect is the sprite's rectangle within its texture in pixels, so the image
            // takes that width and height.
            Image.rectTransform.sizeDelta = new UnityEngine.Vector2(sprite.textureRect.width, sprite.textureRect.height);
            gameObject.SetActive(true);
        }

        public void ResetBillboard()
        {
            gameObject.SetActive(false);
        }
    }
}
