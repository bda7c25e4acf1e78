// Stand-in for UnityEngine.Input (Unity engine): answers from keys queued by the host (Host.PressKey):
// a key goes down in the next frame and up in the frame after.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly List<KeyCode> s_Queue = new List<KeyCode>();
        static string s_InputString = "";

        /// <summary>
        /// Fixed table of six buttons; Unity reads button names and their keys from the project's
        /// Input Manager settings, so a button added or renamed there throws ArgumentException
        /// here.
        /// </summary>
        static readonly Dictionary<string, KeyCode[]> s_Buttons = new Dictionary<string, KeyCode[]>
        {
            ["Submit"] = new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.JoystickButton0 },
            ["Cancel"] = new[] { KeyCode.Escape, KeyCode.JoystickButton1 },
            ["Jump"] = new[] { KeyCode.Space, KeyCode.JoystickButton3 },
            ["Fire1"] = new[] { KeyCode.LeftControl, KeyCode.Mouse0, KeyCode.JoystickButton0 },
            ["Fire2"] = new[] { KeyCode.LeftAlt, KeyCode.Mouse1, KeyCode.JoystickButton1 },
            ["Fire3"] = new[] { KeyCode.LeftShift, KeyCode.Mouse2, KeyCode.JoystickButton2 },
        };

        internal static void QueuePress(KeyCode key) => s_Queue.Add(key);
        /// <summary>Keys still to go down or up.</summary>
        internal static bool Pending => s_Queue.Count > 0 || s_Held.Count > 0;

        /// <summary>
        /// Start of a frame: last frame's keys go up, queued keys go down (one press per key per
        /// frame); a key pressed again in the frame after it went down stays held instead.
        /// </summary>
        internal static void BeginFrame()
        {
            s_Down.Clear(); s_Up.Clear();
            foreach (var k in s_Held) s_Up.Add(k);
            s_Held.Clear();
            var sb = new StringBuilder();
            for (int i = 0; i < s_Queue.Count; i++)
            {
                var k = s_Queue[i];
                if (s_Up.Remove(k)) { s_Queue.RemoveAt(i--); s_Held.Add(k); continue; }
                if (s_Down.Contains(k) || s_Held.Contains(k)) continue;
                s_Queue.RemoveAt(i--);
                s_Held.Add(k); s_Down.Add(k);
                // Only letters (always lower case, since the A to Z codes are 97 to 122), digits
                // and space become text, with Return and KeypadEnter as '\n' and Backspace as
                // '\b'; Unity's inputString holds the characters the keyboard really typed,
                // including upper case and punctuation.
                if (k >= KeyCode.A && k <= KeyCode.Z || k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9 || k == KeyCode.Space) sb.Append((char)k);
                else if (k == KeyCode.Return || k == KeyCode.KeypadEnter) sb.Append('\n');
                else if (k == KeyCode.Backspace) sb.Append('\b');
            }
            s_InputString = sb.ToString();
        }

        internal static void Reset()
        {
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Queue.Clear(); s_InputString = "";
            mousePosition = Vector3.zero;
        }

        static KeyCode ToKey(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
            }
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (name.StartsWith("[") && name.Length == 3 && char.IsDigit(name[1])) return KeyCode.Keypad0 + (name[1] - '0');
            if (Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k)) return k;
            throw new ArgumentException($"Input Key named: {name} is unknown");
        }

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        public static bool anyKeyDown => s_Down.Count > 0;
        static bool Any(string button, HashSet<KeyCode> set)
        {
            if (!s_Buttons.TryGetValue(button, out var keys)) throw new ArgumentException($"Input Button {button} is not setup.");
            foreach (var k in keys) if (set.Contains(k)) return true;
            return false;
        }

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Always an empty array; Unity lists the joysticks that are connected.
        /// </summary>
        public static string[] GetJoystickNames() => new string[0];
    }
}
