/*
 * Shows a course panel. UpdateWidget fills the condition line, one slot per skill text from the
 * info's learnable skills, and the teacher's name and portrait. It also colours the condition by
 * whether it passes. The course description is kept and sent to a scrolling text.
 * UpdateDescription later sends it again with the stats of one learnable skill appended.
 * CourseIntroductionInfo carries the data, with fixed slots where null means empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fenratro.Data;

namespace Fenratro.UI
{
    public class WGCourseIntroduction : UIWidget
    {
        /// <summary>
        /// Non-null learnable skills in slot order, rebuilt by each UpdateWidget. UpdateDescription
        /// indexes this list, not the slots.
        /// </summary>
        private List<Skill> LearnSkills = new List<Skill>();
        /// <summary>
        /// Processed course description, reused as the head of every UpdateDescription message.
        /// </summary>
        private string courseIntroduction = String.Empty;

        private const string ringId = "SecondaryInterface0701";
        private const string lineId = "SecondaryInterface0702";
        private const string fanId = "SecondaryInterface0703";
        private const string ringGroupId = "SecondaryInterface0704";
        private const string ringAOEId = "SecondaryInterface0705";
        private const string selfId = "SecondaryInterface0706";
        private const string lineGroupId = "SecondaryInterface0708";
        private const string skillPowerId = "SecondaryInterface1402";
        private const string skillRangeId = "SecondaryInterface1403";
        private const string skillAreaId = "SecondaryInterface1404";
        private const string skillMaxCDId = "SecondaryInterface1405";
        private const string skillEffectId = "SecondaryInterface1406";

        [SerializeField] WGText condition;
        [SerializeField] GameObject[] skillGo;
        [SerializeField] WGText[] skills;
        [SerializeField] WGText[] mps;
        [SerializeField] WGPaoMaDengText description;
        [SerializeField] WGText teacherName;
        [SerializeField] WGImage teacherProtrait;
        [SerializeField] Color conditionPass;
        [SerializeField] Color conditionFail;

        public void UpdateWidget(CourseIntroductionInfo courseIntroductionInfo)
        {
            // A null info leaves the panel unchanged.
            if (courseIntroductionInfo == null) return;

            condition.Text = courseIntroductionInfo.ConditionDescription;

            LearnSkills.Clear();
            courseIntroduction = String.Empty;

            // Empty slots are hidden and skipped, so LearnSkills stays compact. For example, slots
            // [null, A, B] give LearnSkills [A, B], and UpdateDescription(0) then describes A.
            for(int n = 0; n < skills.Length; n++)
            {
                if (courseIntroductionInfo.learnableSkills[n] == null)
                {
                    skillGo[n].SetActive(false);
                }
                else
                {
                    skillGo[n].SetActive(true);
                    LearnSkills.Add(courseIntroductionInfo.learnableSkills[n]);
                    skills[n].Text = courseIntroductionInfo.learnableSkills[n].Name;
                    mps[n].Text = courseIntroductionInfo.learnableSkills[n].RequestAP.ToString();
                }
            }

            courseIntroduction = Utility.StringTool.Replace(courseIntroductionInfo.Description, true);
            // Shows the plain course text right away, before any skill is picked.
            UpdateCourseDescription();
            teacherName.Text = courseIntroductionInfo.TeacherName;
            teacherProtrait.Sprite = courseIntroductionInfo.TeacherProtrait;

            condition.Color = courseIntroductionInfo.IsConditionPass ? conditionPass : conditionFail;
        }

        public void UpdateDescription(int index)
        {
            string text = String.Empty;

            text += courseIntroduction + "\n\n";

            // An index beyond the compacted list leaves only the course text. For example, with
            // two skills, index 2 shows just the description.
            if (LearnSkills.Count - 1 >= index)
            {
                CharacterInfoData mc = Game.GameData.Character[GameConfig.Player];
                string area = String.Empty;
                // The area label is chosen as in the ability tip. Line and LineCharge share a
                // label, a Ring with AOE above zero formats the AOE into its template, and
                // unlisted areas leave the label blank.
                switch (LearnSkills[index].TargetArea)
                {
                    case TargetArea.LineGroup:
                        area = Data.Get<StringTable>(lineGroupId).Text;
                        break;

                    case TargetArea.Line:
                    case TargetArea.LineCharge:
                        area = Data.Get<StringTable>(lineId).Text;
                        break;

                    case TargetArea.Fan:
                        area = Data.Get<StringTable>(fanId).Text;
                        break;

                    case TargetArea.Ring:
                        if (LearnSkills[index].AOE > 0)
                        {
                            area = Data.Get<StringTable>(ringAOEId).Text;
                            area = String.Format(area, LearnSkills[index].AOE);
                        }
                        else
                        {
                            area = Data.Get<StringTable>(ringId).Text;
                        }
                        break;

                    case TargetArea.RingGroup:
                        area = Data.Get<StringTable>(ringGroupId).Text;
                        break;
                }

                // Power is predicted for the player on a throwaway SkillData fixed at level 10 of
                // 10.
                SkillData tempSd = new SkillData() { CharacterId = GameConfig.Player, Id = LearnSkills[index].Id, MaxLevel = 10, Level = 10 };
                text += Data.Get<StringTable>(skillPowerId).Text + "  " + mc.GetPredictionDamage(tempSd).ToString() + "\n";
                // A range of 0 to 0 prints the self label instead of "min - max".
                if (LearnSkills[index].MinRange == 0 && LearnSkills[index].MaxRange == 0)
                {
                    text += Data.Get<StringTable>(skillRangeId).Text + "  " + Data.Get<StringTable>(selfId).Text + "\n";
                }
                else
                {
                    text += Data.Get<StringTable>(skillRangeId).Text + "  " + LearnSkills[index].MinRange + " - " + LearnSkills[index].MaxRange + "\n";
                }
                text += Data.Get<StringTable>(skillAreaId).Text + "  " + area + "\n";
                text += Data.Get<StringTable>(skillMaxCDId).Text + "  " + LearnSkills[index].MaxCD.ToString() + "\n";

                text += "\n" + LearnSkills[index].Description;
            }

            // Each call hands the whole composed text to the scrolling text as one message.
            description.AddMessage(text);
        }

        public void UpdateCourseDescription()
        {
            description.AddMessage(courseIntroduction);
        }
    }

    /// <summary>
    /// Input for UpdateWidget. learnableSkills starts with three null slots; each is filled with a
    /// skill or left null for an empty slot.
    /// </summary>
    public class CourseIntroductionInfo
    {
        public string ConditionDescription;
        public Skill[] learnableSkills = new Skill[3];
        public string Description;
        public string TeacherName;
        public Sprite TeacherProtrait;
        public bool IsConditionPass;
    }
}
