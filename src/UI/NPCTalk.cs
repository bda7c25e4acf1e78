using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// A line said by the NPC beside a facility form (the librarian of the reading form): who
    /// says it and what.
    /// </summary>
    public class NPCTalk
    {
        public Sprite Protrait;
        public string Name;
        public string Talk;
    }
}
