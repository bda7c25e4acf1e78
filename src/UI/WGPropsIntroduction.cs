/*
 * Fills an item description panel from a PropsIntroductionInfo, or shows an empty placeholder when
 * given null. Each serialized reference is null-checked, so a prefab may leave any of them unset.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class WGPropsIntroduction : UIWidget
    {
        [SerializeField]
        private WGText propsName;

        [SerializeField]
        private WGImage propsCategory;

        [SerializeField]
        private WGText description;

        [SerializeField]
        private WGText effectDescription;

        [SerializeField]
        private WGText conditionDescription;

        [SerializeField]
        private GameObject empty;
        public void UpdateWidget(PropsIntroductionInfo propsIntroductionInfo)
        {
            // With data, the widget itself is shown and the placeholder hidden. The category
            // image's GameObject is reactivated, and each text and the category sprite are
            // replaced.
            if(propsIntroductionInfo != null)
            {
                Show();
                if (empty != null) empty.SetActive(false);
                if(propsName != null)propsName.Text = propsIntroductionInfo.PropsName;
                if (propsCategory != null)
                {
                    propsCategory.gameObject.SetActive(true);
                    propsCategory.Sprite = propsIntroductionInfo.PropsCategory;
                }
                if (description != null)description.Text = propsIntroductionInfo.Description;
                if (effectDescription != null)effectDescription.Text = propsIntroductionInfo.EffectDescription;
                if (conditionDescription != null)conditionDescription.Text = propsIntroductionInfo.ConditionDescription;
            }
            else
            {
                // Without data, the category GameObject is deactivated, the placeholder activated
                // and each child widget hidden; the widget itself keeps its current visibility.
                if (propsCategory != null)propsCategory.gameObject.SetActive(false);
                if (empty != null) empty.SetActive(true);
                if (propsName != null)propsName.Hide();
                if (propsCategory != null) propsCategory.Hide();
                if (description != null)description.Hide();
                if (effectDescription != null)effectDescription.Hide();
                if (conditionDescription != null)conditionDescription.Hide();
            }
        }
    }

    /// <summary>
    /// Values copied into the panel by UpdateWidget: a name, a category icon and three description
    /// texts, none of them validated.
    /// </summary>
    public class PropsIntroductionInfo
    {
        public string PropsName;
        public Sprite PropsCategory;
        public string Description;
        public string EffectDescription;
        public string ConditionDescription;
    }
}
