/*
 * Sets the floating text label and activates the widget's GameObject so it appears.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGJumpBlood : UIWidget
    {
        public Text text;
        public Transform target;

        public void SetBillBoard(string text)
        {
            this.text.text = text;
            gameObject.SetActive(true);
        }
    }
}
