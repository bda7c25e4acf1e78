/*
 * Shows the chosen book's icon, name, description, reading progress and condition, or hides itself
 * for a null info.
 */
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// Introduction of the chosen book; a null info hides it.
    /// </summary>
    public class WGBookIntroduction : UIWidget
    {
        [SerializeField] private WGImage icon;
        [SerializeField] private WGText bookName;
        [SerializeField] private WGText description;
        [SerializeField] private WGText progress;
        [SerializeField] private WGText condition;

        public void UpdateWidget(BookIntroductionInfo info)
        {
            if (info == null)
            {
                Hide();
                return;
            }
            Show();
            icon.Sprite = info.Icon;
            bookName.Text = info.Name;
            description.Text = info.Description;
            // Reading progress as current over max, for example "2/5" after two of five readings.
            progress.Text = $"{info.CurrentReadTime}/{info.MaxReadTime}";
            condition.Text = info.ConditionDescription;
        }
    }
}
