using System;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Controller
{
    /// <summary>
    /// One device's bindings. Process polls the bound KeyCodes once a frame, reports key edges
    /// through KeyDown, KeyUp and KeyHeld, and fills the axes that InputManager forwards.
    /// </summary>
    public abstract class InputControl
    {
        public EnumArray<Key, InputEvent> Mapping;

        public Action<Key, InputType> KeyDown;
        public Action<Key, InputType> KeyUp;
        public Action<Key, InputType> KeyHeld;

        public Vector2 LeftAxis { get; protected set; }
        public Vector2 RightAxis { get; protected set; }
        public Vector2 DPadAxis { get; protected set; }
        public float ThirdAxis { get; protected set; }

        protected abstract InputType Type { get; }

        public virtual void Process()
        {
            if (Mapping == null)
                return;
            foreach (var pair in Mapping)
            {
                Key key = pair.Key;
                KeyCode[] codes = pair.Value?.KeyCode;
                if (codes == null)
                    continue;

                for (int i = 0; i < codes.Length; i++)
                {
                    if (codes[i] == KeyCode.None)
                        continue;
                    if (Input.GetKeyDown(codes[i]))
                        KeyDown?.Invoke(key, Type);
                    else if (Input.GetKeyUp(codes[i]))
                        KeyUp?.Invoke(key, Type);
                    else if (Input.GetKey(codes[i]))
                        KeyHeld?.Invoke(key, Type);
                }
            }
        }

        /// <summary>
        /// 1 while any KeyCode bound to the key is held, else 0.
        /// </summary>
        protected float Held(Key key)
        {
            KeyCode[] codes = Mapping?[key]?.KeyCode;
            if (codes == null)
                return 0;
            foreach (KeyCode code in codes)
            {
                if (code != KeyCode.None && Input.GetKey(code))
                    return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// Keyboard: the left axis comes from the Up, Down, Left and Right bindings.
    /// </summary>
    public class KeyboardInputControl : InputControl
    {
        protected override InputType Type => InputType.Keyboard;

        public override void Process()
        {
            base.Process();
            LeftAxis = new Vector2(Held(Key.Right) - Held(Key.Left), Held(Key.Up) - Held(Key.Down));
        }
    }

    /// <summary>
    /// Gamepad: its buttons come through the bindings; Sensitivity is the stick scale that the
    /// options set.
    /// </summary>
    public class JoystickInputControl : InputControl
    {
        public float Sensitivity = 1f;

        protected override InputType Type => InputType.Joystick;
    }

    public class Xbox360InputControl : JoystickInputControl
    {
    }

    public class PS4InputControl : JoystickInputControl
    {
    }
}
