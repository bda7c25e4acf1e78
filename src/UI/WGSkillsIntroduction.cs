/*
 * Fills a skill introduction panel from a SkillsIntroductionInfo, or hides the panel when given
 * null. Each serialized widget is optional, and any left unassigned is skipped. The effect
 * description is passed to the scrolling text widget through AddMessage rather than assigned.
 * RequestMP is the only numeric field and is turned into text with ToString.
 */
using System;
using UnityEngine;
using Fenratro.UI;

namespace Fenratro.UI
{
    public class WGSkillsIntroduction : UIWidget
    {
        [SerializeField]
        WGImage icon;
        [SerializeField]
        WGText name;
        [SerializeField]
        WGText hurt;
        [SerializeField]
        WGText range;
        [SerializeField]
        WGText area;
        [SerializeField]
        WGText cD;
        [SerializeField]
        WGText requestMP;
        [SerializeField]
        WGPaoMaDengText effectDescription;
        [SerializeField]
        WGText description;

        public void UpdateWidget(SkillsIntroductionInfo skillsIntroductionInfo) {
            if (skillsIntroductionInfo != null)
            {
                if (icon != null)
                    icon.Sprite = skillsIntroductionInfo.Icon;
                if (name != null)
                    name.Text = skillsIntroductionInfo.Name;
                if (hurt != null)
                    hurt.Text = skillsIntroductionInfo.Hurt;
                if (range != null)
                    range.Text = skillsIntroductionInfo.Range;
                if (area != null)
                    area.Text = skillsIntroductionInfo.Area;
                if (cD != null)
                    cD.Text = skillsIntroductionInfo.CD;
                // The effect text is handed over through AddMessage instead of being set as Text
                // like the other fields.
                if (effectDescription != null)
                    effectDescription.AddMessage(skillsIntroductionInfo.EffectDescription);
                if (description != null)
                    description.Text = skillsIntroductionInfo.Description;
                if (requestMP != null)
                    requestMP.Text = skillsIntroductionInfo.RequestMP.ToString();

                Show();
            }
            else {
                Hide();
            }
        }
    }

    /// <summary>
    /// Data for one skill panel. Every field except RequestMP is shown exactly as given.
    /// </summary>
    public class SkillsIntroductionInfo {
        public Sprite Icon;
        public string Name;
        public string Hurt;
        public string Range;
        public string Area;
        public string CD;
        public int RequestMP;
        public string EffectDescription;
        public string Description;
    }
}
