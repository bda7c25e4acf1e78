/*
 * Row showing a prop's icon, amount and name; the row hides itself when any of the three is
 * missing.
 */
using UnityEngine;
using Fenratro.Utility;

namespace Fenratro.UI
{
    public class WGProps : MonoBehaviour
    {
        public WGImage Icon;
        public WGText Amount;
        public WGText Name;

        public void SetProps(Sprite icon, string amount, string name)
        {
            // The row activates only with an icon and a non-empty amount and name. Each of the
            // three references may be null and is then skipped.
            if (icon == null || amount.IsNullOrEmpty() || name.IsNullOrEmpty())
            {
                gameObject.SetActive(false);
            }
            else
            {
                if (Icon != null)
                    Icon.Sprite = icon;
                if (Amount != null)
                    Amount.Text = $"x{amount}";
                if (Name != null)
                    Name.Text = name;
                gameObject.SetActive(true);
            }
        }
    }
}
