/*
 * Shows the end-of-battle result. SetWinLose stores the click callback and starts the Success or
 * Failure animation, and the reward list appears only when that animation reports it has finished.
 * Clicks before then are ignored. Afterwards a click runs the callback and hides the panel, and
 * both Show and Hide reset it to its hidden starting state.
 */
using System.Collections.Generic;
using UnityEngine;
using Fenratro.Data;
using System;

namespace Fenratro.UI
{
    public class WGBattleSettlement : UIWidget
    {
        bool IsAnimationFinish = false;

        public WGAnimationFinish Success;

        public WGAnimationFinish Failure;

        public GameObject HotKey;

        public WGRewardList RewardAll;

        Action OnClick;

        public override void Show()
        {
            base.Show();
            ResetBattleSettlement();
        }
        public override void Hide()
        {
            base.Hide();
            ResetBattleSettlement();
        }
        public void ResetBattleSettlement()
        {
            Success.gameObject.SetActive(false);
            // The finish callback is reassigned on every reset, so both animations report to
            // OnAnimationFinish.
            Success.onAnimationFinish = OnAnimationFinish;

            Failure.gameObject.SetActive(false);
            Failure.onAnimationFinish = OnAnimationFinish;
            HotKey.SetActive(false);
            IsAnimationFinish = false;
            RewardAll.gameObject.SetActive(false);
        }

        public void SetWinLose(WinLoseType type, Action callBack, List<BattleDropProp> list)
        {
            OnClick = callBack;
            // Every type other than Win takes the failure branch with no rewards.
            if(type == WinLoseType.Win)
            {
                RewardAll.SetReward(list);
                Success.gameObject.SetActive(true);
            }
            else
            {
                RewardAll.SetReward(null);
                Failure.gameObject.SetActive(true);
            }
        }

        public void OnAnimationFinish()
        {
            RewardAll.gameObject.SetActive(true);
            IsAnimationFinish = true;
        }

        public void OnBattleSettlementClick()
        {
            if (!IsAnimationFinish) return;
            OnClick?.Invoke();
            Hide();
        }
    }
}
