/*
 * Skill button that shows a skill's icon, a cooldown fill and count, and a lock overlay. SetSkill
 * picks the state: no skill clears the cooldown and hides, and a skill without an item hides. Any
 * other skill fills in the icon and cooldown, turns on navigation and shows.
 */
using Fenratro.Resource;
using Fenratro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGSkillBtn : WGBtn
    {
        [SerializeField] private Image icon;
        [SerializeField] private Image mask;
        [SerializeField] private Image skill_lock;
        [SerializeField] private Text cooldown_label;

        public SkillData SkillData { get; private set; }

        protected override void Awake()
        {
            base.Awake();
        }

        public void SetSkill(SkillData _skill = null, bool _lock = false)
        {
            SkillData = _skill;
            if (_skill != null)
            {
                if (_skill.Item == null)
                {
                    Hide();
                }
                else
                {
                    UpdateSkill(_skill);
                    Show();
                }
            }
            else
            {
                // A cooldown of 0 out of 1 turns off the mask and label before hiding.
                OnCooldownChange(0, 1);
                Hide();
            }
            // The lock overlay follows _lock in every case, even when the button hides.
            if (skill_lock != null) skill_lock.gameObject.SetActive(_lock);
        }

        private void UpdateSkill(SkillData skill)
        {
            icon.sprite = skill.Item.Icon;
            icon.gameObject.SetActive(true);
            var input = gameObject.GetComponent<Controller.InputNavigation>();
            input.enabled = true;
            OnCooldownChange(skill.CurrentCD, skill.MaxCD);
        }

        public void OnCooldownChange(int cooldown, int maxColdown)
        {
            // The fill is the remaining share of the cooldown: 2 of 4 turns gives 0.5 and shows
            // "2", and a cooldown of 0 hides the mask and label. The float cast avoids integer
            // division, which would give 0.
            float per = cooldown / (float)maxColdown;
            if(mask != null)
            {
                mask.gameObject.SetActive(cooldown != 0);
                mask.fillAmount = per;
            }
            if(cooldown_label != null)
            {
                cooldown_label.gameObject.SetActive(cooldown != 0);
                cooldown_label.text = cooldown.ToString();
            }
        }

        /// <summary>
        /// Does not call the base Hide: the button object stays active while its navigation, icon
        /// and mask turn off.
        /// </summary>
        public override void Hide()
        {
            var input = gameObject.GetComponent<Controller.InputNavigation>();
            input.enabled = false;
            icon.gameObject.SetActive(false);
            mask.gameObject.SetActive(false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (SkillData != null)
            {
                SkillData = null;
            }
        }
    }
}
