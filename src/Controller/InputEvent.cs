using UnityEngine;

namespace Fenratro.Controller
{
    /// <summary>
    /// The device keys bound to one logical key; None marks an unused slot.
    /// </summary>
    public class InputEvent
    {
        public KeyCode[] KeyCode;
    }
}
