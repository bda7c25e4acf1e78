/*
 * Friend entry on the nurturance screen. SetFriend sets the portrait, tints the level icon from a
 * fixed palette for levels 1 to 7 and sets the experience slider. Unavailable greys the portrait
 * and shows the unavailable label, and a false argument restores full colour and hides the label.
 */
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;
using Color = UnityEngine.Color;

namespace Fenratro.UI
{
    public class WGNurturanceFriend : UIWidget
    {
        /// <summary>
        /// 大頭貼
        /// </summary>
        public Image Head;

        /// <summary>
        /// 等級
        /// </summary>
        [UnityEngine.SerializeField]
        public Image LevelIcon;

        /// <summary>
        /// 經驗值
        /// </summary>
        [UnityEngine.SerializeField]
        public Slider Exp;
        
        public void SetFriend(UnityEngine.Sprite head, float expValue, int level)
        {
            Head.sprite = head;

            Color color;
            switch (level)
            {
                case 1:
                    // Components are written as 0 to 255 values divided by 255f to give Unity's 0
                    // to 1 floats; for example 80/255f is about 0.314.
                    color = new Color(80 / 255f, 168 / 255f, 207 / 255f);
                    break;
                case 2:
                    color = new Color(80 / 255f, 168 / 255f, 130 / 255f);
                    break;
                case 3:
                    color = new Color(142 / 255f, 183 / 255f, 80 / 255f);
                    break;
                case 4:
                    color = new Color(243 / 255f, 219 / 255f, 91 / 255f);
                    break;
                case 5:
                    color = new Color(245 / 255f, 179 / 255f, 162 / 255f);
                    break;
                case 6:
                    color = new Color(236 / 255f, 136 / 255f, 102 / 255f);
                    break;
                case 7:
                    color = new Color(214 / 255f, 64 / 255f, 100 / 255f);
                    break;
                // Level 0, negative levels and levels above 7 all leave the icon white.
                default:
                    color = new Color(1, 1, 1);
                    break;
            }

            LevelIcon.color = color;
            // Unity's Slider clamps the value to its own min and max.
            Exp.value = expValue;
        }

        public void Unavailable(bool unavailable)
        {
            if (unavailable)
            {
                unavailableText.SetActive(true);
                // The grey colour multiplies the sprite, dimming the portrait; the else branch
                // restores white, which shows it unchanged.
                Head.color = new Color(106 / 255f, 106 / 255f, 106 / 255f);
            }
            else
            {
                unavailableText.SetActive(false);
                Head.color = new Color(1f, 1f, 1f);
            }
        }

        /// <summary>
        /// Label toggled by Unavailable; it is assigned in the inspector.
        /// </summary>
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject unavailableText;
    }
}
