/*
 * Equipment introduction: fills the shared props fields through the base widget, then the held
 * count, blacksmith line and level pips.
 */
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// 装备介绍
    /// </summary>
    public class WGEquipIntroduction : WGPropsIntroduction
    {
        [SerializeField]
        private WGText holdCount = null;
        [SerializeField]
        private GameObject[] level = null;
        [SerializeField]
        private WGText blacksmithDialog = null;

        public void UpdateWidget(EquipIntroductionInfo equipIntroductionInfo)
        {
            // A null info returns early and leaves the previous content on screen.
            if (equipIntroductionInfo == null) return;
            base.UpdateWidget(equipIntroductionInfo);
            holdCount.Text = equipIntroductionInfo.HoldCount;
            blacksmithDialog.Text = equipIntroductionInfo.BlacksmithDialog;
            // Level counts lit pips: Level 2 with five objects lights the first two. Levels of
            // zero or below light none.
            for (int i = 0; i < level.Length; i++)
            {
                if (i < equipIntroductionInfo.Level)
                    level[i].SetActive(true);
                else
                    level[i].SetActive(false);
            }
        }
    }
}
