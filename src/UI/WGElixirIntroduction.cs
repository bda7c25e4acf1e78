/*
 * Item introduction panel that adds held count, money and talk lines to the base props
 * introduction.
 */
using Fenratro.Controller;
using Fenratro.Resource;
using Fenratro.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGElixirIntroduction : WGPropsIntroduction
    {
        [SerializeField] private WGText holdCount;
        [SerializeField] private WGText hasMoney;
        [SerializeField] private WGText talk;

        public void UpdateWidget(ElixirIntroductionInfo elixirIntroductionInfo)
        {
            // A null info leaves the panel unchanged; the base fills the shared fields first.
            if (elixirIntroductionInfo == null) return;
            base.UpdateWidget(elixirIntroductionInfo);

            // Each extra text is overwritten only when its value is non-null, so a null value
            // keeps the earlier text.
            if (elixirIntroductionInfo.HoldCount != null) holdCount.Text = elixirIntroductionInfo.HoldCount;
            if (elixirIntroductionInfo.HasMoney != null) hasMoney.Text = elixirIntroductionInfo.HasMoney;
            if (elixirIntroductionInfo.TeacherTalk != null) talk.Text = elixirIntroductionInfo.TeacherTalk;
        }

    }

    /// <summary>
    /// Extra texts for the elixir panel, passed in already formatted as strings.
    /// </summary>
    public class ElixirIntroductionInfo : PropsIntroductionInfo
    {
        public string HoldCount, HasMoney, TeacherTalk;
    }
}
