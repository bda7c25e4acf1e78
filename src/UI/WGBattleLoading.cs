/*
 * Loading widget that shows a random tip from UILoading on each Show and swaps it every TipTime
 * seconds from Unity's Update.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class WGBattleLoading : UIWidget
    {
        public WGText tip;

        private float TipTime = 5f;

        private float TipCount = 0f;

        private int idx = 0;
        public override void Show()
        {
            TipCount = 0;
            ChangeTip();
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

        public void ChangeTip()
        {
            tip.Text = UILoading.RandomTip();
        }

        private void Update()
        {
            TipCount += Time.deltaTime;
            if (TipCount >= TipTime)
            {
                // Subtracting keeps the overshoot, so a count of 5.02 starts the next period at
                // 0.02 instead of letting the timing drift.
                TipCount = TipCount - TipTime;
                ChangeTip();
            }
        }
    }
}
