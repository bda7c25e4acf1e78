using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// The chosen book of the reading form: what it is, how far it has been read, and what
    /// reading it needs.
    /// </summary>
    public class BookIntroductionInfo
    {
        public Sprite Icon;
        public string Name;
        public string Description;
        public int CurrentReadTime;
        public int MaxReadTime;
        public string ConditionDescription;
    }
}
