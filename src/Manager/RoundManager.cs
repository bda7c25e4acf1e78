using System.ComponentModel;
using Fenratro.Data;
using MessagePack;
using Newtonsoft.Json;

namespace Fenratro.Manager
{
    /// <summary>
    /// The calendar of a game. A year has RoundsPerYear rounds, and a round passes through the
    /// times of TimeType from Day to Night; each step adds one to TotalTime. The weather of a round
    /// comes from its row of Round.txt (keyed by the round's number), Sunny when it has none.
    /// Every change raises PropertyChanged.
    /// </summary>
    public class RoundManager : INotifyPropertyChanged
    {
        public const int RoundsPerYear = 24;

        private int currentRound = 1;
        private int currentTime = (int)TimeType.Day;
        private int currentWeather = (int)WeatherType.Sunny;
        private TimeStage currentStage = TimeStage.None;
        private int totalTime;

        public event PropertyChangedEventHandler PropertyChanged;

        public int CurrentRound
        {
            get => currentRound;
            set => Set(ref currentRound, value, nameof(CurrentRound));
        }

        /// <summary>
        /// The number of a TimeType.
        /// </summary>
        public int CurrentTime
        {
            get => currentTime;
            set => Set(ref currentTime, value, nameof(CurrentTime));
        }

        /// <summary>
        /// The number of a WeatherType.
        /// </summary>
        public int CurrentWeather
        {
            get => currentWeather;
            set => Set(ref currentWeather, value, nameof(CurrentWeather));
        }

        public TimeStage CurrentStage
        {
            get => currentStage;
            set
            {
                if (currentStage == value) return;
                currentStage = value;
                OnPropertyChanged(nameof(CurrentStage));
            }
        }

        /// <summary>
        /// Steps of time gone since the game began.
        /// </summary>
        public int TotalTime
        {
            get => totalTime;
            set => Set(ref totalTime, value, nameof(TotalTime));
        }

        [IgnoreMember]
        [JsonIgnore]
        public int CurrentYear => (CurrentRound - 1) / RoundsPerYear + 1;

        /// <summary>
        /// The row of the current round, or null.
        /// </summary>
        [IgnoreMember]
        [JsonIgnore]
        public Round Round => Game.Data?.Get<Round>(CurrentRound.ToString());

        /// <summary>
        /// The first day of a new game.
        /// </summary>
        public void StartNewGame()
        {
            TotalTime = 0;
            BeginRound(1);
        }

        /// <summary>
        /// Moves to the next time of the round, or to the next round after its last time.
        /// </summary>
        public void NextTime()
        {
            if (CurrentTime >= (int)TimeType.Night)
            {
                NextRound();
                return;
            }
            TotalTime++;
            CurrentTime++;
        }

        /// <summary>
        /// Begins the next round at its first time.
        /// </summary>
        public void NextRound()
        {
            TotalTime++;
            BeginRound(CurrentRound + 1);
        }

        private void BeginRound(int round)
        {
            CurrentRound = round;
            CurrentTime = (int)TimeType.Day;
            CurrentWeather = (int)(Round?.WeatherType ?? WeatherType.Sunny);
            CurrentStage = TimeStage.Begin;
        }

        private void Set(ref int field, int value, string name)
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged(name);
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
