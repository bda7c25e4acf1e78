/*
 * Evaluation point row that shows a description and a result sprite, both set together by
 * UpdateWidget.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class WGEvaluationPoint : UIWidget
    {
        [SerializeField]
        private WGText description;
        [SerializeField]
        private WGImage result;

        public void UpdateWidget(string description,Sprite result)
        {
            this.description.Text = description;
            this.result.Sprite = result;
        }
    }
}
