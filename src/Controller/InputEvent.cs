using UnityEngine;

namespace Fenratro.Controller
{
    /// <summary>
    /// The device keys bound to one logical key; None marks an unused slot. A key with no binding
    /// yet has its main and sub slots, both unused.
    /// </summary>
    public class InputEvent
    {
        public KeyCode[] KeyCode = { UnityEngine.KeyCode.None, UnityEngine.KeyCode.None };
    }
}
