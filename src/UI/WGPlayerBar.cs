/*
 * Control bar for the effect player. Each button passes its own GameObject to PlayBarClick, so one
 * handler can tell which was pressed. UpdatePlayBar shows the current and total time and greys
 * each button whose state is on.
 */
using DG.Tweening;
using Fenratro.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 特效播放器 播放按鈕
    /// </summary>
    public class WGPlayerBar : UIWidget
    {
        public Button BtnPlay;
        public Button BtnPause;
        public Button BtnLoop;
        public Text Frame;
        public Action<GameObject> PlayBarClick;

        protected override void Awake()
        {
            // The lambdas read PlayBarClick at click time, so it can be set after Awake; while
            // null, clicks do nothing.
            BtnPlay.onClick.AddListener(() => { PlayBarClick?.Invoke(BtnPlay.gameObject); });
            BtnPause.onClick.AddListener(() => { PlayBarClick?.Invoke(BtnPause.gameObject); });
            BtnLoop.onClick.AddListener(() => { PlayBarClick?.Invoke(BtnLoop.gameObject); });
        }

        public void UpdatePlayBar(ModelAnimEffectEditor model)
        {
            // One decimal for nowTime: 2.46 and maxTime 5 show "2.5/5".
            Frame.text = string.Format("{0:0.0}/{1}", model.nowTime, model.maxTime);
            // Gray marks an active state and white an inactive one; the three flags are checked
            // independently.
            if (model.isPlay)
            {
                BtnPlay.image.color = Color.gray;
            }
            else
            {
                BtnPlay.image.color = Color.white;
            }

            if (model.isPause)
            {
                BtnPause.image.color = Color.gray;
            }
            else
            {
                BtnPause.image.color = Color.white;
            }

            if (model.isLoop)
            {
                BtnLoop.image.color = Color.gray;
            }
            else
            {
                BtnLoop.image.color = Color.white;
            }
        }

        private void Update()
        {

        }
    }
}
