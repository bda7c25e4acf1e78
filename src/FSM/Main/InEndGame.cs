using System;
using System.Collections.Generic;
using Fenratro.UI;

namespace Fenratro.FSM.Main
{
    /// <summary>
    /// An ending: its videos play one after another in the theater, each with its music; then the
    /// given cinematic follows, or without one play goes back to the title.
    /// </summary>
    public class InEndGame : MainState
    {
        private EndGameEventArgs args;

        private int index;

        protected override void OnEnable()
        {
            args = fsm.eventArgs as EndGameEventArgs;
            index = 0;
            UI.HideAll();
            PlayerPause();
            PlayNext();
        }

        private void PlayNext()
        {
            if (args == null || index >= args.Endings.Count)
            {
                UI.Hide<UITheater>();
                Finish();
                return;
            }

            if (index < args.Musics.Count && !string.IsNullOrEmpty(args.Musics[index]))
                Game.MusicPlayer.ChangeMusic(args.Musics[index], 1);
            UI.Open<UITheater>().PlayVideo(args.Endings[index++], PlayNext);
        }

        private void Finish()
        {
            if (string.IsNullOrEmpty(args?.CinematicId))
                SendEvent("FINISHED");
            else
                SendEvent("CINEMATIC", new CinematicEventArgs { CinematicId = args.CinematicId });
        }
    }

    /// <summary>
    /// The ENDGAME event's arguments: the ending videos, their musics and the cinematic after them.
    /// </summary>
    public class EndGameEventArgs : EventArgs
    {
        public List<string> Endings { get; } = new List<string>();

        public List<string> Musics { get; } = new List<string>();

        public string CinematicId { get; set; }
    }
}
