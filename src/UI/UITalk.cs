using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// Data for one spoken line shown by the talk view.
    /// </summary>
    public class MessageInfo
    {
        public Sprite HalfProtrait;
        public string FullName;
        public string Message;
    }

    /// <summary>
    /// Data for the answer choices together with the player's portrait.
    /// </summary>
    public class OptionInfo
    {
        public Sprite PlayerHalfProtrait;
        public List<string> Options = new List<string>();
    }
}
