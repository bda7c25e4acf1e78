/*
 * Turns skill and mantra data into introduction records for the martial-arts form view, and passes
 * null through to clear the panel. Target-area and range text come from string table entries.
 * Damage is predicted by the character that mapping points to. LevelToString maps a level number
 * to its localized text.
 */
using Fenratro.Data;

namespace Fenratro.UI
{
    public class CtrlFormMartialArts : CtrlFrom
    {
        private const string ringId = "SecondaryInterface0701";
        private const string lineId = "SecondaryInterface0702";
        private const string fanId = "SecondaryInterface0703";
        private const string ringGroupId = "SecondaryInterface0704";
        private const string ringAOEId = "SecondaryInterface0705";
        private const string selfId = "SecondaryInterface0706";
        private const string lineGroupId = "SecondaryInterface0708";

        /// <summary>
        /// Level ids pad to two digits: level 3 becomes Level_03 and level 12 stays Level_12.
        /// </summary>
        private const string levelId = "Level_{0:00}";

        protected UIFormMartialArts view;

        /// <summary>
        /// Must be set before UpdateSkillIntroduction runs, because its InfoId picks the character
        /// whose predicted damage is shown.
        /// </summary>
        protected CharacterMapping mapping;

        public CtrlFormMartialArts(UIFormMartialArts view)
        {
            this.view = view;
        }

        public void UpdateSkillIntroduction(SkillData skill)
        {
            if (skill != null)
            {
                string targetDescription = string.Empty;
                // LineCharge shares the Line text. Any area without a case leaves the target
                // description empty.
                switch (skill.Item.TargetArea)
                {
                    case TargetArea.LineGroup:
                        targetDescription = Data.Get<StringTable>(lineGroupId).Text;
                        break;
                    case TargetArea.LineCharge:
                    case TargetArea.Line:
                        targetDescription = Data.Get<StringTable>(lineId).Text;
                        break;
                    case TargetArea.Fan:
                        targetDescription = Data.Get<StringTable>(fanId).Text;
                        break;
                    case TargetArea.Ring:
                        // A ring with a positive AOE uses the AOE text formatted with that value;
                        // otherwise it uses the plain ring text.
                        if (skill.Item.AOE > 0)
                        {
                            targetDescription = Data.Get<StringTable>(ringAOEId).Text;
                            targetDescription = string.Format(targetDescription, skill.Item.AOE);
                        }
                        else
                        {
                            targetDescription = Data.Get<StringTable>(ringId).Text;
                        }

                        break;
                    case TargetArea.RingGroup:
                        targetDescription = Data.Get<StringTable>(ringGroupId).Text;
                        break;
                }

                var character = GameData.Character[mapping.InfoId];

                SkillsIntroductionInfo skillsIntroductionInfo = new SkillsIntroductionInfo();
                skillsIntroductionInfo.Name = skill.Item.Name;
                skillsIntroductionInfo.Icon = skill.Item.Icon;
                skillsIntroductionInfo.Hurt = character.GetPredictionDamage(skill).ToString();
                // When both the minimum and maximum range are zero, the selfId text is shown.
                // Otherwise the range reads like "1 - 3" for MinRange 1 and MaxRange 3.
                if (skill.Item.MinRange == 0 && skill.Item.MaxRange == 0)
                {
                    skillsIntroductionInfo.Range = Data.Get<StringTable>(selfId).Text;
                }
                else
                {
                    skillsIntroductionInfo.Range = $"{skill.Item.MinRange} - {skill.Item.MaxRange}";
                }

                skillsIntroductionInfo.Area = targetDescription;
                skillsIntroductionInfo.CD = skill.MaxCD.ToString();
                // The MP field is filled from the item's RequestAP, and both description fields
                // take the same item description.
                skillsIntroductionInfo.RequestMP = skill.Item.RequestAP;
                skillsIntroductionInfo.EffectDescription = skill.Item.Description;
                skillsIntroductionInfo.Description = skill.Item.Description;
                view.UpdateSkillIntroduction(skillsIntroductionInfo);
            }
            else
            {
                view.UpdateSkillIntroduction(null);
            }
        }

        public void UpdateMantraIntroduction(MantraData mantra, bool lightBackground = false)
        {
            if (mantra != null)
            {
                MantraIntroductionInfo mantraIntroductionInfo = new MantraIntroductionInfo();
                mantraIntroductionInfo.Name = mantra.Item.Name;
                mantraIntroductionInfo.Icon = mantra.Item.Icon;

                // Only the run-effect text receives the lightBackground flag.
                mantraIntroductionInfo.RunEffect = mantra.GetRunEffectDescription(lightBackground);
                mantraIntroductionInfo.PracticeEffect = mantra.GetPracticeEffectDescription();

                mantraIntroductionInfo.Description = mantra.Item.Description;
                view.UpdateMantraIntroduction(mantraIntroductionInfo);
            }
            else
            {
                view.UpdateMantraIntroduction(null);
            }
        }

        protected string LevelToString(int level)
        {
            var id = string.Format(levelId, level);
            return Data.Get<StringTable>(id).Text;
        }
    }
}
