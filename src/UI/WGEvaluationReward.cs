/*
 * Reward row widget; UpdateWidget sets the shown icon sprite and the caption text in one call.
 */
using Fenratro.Data;
using Fenratro.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGEvaluationReward : UIWidget
    {
        [SerializeField] private WGImage icon;
        [SerializeField] private WGText content;

        public void UpdateWidget(Sprite icon, string content)
        {
            this.icon.Sprite = icon;
            this.content.Text = content;
        }
    }
}
