/*
 * Martial arts info form that shows one introduction at a time, for either a skill or a mantra:
 * filling one panel hides the other. The CtrlFormMartialArts controller is created on the first
 * Show and kept after that.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class UIFormMartialArts : UIForm
    {

        [SerializeField]
        private WGSkillsIntroduction skillsIntroduction;

        [SerializeField]
        private WGMantraIntroduction mantraIntroduction;

        protected CtrlFormMartialArts controller;

        public override void Show()
        {
            if (controller == null)
            {
                controller = new CtrlFormMartialArts(this);
            }
            base.Show();
        }

        public void UpdateSkillIntroduction(SkillsIntroductionInfo skillsIntroductionInfo)
        {
            skillsIntroduction.UpdateWidget(skillsIntroductionInfo);
            mantraIntroduction.Hide();
        }

        public void UpdateMantraIntroduction(MantraIntroductionInfo mantraIntroductionInfo)
        {
            mantraIntroduction.UpdateWidget(mantraIntroductionInfo);
            skillsIntroduction.Hide();
        }
    }
}
