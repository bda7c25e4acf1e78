using Fenratro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// The loading screen: a bar that the loading state fills, and a tip drawn from the string
    /// table's loading tips.
    /// </summary>
    public class UILoading : UIForm
    {
        public const string TipFormat = "LoadingTip{0:00}";

        public const int TipCount = 3;

        public Slider Progress;

        public WGText Tip;

        public override void Show()
        {
            base.Show();
            Progress.value = 0;
            Tip.Text = RandomTip();
        }

        public void SetProgress(float value)
        {
            Progress.value = value;
        }

        public static string RandomTip()
        {
            return Game.Data.Get<StringTable>(string.Format(TipFormat, Random.Range(1, TipCount + 1)))?.Text;
        }
    }
}
