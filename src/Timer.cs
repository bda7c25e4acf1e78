using System;
using System.Collections.Generic;

namespace Fenratro
{
    /// <summary>
    /// A one-shot callback on the game clock of UpdaterManager, which fires due timers from
    /// TimeTable in order of their trigger time.
    /// </summary>
    public class Timer
    {
        /// <summary>
        /// The started timers, soonest first.
        /// </summary>
        public static readonly List<Timer> TimeTable = new List<Timer>();

        private readonly float duration;
        private readonly Action callback;

        /// <summary>
        /// The game time at which the timer fires.
        /// </summary>
        public float TriggedTime { get; private set; }

        public Timer(float duration, Action callback)
        {
            this.duration = duration;
            this.callback = callback;
        }

        /// <summary>
        /// Starts (or restarts) the countdown from the current game time.
        /// </summary>
        public void Start()
        {
            TimeTable.Remove(this);
            TriggedTime = (Game.Updater != null ? Game.Updater.CurrentTime : 0f) + duration;
            int index = TimeTable.FindIndex(t => t.TriggedTime > TriggedTime);
            TimeTable.Insert(index < 0 ? TimeTable.Count : index, this);
        }

        public void Stop()
        {
            TimeTable.Remove(this);
        }

        /// <summary>
        /// Leaves the table, then runs the callback.
        /// </summary>
        public void Invoke()
        {
            TimeTable.Remove(this);
            callback?.Invoke();
        }
    }
}
