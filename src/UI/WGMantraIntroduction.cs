/*
 * Fills the introduction panel from a MantraIntroductionInfo and hides the panel when given null.
 */
using UnityEngine;

namespace Fenratro.UI
{/// <summary>
 /// 武功介绍
 /// </summary>
    public class WGMantraIntroduction : UIWidget
    {
        [SerializeField] WGImage icon;
        [SerializeField] WGText name;    //名称
        [SerializeField] WGText description;         //等级描述
        [SerializeField] WGPaoMaDengText runEffect;      //被动功效描述
        [SerializeField] WGText practiceEffect;          //修练效果描述

        /// <summary>
        /// 更新介绍内容，无资料时隐藏
        /// </summary>
        /// <param name="mantraIntroductionInfo"></param>
        public void UpdateWidget(MantraIntroductionInfo mantraIntroductionInfo)
        {
            if (mantraIntroductionInfo != null)
            {


                // Each widget is null-checked, so the panel still fills when some of them are not
                // assigned.
                if (icon != null) icon.Sprite = mantraIntroductionInfo.Icon;
                if (name != null) name.Text = mantraIntroductionInfo.Name;
                if (description != null) description.Text = mantraIntroductionInfo.Description;
                // runEffect receives its text through AddMessage, while the other texts are set
                // through Text.
                if (runEffect != null) runEffect.AddMessage(mantraIntroductionInfo.RunEffect);
                if (practiceEffect != null) practiceEffect.Text = mantraIntroductionInfo.PracticeEffect;




                Show();
            }
            else
            {
                Hide();

            }
        }
    }

    /// <summary>
    /// 介绍信息块
    /// </summary>
    public class MantraIntroductionInfo
    {
        /// <summary>
        /// Plain data for UpdateWidget; passing a null instance hides the panel instead.
        /// </summary>
        public Sprite Icon;
        public string Name;
        public string RunEffect;
        public string PracticeEffect;
        public string Description;

    }


}
