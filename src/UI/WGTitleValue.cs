/*
 * Two-line label widget with a title and a value text. The format methods style either text in one
 * call and set its visibility last.
 */
using Fenratro.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGTitleValue : UIWidget
    {
        public Text Title;
        public Text Value;

        public void SetTitle(string title)
        {
            Title.text = title;
        }
        public void SetValue(string value)
        {
            Value.text = value;
        }
        public void SetHihgt(int _hight)
        {
            RectTransform rect = transform as RectTransform;
            // A width of 0 in sizeDelta leaves the width to the anchors; a height of 40 gives
            // sizeDelta (0, 40).
            rect.sizeDelta = new Vector2(0, _hight);
        }
        /// <summary>
        /// The defaults give middle-left alignment at font size 24; pos becomes the title's
        /// anchored position.
        /// </summary>
        public void TitleFormat(string title, bool isShow, Vector2 pos, Color textcolor, TextAnchor ali = TextAnchor.MiddleLeft, int fontsize = 24)
        {

            SetTitle(title);
            Title.rectTransform.anchoredPosition = pos;
            Title.color = textcolor;
            Title.alignment = ali;
            Title.fontSize = fontsize;

            Title.gameObject.SetActive(isShow);

        }
        /// <summary>
        /// Same as TitleFormat, but for the value text.
        /// </summary>
        public void ValueFromat(string value, bool isShow, Vector2 pos, Color textcolor, TextAnchor ali = TextAnchor.MiddleLeft, int fontsize = 24)
        {
            SetValue(value);
            Value.rectTransform.anchoredPosition = pos;
            Value.color = textcolor;
            Value.alignment = ali;
            Value.fontSize = fontsize;
            Value.gameObject.SetActive(isShow);
        }
    }
}
