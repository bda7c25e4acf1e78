using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Fenratro.Manager
{
    /// <summary>
    /// State of the quests: which were triggered, which run in each kind's slot, how often each
    /// was passed, and which kind the screen tracks.
    /// </summary>
    public class QuestManager : INotifyPropertyChanged
    {
        /// <summary>
        /// The slots of running quests; the number indexes InProgress.
        /// </summary>
        public enum QuestKind
        {
            None = 0,
            Mainline = 1,
            Commission = 2
        }

        private QuestKind trackedKind = QuestKind.None;

        public event PropertyChangedEventHandler PropertyChanged;

        public HashSet<string> Triggered { get; set; } = new HashSet<string>();

        /// <summary>
        /// The quest running in each kind's slot (null: none).
        /// </summary>
        public string[] InProgress { get; set; } = new string[3];

        /// <summary>
        /// How many times each quest was passed.
        /// </summary>
        public Dictionary<string, int> Passed { get; set; } = new Dictionary<string, int>();

        public QuestKind TrackedKind
        {
            get => trackedKind;
            set
            {
                if (trackedKind == value) return;
                trackedKind = value;
                OnPropertyChanged(nameof(TrackedKind));
            }
        }

        public bool IsTriggered(string id) => id != null && Triggered.Contains(id);

        public bool IsInProgress(string id) => id != null && InProgress.Contains(id);

        public bool IsPassed(string id) => id != null && Passed.ContainsKey(id);

        /// <summary>
        /// Passes of the quests whose id contains the given text.
        /// </summary>
        public int GetCompleteQuestCount(string id)
        {
            return Passed.Where(x => id == null || x.Key.Contains(id)).Sum(x => x.Value);
        }

        /// <summary>
        /// Starts a quest in its kind's slot (replacing the one there) and tracks that kind.
        /// </summary>
        public void Start(string id, QuestKind kind)
        {
            Triggered.Add(id);
            InProgress[(int)kind] = id;
            TrackedKind = kind;
            OnPropertyChanged(nameof(InProgress));
        }

        /// <summary>
        /// Ends a running quest as passed.
        /// </summary>
        public void Pass(string id)
        {
            Passed[id] = Passed.TryGetValue(id, out int count) ? count + 1 : 1;
            End(id);
        }

        /// <summary>
        /// Ends a running quest without passing it; when it was the tracked one, another running
        /// quest's kind is tracked.
        /// </summary>
        public void End(string id)
        {
            for (int i = 0; i < InProgress.Length; i++)
            {
                if (InProgress[i] == id)
                    InProgress[i] = null;
            }
            if (TrackedKind != QuestKind.None && InProgress[(int)TrackedKind] == null)
                TrackedKind = (QuestKind)Math.Max(0, Array.FindIndex(InProgress, x => x != null));
            OnPropertyChanged(nameof(InProgress));
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
