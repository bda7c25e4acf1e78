/*
 * Turns Unity key codes into material for input prompts: localized text for keyboard keys, and
 * controller button icons loaded as sprites. KeyCodeTostring looks up text in the StringTable data
 * through Game.Data and falls back to the enum name. Both GetJoyStickImage overloads resolve a
 * KeyCode, pass it through GetIconId to get an icon name, fill GameConfig.HotKeyPath with that
 * name and load the sprite through Game.Resource. GetIconId picks PS4 or other button naming from
 * Game.Input.IsPS4, so one button index yields different icons per pad. The class keeps no
 * instance state, only static string ids.
 */
using UnityEngine;
using Fenratro.Controller;

namespace Fenratro.UI
{
    public class KeyCodeChange
    {
        /// <summary>
        /// String table ids, one per keyboard key with localized text; KeyCodeTostring passes each
        /// unchanged to Game.Data.Get&lt;StringTable&gt;, so editing one changes which table entry
        /// that key displays.
        /// </summary>
        static private string NonekeyId = "SecondaryInterface3157";
        static private string EscapekeyId = "SecondaryInterface3501";
        static private string QuotekeyId = "SecondaryInterface3502";
        static private string CommakeyId = "SecondaryInterface3503";
        static private string MinuskeyId = "SecondaryInterface3504";
        static private string PeriodkeyId = "SecondaryInterface3505";
        static private string SlashkeyId = "SecondaryInterface3506";
        static private string Alpha0keyId = "SecondaryInterface3507";
        static private string Alpha1keyId = "SecondaryInterface3508";
        static private string Alpha2keyId = "SecondaryInterface3509";
        static private string Alpha3keyId = "SecondaryInterface3510";
        static private string Alpha4keyId = "SecondaryInterface3511";
        static private string Alpha5keyId = "SecondaryInterface3512";
        static private string Alpha6keyId = "SecondaryInterface3513";
        static private string Alpha7keyId = "SecondaryInterface3514";
        static private string Alpha8keyId = "SecondaryInterface3515";
        static private string Alpha9keyId = "SecondaryInterface3516";
        static private string SemicolonkeyId = "SecondaryInterface3517";
        static private string EqualskeyId = "SecondaryInterface3518";
        static private string LeftBracketkeyId = "SecondaryInterface3519";
        static private string BackslashkeyId = "SecondaryInterface3520";
        static private string RightBracketkeyId = "SecondaryInterface3521";
        static private string BackQuotekeyId = "SecondaryInterface3522";
        static private string Keypad0keyId = "SecondaryInterface3523";
        static private string Keypad1keyId = "SecondaryInterface3524";
        static private string Keypad2keyId = "SecondaryInterface3525";
        static private string Keypad3keyId = "SecondaryInterface3526";
        static private string Keypad4keyId = "SecondaryInterface3527";
        static private string Keypad5keyId = "SecondaryInterface3528";
        static private string Keypad6keyId = "SecondaryInterface3529";
        static private string Keypad7keyId = "SecondaryInterface3530";
        static private string Keypad8keyId = "SecondaryInterface3531";
        static private string Keypad9keyId = "SecondaryInterface3532";
        static private string KeypadPeriodkeyId = "SecondaryInterface3533";
        static private string KeypadDividekeyId = "SecondaryInterface3534";
        static private string KeypadMultiplykeyId = "SecondaryInterface3535";
        static private string KeypadMinuskeyId = "SecondaryInterface3536";
        static private string KeypadPluskeyId = "SecondaryInterface3537";
        static private string KeypadEnterkeyId = "SecondaryInterface3538";
        static private string KeypadEqualskeyId = "SecondaryInterface3539";
        static private string UpArrowkeyId = "SecondaryInterface3540";
        static private string DownArrowkeyId = "SecondaryInterface3541";
        static private string RightArrowkeyId = "SecondaryInterface3542";
        static private string LeftArrowkeyId = "SecondaryInterface3543";

        /// <summary>
        /// Returns the display label for a key. Only the keys listed in the switch are localized;
        /// every other code, such as letters and function keys, returns its enum name, so KeyCode.A
        /// gives "A" and KeyCode.F1 gives "F1".
        /// </summary>
        public string KeyCodeTostring(KeyCode code)
        {
            string returnstring = "";

            switch (code)
            {
                // The null-conditional ?.Text means a missing table entry yields null, not the
                // enum name; the default branch's fallback applies only to codes without a case.
                case KeyCode.Escape:               returnstring = Game.Data.Get<Data.StringTable>(EscapekeyId)?.Text; break;
                case KeyCode.Quote:                returnstring = Game.Data.Get<Data.StringTable>(QuotekeyId)?.Text; break;
                case KeyCode.Comma:                returnstring = Game.Data.Get<Data.StringTable>(CommakeyId)?.Text; break;
                case KeyCode.Minus:                returnstring = Game.Data.Get<Data.StringTable>(MinuskeyId)?.Text; break;
                case KeyCode.Period:               returnstring = Game.Data.Get<Data.StringTable>(PeriodkeyId)?.Text; break;
                case KeyCode.Slash:                returnstring = Game.Data.Get<Data.StringTable>(SlashkeyId)?.Text; break;
                case KeyCode.Alpha0:               returnstring = Game.Data.Get<Data.StringTable>(Alpha0keyId)?.Text; break;
                case KeyCode.Alpha1:               returnstring = Game.Data.Get<Data.StringTable>(Alpha1keyId)?.Text; break;
                case KeyCode.Alpha2:               returnstring = Game.Data.Get<Data.StringTable>(Alpha2keyId)?.Text; break;
                case KeyCode.Alpha3:               returnstring = Game.Data.Get<Data.StringTable>(Alpha3keyId)?.Text; break;
                case KeyCode.Alpha4:               returnstring = Game.Data.Get<Data.StringTable>(Alpha4keyId)?.Text; break;
                case KeyCode.Alpha5:               returnstring = Game.Data.Get<Data.StringTable>(Alpha5keyId)?.Text; break;
                case KeyCode.Alpha6:               returnstring = Game.Data.Get<Data.StringTable>(Alpha6keyId)?.Text; break;
                case KeyCode.Alpha7:               returnstring = Game.Data.Get<Data.StringTable>(Alpha7keyId)?.Text; break;
                case KeyCode.Alpha8:               returnstring = Game.Data.Get<Data.StringTable>(Alpha8keyId)?.Text; break;
                case KeyCode.Alpha9:               returnstring = Game.Data.Get<Data.StringTable>(Alpha9keyId)?.Text; break;
                case KeyCode.Semicolon:            returnstring = Game.Data.Get<Data.StringTable>(SemicolonkeyId)?.Text; break;
                case KeyCode.Equals:               returnstring = Game.Data.Get<Data.StringTable>(EqualskeyId)?.Text; break;
                case KeyCode.LeftBracket:          returnstring = Game.Data.Get<Data.StringTable>(LeftBracketkeyId)?.Text; break;
                case KeyCode.Backslash:            returnstring = Game.Data.Get<Data.StringTable>(BackslashkeyId)?.Text; break;
                case KeyCode.RightBracket:         returnstring = Game.Data.Get<Data.StringTable>(RightBracketkeyId)?.Text; break;
                case KeyCode.BackQuote:            returnstring = Game.Data.Get<Data.StringTable>(BackQuotekeyId)?.Text; break;
                case KeyCode.Keypad0:              returnstring = Game.Data.Get<Data.StringTable>(Keypad0keyId)?.Text; break;
                case KeyCode.Keypad1:              returnstring = Game.Data.Get<Data.StringTable>(Keypad1keyId)?.Text; break;
                case KeyCode.Keypad2:              returnstring = Game.Data.Get<Data.StringTable>(Keypad2keyId)?.Text; break;
                case KeyCode.Keypad3:              returnstring = Game.Data.Get<Data.StringTable>(Keypad3keyId)?.Text; break;
                case KeyCode.Keypad4:              returnstring = Game.Data.Get<Data.StringTable>(Keypad4keyId)?.Text; break;
                case KeyCode.Keypad5:              returnstring = Game.Data.Get<Data.StringTable>(Keypad5keyId)?.Text; break;
                case KeyCode.Keypad6:              returnstring = Game.Data.Get<Data.StringTable>(Keypad6keyId)?.Text; break;
                case KeyCode.Keypad7:              returnstring = Game.Data.Get<Data.StringTable>(Keypad7keyId)?.Text; break;
                case KeyCode.Keypad8:              returnstring = Game.Data.Get<Data.StringTable>(Keypad8keyId)?.Text; break;
                case KeyCode.Keypad9:              returnstring = Game.Data.Get<Data.StringTable>(Keypad9keyId)?.Text; break;
                case KeyCode.KeypadPeriod:         returnstring = Game.Data.Get<Data.StringTable>(KeypadPeriodkeyId)?.Text; break;
                case KeyCode.KeypadDivide:         returnstring = Game.Data.Get<Data.StringTable>(KeypadDividekeyId)?.Text; break;
                case KeyCode.KeypadMultiply:       returnstring = Game.Data.Get<Data.StringTable>(KeypadMultiplykeyId)?.Text; break;
                case KeyCode.KeypadMinus:          returnstring = Game.Data.Get<Data.StringTable>(KeypadMinuskeyId)?.Text; break;
                case KeyCode.KeypadPlus:           returnstring = Game.Data.Get<Data.StringTable>(KeypadPluskeyId)?.Text; break;
                case KeyCode.KeypadEnter:          returnstring = Game.Data.Get<Data.StringTable>(KeypadEnterkeyId)?.Text; break;
                case KeyCode.KeypadEquals:         returnstring = Game.Data.Get<Data.StringTable>(KeypadEqualskeyId)?.Text; break;
                case KeyCode.UpArrow:              returnstring = Game.Data.Get<Data.StringTable>(UpArrowkeyId)?.Text; break;
                case KeyCode.DownArrow:            returnstring = Game.Data.Get<Data.StringTable>(DownArrowkeyId)?.Text; break;
                case KeyCode.RightArrow:           returnstring = Game.Data.Get<Data.StringTable>(RightArrowkeyId)?.Text; break;
                case KeyCode.LeftArrow:            returnstring = Game.Data.Get<Data.StringTable>(LeftArrowkeyId)?.Text; break;
                // KeyCode.None is localized as well, so an unbound key shows its table text rather
                // than "None".
                case KeyCode.None:                 returnstring = Game.Data.Get<Data.StringTable>(NonekeyId)?.Text; break;
                default: returnstring = code.ToString(); break;
            }

            return returnstring;
        }

        /// <summary>
        /// Icon for a logical controller key. The key is mapped to a physical KeyCode for the
        /// current input type through Game.Input.GetKeyCode, turned into an icon name by GetIconId,
        /// and the sprite at GameConfig.HotKeyPath formatted with that name is loaded.
        /// </summary>
        public Sprite GetJoyStickImage(Fenratro.Controller.Key key, KeyInfo.WayType type=KeyInfo.WayType.All)
        {
            KeyCode joysticKeyCode = Game.Input.GetKeyCode(Game.Input.CurrentInputType, key, 0);
            string iconid = GetIconId(joysticKeyCode, type);
            // LT and RT are forced to their own icons after the lookup, whatever code they map to;
            // on a non-PS4 pad Joystick1Button6 would otherwise give "Switch", but Key.LT still
            // shows "LT".
            if (key == Fenratro.Controller.Key.LT)
                iconid = "LT";
            if (key == Fenratro.Controller.Key.RT)
                iconid = "RT";
            // HotKeyPath serves as a format string whose {0} placeholder receives the icon name; a
            // path without a placeholder would load the same sprite for every key.
            string imagePath = string.Format(GameConfig.HotKeyPath, iconid);
            return Game.Resource.Load<Sprite>(imagePath);
        }

        /// <summary>
        /// Icon for a key given by its KeyCode name, such as "Joystick1Button1", which gives "B",
        /// or "Cross" on PS4. The name must match the enum name exactly, including case.
        /// </summary>
        public Sprite GetJoyStickImage(string keyCode, KeyInfo.WayType type = KeyInfo.WayType.All)
        {
            // Starts at (KeyCode)0, which is KeyCode.None, so a name matching no enum value ends
            // up with a direction icon chosen by type.
            KeyCode outKey=(KeyCode)0;
            // Scans every KeyCode value without stopping at a match, so if several values print
            // the same name, the last one found is used.
            foreach (KeyCode keytot in System.Enum.GetValues(typeof(KeyCode)))
            {
                if (keytot.ToString() == keyCode)
                {
                    outKey = keytot;
                }
            }
            // Unlike the Key overload, this one applies no LT or RT override; the icon comes from
            // GetIconId alone.
            string imagePath = string.Format(GameConfig.HotKeyPath, GetIconId(outKey, type));
            return Game.Resource.Load<Sprite>(imagePath);
        }

        /// <summary>
        /// Maps a physical button to an icon name. Only KeyCode.None and the listed Joystick1Button
        /// codes have cases; any other code, including buttons of other joysticks and keyboard
        /// keys, returns the starting value "A".
        /// </summary>
        private string GetIconId(KeyCode code, KeyInfo.WayType type = KeyInfo.WayType.All)
        {
            // Fallback icon name, returned for every code the active switch leaves unhandled.
            string iconid = "A";
            // PS4 and other pads name their buttons differently, so each branch has its own table;
            // the same code can give two names, as Joystick1Button0 gives "Square" here and "A"
            // below.
            if (Game.Input.IsPS4)
            {
                switch (code)
                {
                    // None stands for no bound button and is drawn as a stick direction; the three
                    // checks cover every WayType value, so None always gets one of the direction
                    // names.
                    case KeyCode.None:
                        if (type == KeyInfo.WayType.UD)
                            iconid = "UpDown";
                        else if (type == KeyInfo.WayType.LR)
                            iconid = "LeftRight";
                        else if (type == KeyInfo.WayType.All)
                            iconid = "Way";
                        break;
                    case KeyCode.Joystick1Button0: iconid = "Square"; break;
                    case KeyCode.Joystick1Button1: iconid = "Cross"; break;
                    case KeyCode.Joystick1Button2: iconid = "Circle"; break;
                    case KeyCode.Joystick1Button3: iconid = "Triangle"; break;
                    case KeyCode.Joystick1Button4: iconid = "LB"; break;
                    case KeyCode.Joystick1Button5: iconid = "RB"; break;
                    case KeyCode.Joystick1Button6: iconid = "LT"; break;
                    case KeyCode.Joystick1Button7: iconid = "RT"; break;
                    case KeyCode.Joystick1Button8: iconid = "Share"; break;
                    case KeyCode.Joystick1Button9: iconid = "Options"; break;
                    case KeyCode.Joystick1Button10: iconid = "L3"; break;
                    case KeyCode.Joystick1Button11: iconid = "R3"; break;
                    // Button12 has no icon name of its own and keeps the fallback "A".
                    case KeyCode.Joystick1Button12: break;
                    case KeyCode.Joystick1Button13: iconid = "Pad"; break;
                }
            }
            else
            {
                switch (code)
                {
                    case KeyCode.None:
                        if (type == KeyInfo.WayType.UD)
                            iconid = "UpDown";
                        else if (type == KeyInfo.WayType.LR)
                            iconid = "LeftRight";
                        else if (type == KeyInfo.WayType.All)
                            iconid = "Way";
                        break;
                    case KeyCode.Joystick1Button0: iconid = "A"; break;
                    case KeyCode.Joystick1Button1: iconid = "B"; break;
                    case KeyCode.Joystick1Button2: iconid = "X"; break;
                    case KeyCode.Joystick1Button3: iconid = "Y"; break;
                    case KeyCode.Joystick1Button4: iconid = "LB"; break;
                    case KeyCode.Joystick1Button5: iconid = "RB"; break;
                    // On the non-PS4 layout, buttons 6 and 7 are "Switch" and "Info", while the
                    // PS4 layout uses those indices for the triggers.
                    case KeyCode.Joystick1Button6: iconid = "Switch"; break;
                    case KeyCode.Joystick1Button7: iconid = "Info"; break;
                    case KeyCode.Joystick1Button8: iconid = "L3"; break;
                    case KeyCode.Joystick1Button9: iconid = "R3"; break;
                }
            }
            
            return iconid;
        }
    }
}
