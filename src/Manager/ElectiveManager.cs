using System.Collections.Generic;

namespace Fenratro.Manager
{
    /// <summary>
    /// The electives taken; a course that is not repeatable stays in Triggered, so the elective
    /// form does not offer it again.
    /// </summary>
    public class ElectiveManager
    {
        public List<string> Triggered { get; set; } = new List<string>();

        /// <summary>
        /// Takes a course; one that is not repeatable is taken only once.
        /// </summary>
        public bool ConfirmElective(string id, bool isRepeat)
        {
            if (Triggered.Contains(id))
                return false;
            if (!isRepeat)
                Triggered.Add(id);
            return true;
        }
    }
}
