using System.Collections.Generic;

namespace Fenratro.Manager
{
    /// <summary>
    /// The game's event flags by name, each with a number; a flag that was never set is absent.
    /// </summary>
    public class FlagManager : Dictionary<string, int>
    {
        /// <summary>
        /// The flag's number, 0 when it is absent.
        /// </summary>
        public int GetFlag(string name) => name != null && TryGetValue(name, out int value) ? value : 0;

        public void SetFlag(string name, int value) => this[name] = value;
    }
}
