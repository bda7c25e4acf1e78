/*
 * Widget that shows one favourite item's name and icon, or hides both.
 */
using UnityEngine;
using UnityEngine.UI;
using Fenratro.Resource;
using Fenratro.Utility;

namespace Fenratro.UI {
    public class WGFavItem : UIWidget
    {
        [SerializeField] private Text item_name;
        [SerializeField] private Image item_icon;

        public void SetFavItem(string _name, Sprite _icon)
        {
            // Name and icon are shown or hidden together: a missing icon or a name that fails the
            // IsNullOrEmpty check hides both, so the row never shows half an item.
            if (_name.IsNullOrEmpty() || _icon == null)
            {
                item_name.gameObject.SetActive(false);
                item_icon.gameObject.SetActive(false);
            }
            else
            {
                item_name.gameObject.SetActive(true);
                item_icon.gameObject.SetActive(true);
                item_name.text = _name;
                item_icon.sprite = _icon;
            }
        }
    }
}
