/*
 * Shows a text billboard over a backing image; SetAlpha fades both together, and ResetBillboard
 * restores full opacity and hides it.
 */
using UnityEngine;
using UnityEngine.UI;

using Fenratro.Manager;
using DG.Tweening;

namespace Fenratro.UI
{
    public class WGTextBillboard : UIWidget
    {
        public Image back;
        public Text text;

        public void SetBillBoard(string text)
        {
            this.text.text = text;
            gameObject.SetActive(true);
        }

        public void ResetBillboard()
        {
            SetAlpha(1f);
            gameObject.SetActive(false);
        }

        public void SetAlpha(float alpha)
        {
            // The backing keeps half the text's alpha, so alpha 1 gives 0.5 and alpha 0.4 gives
            // 0.2.
            if(back != null)
                back.color = new Color(back.color.r, back.color.g, back.color.b, alpha * 0.5f);

            if (text != null)
                text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
        }
    }
}
