/*
 * Fills an introduction widget from a MixedStudyIntroductionInfo and shows it, or hides it when
 * given null.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class WGMixedStudyIntroduction : UIWidget
    {
        [SerializeField]
        private WGImage icon;
        [SerializeField]
        private WGText name;
        [SerializeField]
        private WGText description;
        [SerializeField]
        private WGText readEffect;

        /// <summary>
        /// Each field is written only if its widget is assigned in the inspector, so partial
        /// layouts work. Show runs after all fields are set.
        /// </summary>
        public void UpdateWidget(MixedStudyIntroductionInfo readIntroductionInfo)
        {
            if (readIntroductionInfo != null)
            {
                if(icon != null)
                    icon.Sprite = readIntroductionInfo.Icon;

                if (name != null)
                    name.Text = readIntroductionInfo.Name;

                if (description != null)
                    description.Text = readIntroductionInfo.Description;

                if (readEffect != null)
                    readEffect.Text = readIntroductionInfo.ReadEffect;

                Show();
            }
            else
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// Plain data carrier; each field feeds the widget of the same role.
    /// </summary>
    public class MixedStudyIntroductionInfo
    {
        public Sprite Icon;

        public string Name;

        public string ReadEffect;

        public string Description;
    }
}
