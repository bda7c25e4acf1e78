/*
 * Attack preview panel for a target. UpdateTarget writes hit, crit, parry and counter percentages,
 * the damage, front/back/side markers, the weakness marker and the predicted remaining HP, then
 * passes the unit to the base class's UpdateInfo. Hide clears the markers so a new preview starts
 * without them.
 */
using Fenratro.Battle;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGAttackInfo : WGBattleInfo
    {
        [SerializeField]
        private Text hit_rate = null;
        [SerializeField]
        private Text cri_rate = null;
        [SerializeField]
        private Text parry_rate = null;
        [SerializeField]
        private Text counter_rate = null;
        [SerializeField]
        private GameObject att_back = null;
        [SerializeField]
        private GameObject att_side = null;
        [SerializeField]
        private Text damage = null;
        [SerializeField]
        private GameObject image_weak;
        [SerializeField]
        private WGFilledMark PreHP;
        [SerializeField]
        private GameObject damageTitle;
        [SerializeField]
        private GameObject hitTitle;
        [SerializeField]
        private GameObject criTitle;
        [SerializeField]
        private Text display_Assessment = null;

        public override void Show()
        {
            base.Show();
        }

        /// <summary>
        /// 顯示效果預測時，資訊的標題
        /// </summary>
        /// <param name="show"></param>
        public void SetPredictInfo(bool show)
        {
            damageTitle.SetActive(show);
            hitTitle.SetActive(show);
            criTitle.SetActive(show);
        }

        /// <summary>
        /// 更新敵人的資訊
        /// </summary>
        /// <param name="_hit_rate"></param>
        /// <param name="_cri_rate"></param>
        /// <param name="_damage"></param>
        /// <param name="_dir"></param>
        /// <param name="_is_weak"></param>
        /// <param name="_unit"></param>
        public void UpdateTarget(int _hit_rate, int _cri_rate, int _damage, DamageDirection _dir, bool _is_weak, WuxiaUnit _unit)
        {
            // Negative rates show as 0%; there is no upper clamp.
            hit_rate.text = $"{(_hit_rate < 0 ? 0 : _hit_rate)}%";
            cri_rate.text = $"{(_cri_rate < 0 ? 0 : _cri_rate)}%";
            // Parry and counter each sum two unit properties: Parry 10 plus Parry_Rate 5 shows
            // "15%".
            int parry = _unit[BattleProperty.Parry] + _unit[BattleProperty.Parry_Rate];
            parry_rate.text = $"{(parry < 0 ? 0 : parry)}%";
            int counter = _unit[BattleProperty.Counter] + _unit[BattleProperty.Counter_Rate];
            counter_rate.text = $"{(counter < 0 ? 0 : counter)}%";

            damage.text = _damage.ToString();
            // A direction outside these three cases leaves both markers as they were.
            switch (_dir)
            {
                case DamageDirection.Front:
                    att_back.SetActive(false);
                    att_side.SetActive(false);
                    break;

                case DamageDirection.Back:
                    att_back.SetActive(true);
                    att_side.SetActive(false);
                    break;

                case DamageDirection.Side:
                    att_back.SetActive(false);
                    att_side.SetActive(true);
                    break;
            }

            // HP after the hit, kept in 0..MaxHP. HP 80, MaxHP 100, damage 120 gives -40, clamped
            // to "0 / 100".
            int hpValue = Mathf.Clamp(_unit.HP - _damage, 0, _unit.MaxHP);
            PreHP.SetValue(hpValue, _unit.MaxHP);
            display_Assessment.text = $"{hpValue} / {_unit.MaxHP}";


            image_weak.gameObject.SetActive(_is_weak);

            UpdateInfo(_unit);
        }

        public override void Hide()
        {
            base.Hide();
            image_weak.gameObject.SetActive(false);
            att_back.SetActive(false);
            att_side.SetActive(false);
        }
    }
}
