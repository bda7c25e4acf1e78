/*
 * Fills a heal preview from the rates, heal amount and target passed to UpdateTarget, then hands
 * the unit to UpdateInfo; SetPredictInfo shows or hides the three titles on their own, and Hide
 * also turns off the weakness mark.
 */
using Fenratro.Battle;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// Preview of a heal on a target: hit and critical rates, the amount and the HP it would
    /// leave.
    /// </summary>
    public class WGHealInfo : WGBattleInfo
    {
        [SerializeField]
        private Text hit_rate = null;
        [SerializeField]
        private Text cri_rate = null;
        [SerializeField]
        private Text heal = null;
        [SerializeField]
        private GameObject image_weak;
        [SerializeField]
        private WGFilledMark PreHP;
        [SerializeField]
        private GameObject healTitle;
        [SerializeField]
        private GameObject hitTitle;
        [SerializeField]
        private GameObject criTitle;
        [SerializeField]
        private Text display_Assessment = null;

        /// <summary>
        /// 顯示效果預測時，資訊的標題
        /// </summary>
        public void SetPredictInfo(bool show)
        {
            healTitle.SetActive(show);
            hitTitle.SetActive(show);
            criTitle.SetActive(show);
        }

        /// <summary>
        /// 更新治療目標的資訊; the previewed HP stays within 0 and MaxHP.
        /// </summary>
        public void UpdateTarget(int _hit_rate, int _cri_rate, int _heal, bool _is_weak, WuxiaUnit _unit)
        {
            // Negative rates show as 0, so -5 reads "0%"; heal text is shown unclamped.
            hit_rate.text = $"{(_hit_rate < 0 ? 0 : _hit_rate)}%";
            cri_rate.text = $"{(_cri_rate < 0 ? 0 : _cri_rate)}%";
            heal.text = _heal.ToString();

            // Example: HP 80, MaxHP 100, heal 30 gives 110, clamped to 100; a heal of -90 from 80
            // gives 0.
            int hpValue = Mathf.Clamp(_unit.HP + _heal, 0, _unit.MaxHP);
            // Bar and text share this clamped value, so both always agree.
            PreHP.SetValue(hpValue, _unit.MaxHP);
            display_Assessment.text = $"{hpValue} / {_unit.MaxHP}";

            image_weak.SetActive(_is_weak);

            UpdateInfo(_unit);
        }

        public override void Hide()
        {
            base.Hide();
            // The mark stays off until the next UpdateTarget sets it.
            image_weak.SetActive(false);
        }
    }
}
