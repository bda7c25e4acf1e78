using System.ComponentModel;
using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// The resident date: the year, the round and the time of day of the game's calendar, kept up
    /// to date as the round changes.
    /// </summary>
    public class UIDate : UIForm
    {
        public const string DateFormat = "DateFormat";

        public WGText Date;

        public override void Show()
        {
            base.Show();
            Game.GameData.Round.PropertyChanged -= OnRoundChange;
            Game.GameData.Round.PropertyChanged += OnRoundChange;
            UpdateDate();
        }

        public override void Hide()
        {
            Game.GameData.Round.PropertyChanged -= OnRoundChange;
            base.Hide();
        }

        private void OnRoundChange(object sender, PropertyChangedEventArgs e) => UpdateDate();

        private void UpdateDate()
        {
            var round = Game.GameData.Round;
            Date.Text = string.Format(Game.Data.Get<StringTable>(DateFormat)?.Text ?? "{0} {1} {2}",
                round.CurrentYear, round.CurrentRound, round.CurrentTime);
        }
    }
}
