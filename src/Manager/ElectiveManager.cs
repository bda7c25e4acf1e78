using System.Collections.Generic;

namespace Fenratro.Manager
{
    /// <summary>
    /// The electives taken, in order; Current is the course of this period.
    /// </summary>
    public class ElectiveManager
    {
        public List<string> Triggered { get; set; } = new List<string>();

        public string Current { get; set; } = string.Empty;

        /// <summary>
        /// Takes a course for the period; one that is not repeatable is taken only once.
        /// </summary>
        public bool ConfirmElective(string id, bool isRepeat)
        {
            if (!isRepeat && Triggered.Contains(id))
                return false;
            Triggered.Add(id);
            Current = id;
            return true;
        }
    }
}
