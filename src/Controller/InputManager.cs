/*
 * Routes Unity keyboard and gamepad input to the IControllable on top of a stack, using two
 * InputControl slots: slot 0 for the keyboard and slot 1 for one gamepad layout. The constructor
 * fills slot 0, then chooses the PS4 or Xbox 360 layout for slot 1 from the connected joystick
 * names. Load reads a layout's key mapping from a JSON file, fills gaps from static defaults, and
 * points the slot's KeyDown, KeyUp and KeyHeld callbacks back into this class. Update must run
 * every frame: it processes both slots, makes the slot with axis input the current input type, and
 * forwards that slot's axes to the top receiver. Push and Pop change the stack and set a lock that
 * stops axis forwarding until the end of the next Update; SetKeyCode edits the live mapping, and
 * Save writes it to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Fenratro.Data.Converter;
using Fenratro.Manager;
using Fenratro.Utility;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Controller
{
    public class InputManager
    {
        /// <summary>
        /// Raised only from the CurrentInputType setter, and only when the value actually changes.
        /// </summary>
        public event Action<InputType> OnCurrentInputTypeChanged;

        /// <summary>
        /// Used as a stack through Push, Pop and Peek: only the top receiver gets key and axis
        /// events.
        /// </summary>
        private List<IControllable> controllables = new List<IControllable>();
        /// <summary>
        /// Slot 0 holds the keyboard control and slot 1 the gamepad control, matching the Index
        /// values of the default layouts in the static constructor.
        /// </summary>
        private InputControl[] inputControls = new InputControl[2];

        /// <summary>
        /// Set by Push and Pop and cleared at the end of Update. While set, axes are not forwarded,
        /// and key events are dropped only when the stack is empty.
        /// </summary>
        private bool isLock = false;

        /// <summary>
        /// These three are assigned once in the static constructor and shared by every instance;
        /// Load and Save read their paths, slots and default mappings.
        /// </summary>
        private static DefaultInputControl defaultKeyboard;
        private static DefaultInputControl defaultXbox360;
        private static DefaultInputControl defaultPS4;

        private InputType currentInputType;

        /// <summary>
        /// While true, key and axis forwarding stops. Update still runs the controls and can still
        /// change CurrentInputType from axis input.
        /// </summary>
        public bool IsLoading = false;
        
        public InputType CurrentInputType {
            get => currentInputType;
            private set
            {
                if (currentInputType == value)
                    return;

                currentInputType = value;
                OnCurrentInputTypeChanged?.Invoke(currentInputType);
            }
        }

        /// <summary>
        /// Written only by the constructor's joystick scan.
        /// </summary>
        public bool IsPS4 = false;

        /// <summary>
        /// Snapshot of Input.anyKeyDown, refreshed at the start of each Update.
        /// </summary>
        internal bool anyKeyDown;

        public InputManager()
        {
            // The keyboard layout is loaded first, so slot 0 is filled before any joystick check.
            Load<KeyboardInputControl>();
            IsPS4 = false;
            // Tracks whether any non-empty joystick name was seen; if none was, the Xbox 360
            // layout is still loaded so slot 1 is never left empty.
            bool g = false;
            foreach (var item in Input.GetJoystickNames())
            {
                // Lowercasing the name makes the match on the next check case-insensitive.
                var s = item.ToLower();
                if (s.IsNullOrEmpty())
                    continue;
                
                if (s.Contains("wireless controller"))
                {
                    // The first matching name stops the scan, so a PS4 pad wins over any names
                    // after it.
                    Load<PS4InputControl>();
                    IsPS4 = true;
                    g = true;
                    break;
                }
                else
                {
                    // Runs once for each non-matching name, so several connected pads reload the
                    // same layout several times.
                    Load<Xbox360InputControl>();
                    IsPS4 = false;
                    g = true;
                }
            }
            if (!g)
                Load<Xbox360InputControl>();
        }

        public void Update()
        {
            // Running maxima for each axis, plus the slot that last raised any of them.
            var max = 0f;
            var maxL = 0f;
            var maxD = 0f;
            var maxH = 0f;
            var index = 0;
            anyKeyDown = Input.anyKeyDown;

            // Each maximum is compared separately, so index ends at the last slot that raised any
            // one of the four. Example: keyboard LeftAxis at 1 sets maxL and index 0, then a
            // gamepad RightAxis at 0.04 raises max from 0 and sets index 1.
            for (int i = 0; i < inputControls.Length; i++)
            {
                if (inputControls[i] == null)
                    continue;

                // Process runs on both slots before the comparison, so each control's axes are
                // current for this frame.
                inputControls[i].Process();

                // Squared magnitudes avoid a square root; only their order matters here.
                var value = inputControls[i].RightAxis.sqrMagnitude;
                if (value > max)
                {
                    max = value;
                    index = i;
                }

                var lValue = inputControls[i].LeftAxis.sqrMagnitude;
                if (lValue > maxL)
                {
                    maxL = lValue;
                    index = i;
                }

                var dValue = inputControls[i].DPadAxis.sqrMagnitude;
                if (dValue > maxD)
                {
                    maxD = dValue;
                    index = i;
                }

                // The raw value is compared against a start of 0, so a negative third axis never
                // selects a slot.
                var hValue = inputControls[i].ThirdAxis;
                if (hValue > maxH)
                {
                    maxH = hValue;
                    index = i;
                }
            }

            // The input type changes only when some axis moved; otherwise the last type is kept.
            if (
                maxL > 0 || 
                max  > 0 || 
                maxD > 0 ||
                maxH > 0)
            {
                // Slot indices are cast straight to InputType, so the enum's first two values must
                // line up with slots 0 and 1.
                CurrentInputType = (InputType)index;
            }
            // Axes are forwarded every frame. When nothing moved, index is still 0, so slot 0's
            // values are sent.
            RightAxisMove(inputControls[index].RightAxis);
            LeftAxisMove(inputControls[index].LeftAxis);
            DPadAxisMove(inputControls[index].DPadAxis);
            ThirdAxisMove(inputControls[index].ThirdAxis);
            
            // Clearing the lock here means a Push or Pop that happens during this frame's Process
            // callbacks blocks only this frame's axis forwarding.
            if (isLock)
                isLock = false;
        }

        /// <summary>
        /// Receives KeyDown from both slots' controls through the callback that Load assigns.
        /// </summary>
        private void KeyDown(Key key, InputType inputType)
        {
            if (IsLoading)
                return;
            // The lock blocks keys only when the stack is empty; with a receiver present, key
            // events still reach the top even right after a Push.
            if (isLock && controllables.Count == 0)
                return;

            // A key press also switches the current input type to the device that reported it,
            // which can raise OnCurrentInputTypeChanged.
            CurrentInputType = inputType;
            controllables.Peek()?.OnKeyDown(key);
            
            // Nothing in this class shows the cursor again.
            if (inputType == InputType.Joystick)
                Cursor.visible = false;
        }

        private void KeyUp(Key key, InputType inputType)
        {
            if (IsLoading)
                return;
            if (isLock && controllables.Count == 0)
                return;
            
            CurrentInputType = inputType;
            controllables.Peek()?.OnKeyUp(key);
        }

        private void KeyHeld(Key key, InputType inputType)
        {
            if (IsLoading)
                return;
            if (isLock && controllables.Count == 0)
                return;
            
            CurrentInputType = inputType;
            controllables.Peek()?.OnKeyHeld(key);
        }
        
        private void RightAxisMove(Vector2 axis)
        {
            if (IsLoading)
                return;
            if (isLock)
                return;
            
            controllables.Peek()?.OnRightAxisMove(axis);
        }
        
        
        private void LeftAxisMove(Vector2 axis)
        {
            if (IsLoading)
                return;
            if (isLock)
                return;
            
            controllables.Peek()?.OnLeftAxisMove(axis);
        }
        
        
        private void DPadAxisMove(Vector2 axis)
        {
            if (IsLoading)
                return;
            if (isLock)
                return;
            
            controllables.Peek()?.OnDPadAxisMove(axis);
        }
        
        private void ThirdAxisMove(float axis)
        {
            if (IsLoading)
                return;
            if (isLock)
                return;
            
            controllables.Peek()?.OnThirdAxisMove(axis);
        }

        /// <summary>
        /// Sets the lock before changing the stack so this frame's axes are not sent to the new
        /// top. A receiver of the same type already on the stack is removed first, so pushing the
        /// same instance again moves it to the top.
        /// </summary>
        public void Push(IControllable controllable)
        {
            // Pop below also sets the lock, so it is already set even when the stack is empty and
            // Pop is skipped.
            isLock = true;

            if (controllables.Count != 0)
                Pop(controllable);

            controllables.Push(controllable);

            Logger.Log($"Push Controllable : {controllable.GetType()}", Logger.LogLevel.DEBUG);
        }

        /// <summary>
        /// Matches by runtime type, not by reference, so passing any instance of a type removes the
        /// first stacked receiver of that type. It does nothing, apart from setting the lock, when
        /// the stack is empty or holds no such type.
        /// </summary>
        public void Pop(IControllable controllable)
        {
            isLock = true;
            
            if (controllables.Count == 0)
                return;

            IControllable find = controllables.Find(x => x.GetType() == controllable.GetType());

            if (find == null)
                return;
            
            controllables.Remove(find);
            // The log names the argument's type, which is also the type of the removed receiver.
            Logger.Log($"Pop Controllable : {controllable.GetType()}", Logger.LogLevel.DEBUG);
        }
        
        public IControllable Peek()
        {
            return controllables.Peek();
        }

        /// <summary>
        /// Indexes the slots by the enum value, so this returns the live mapping object; changes to
        /// it take effect without a reload.
        /// </summary>
        public EnumArray<Key, InputEvent> GetInputMapping(InputType inputType)
        {
            return inputControls[(int)inputType].Mapping;
        }

        /// <summary>
        /// Keyboard defaults have two codes per key and gamepad defaults have one. Example:
        /// GetKeyCode(InputType.Joystick, Key.A, 1) on the default joystick mapping logs a message
        /// and returns KeyCode.None.
        /// </summary>
        public KeyCode GetKeyCode(InputType inputType, Key key, int index = 0)
        {
            InputEvent inputEvent = GetInputMapping(inputType)[key];

            if (index >= inputEvent.KeyCode.Length)
            {
                Logger.Log($"InputType{inputType}, Key{key}, Index{index} 沒有可以拿取的Index", Logger.LogLevel.MESSAGE);
                return KeyCode.None;
                
            }
            return inputEvent.KeyCode[index];
        }

        /// <summary>
        /// Writes into the existing array, so it can only replace one of the existing entries and
        /// never adds a binding. The change lives in memory until Save is called.
        /// </summary>
        public void SetKeyCode(InputType inputType, Key key, KeyCode keyCode, int index = 0)
        {
            InputEvent inputEvent = GetInputMapping(inputType)[key];

            if (index >= inputEvent.KeyCode.Length)
            {
                Logger.Log($"InputType{inputType}, Key{key}, KeyCode{keyCode}, Index{index} 沒有可以變動的Index", Logger.LogLevel.MESSAGE);
                return;
            }
            inputEvent.KeyCode[index] = keyCode;
        }

        /// <summary>
        /// Slot 1 is expected to hold a JoystickInputControl; otherwise the as-cast gives null and
        /// the assignment throws.
        /// </summary>
        public void SetJoystickSensitivity(float value)
        {
            (inputControls[1] as JoystickInputControl).Sensitivity = value;
        }
        
        /// <summary>
        /// Looks for the slot whose runtime type is exactly T, so a subclass instance does not
        /// match.
        /// </summary>
        public void Save<T>() where T : InputControl, new()
        {
            T inputControl = default;
            for (int i = 0; i < inputControls.Length; i++)
            {
                var t = inputControls[i];
                if (t.GetType() == typeof(T))
                {
                    inputControl = t as T;
                    break;
                }
            }

            // FilePath is relative, so the file is written relative to the process's current
            // working directory.
            string path = GetDefaultInputControl(typeof(T)).FilePath;

            try
            {
                // If no slot matched, inputControl is still null and the Mapping access throws
                // inside this try. That case ends in the same logged error as a write failure, and
                // nothing is rethrown.
                string json = JsonConvert.SerializeObject(
                    inputControl.Mapping, 
                    new EnumArrayJsonConverter<Key, InputEvent>());
                
                File.WriteAllText(path, json, Encoding.UTF8);
            }
            catch (Exception)
            {
                Logger.Log($"HotKey: {typeof(T)} 檔案寫入錯誤 !!", Logger.LogLevel.ERROR);
            }
        }
        
        /// <summary>
        /// A missing file, a parse failure, or a null result from JSON all leave the empty mapping,
        /// which AddNewDefaultKey then fills completely from the defaults.
        /// </summary>
        public void Load<T>() where T : InputControl, new()
        {
            DefaultInputControl defaultInputControl = GetDefaultInputControl(typeof(T));
            EnumArray<Key, InputEvent> mapping = new EnumArray<Key, InputEvent>();

            if (File.Exists(defaultInputControl.FilePath))
            {
                // The read happens outside the try, so I/O errors here reach the caller; only
                // deserialization errors are caught and logged.
                string text = File.ReadAllText(defaultInputControl.FilePath, Encoding.UTF8);
                try
                {
                    mapping = JsonConvert.DeserializeObject<EnumArray<Key, InputEvent>>(
                        text, 
                        new EnumArrayJsonConverter<Key, InputEvent>()) ?? new EnumArray<Key, InputEvent>();
                }
                catch (Exception e)
                {
                    Logger.Log($"HotKey : {typeof(T)} 解析文本出錯", Logger.LogLevel.ERROR);
                    Debug.LogError(e);
                }
            }
            
            // Runs even after a successful load, so keys added to the defaults after the file was
            // written still get bindings.
            AddNewDefaultKey(defaultInputControl.Mapping, ref mapping);
            int index = defaultInputControl.Index;

            // An existing instance in the slot is kept and only its mapping and callbacks are
            // replaced. After the constructor loads Xbox 360 and then PS4, slot 1 keeps the
            // Xbox360InputControl object with the PS4 mapping.
            if (inputControls[index] == null)
                inputControls[index] = new T();

            inputControls[index].Mapping = mapping;
            
            // Plain assignment replaces any earlier handlers, so each slot reports only to this
            // manager.
            inputControls[index].KeyDown = KeyDown;
            inputControls[index].KeyUp = KeyUp;
            inputControls[index].KeyHeld = KeyHeld;
        }

        /// <summary>
        /// 為避免舊檔案讀取時沒有讀到新的預設值
        /// 所以將文件裡沒有讀取到的但預設裡有的值 追加到文件讀取到的陣列裡
        /// </summary>
        private void AddNewDefaultKey(
            EnumArray<Key, InputEvent> defaultMapping,
            ref EnumArray<Key, InputEvent> mapping)
        {
            // Entries the file did provide are kept as they are, even if their array length
            // differs from the default.
            for (int i = 0; i < mapping.Count; i++)
            {
                if (mapping[i] == null) // 發現文件內沒有預設的Key
                {
                    mapping[i] = new InputEvent(); // 初始化
                    if (defaultMapping[i]?.KeyCode != null)
                    {
                        // Copying into a new array, instead of sharing the default array, keeps
                        // SetKeyCode from changing the static defaults.
                        mapping[i].KeyCode = new KeyCode[defaultMapping[i].KeyCode.Length]; // 設定長度
                    
                        for (int j = 0; j < defaultMapping[i].KeyCode.Length; j++)
                        {
                            mapping[i].KeyCode[j] = defaultMapping[i].KeyCode[j]; // 搬入預設值
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Ties a layout's default mapping to the slot it fills and the JSON file it is saved to.
        /// </summary>
        public class DefaultInputControl
        {
            public EnumArray<Key,InputEvent> Mapping;
            public int Index;
            public string FilePath;
        }

        /// <summary>
        /// Uses an exact type match; any other type, including the keyboard control, gets the
        /// keyboard defaults.
        /// </summary>
        public DefaultInputControl GetDefaultInputControl(Type type)
        {
            if (type == typeof(Xbox360InputControl))
                return defaultXbox360;
            if (type == typeof(PS4InputControl))
                return defaultPS4;
            return defaultKeyboard;
        }

        /// <summary>
        /// Builds the three default layouts once per process, before any instance is created.
        /// </summary>
        static InputManager()
        {
            /// ==============
            /// Keyboard
            /// ==============
            var hotkeyKeyboardDefault = new DefaultInputControl
            {
                Index = 0,
                FilePath = "Hotkey_Keyboard.json",
            };

            // Each keyboard entry holds two codes, a primary and a secondary binding; KeyCode.None
            // marks an unused binding.
            var keyboardMapping = new EnumArray<Key, InputEvent>
            {
                { Key.Menu,         new InputEvent{KeyCode = new KeyCode[]{ KeyCode.None,    KeyCode.None}}},
                { Key.Up,           new InputEvent{KeyCode = new KeyCode[]{ KeyCode.W,       KeyCode.UpArrow}}},
                { Key.Down,         new InputEvent{KeyCode = new KeyCode[]{ KeyCode.S,       KeyCode.DownArrow}}},
                { Key.Left,         new InputEvent{KeyCode = new KeyCode[]{ KeyCode.A,       KeyCode.LeftArrow}}},
                { Key.Right,        new InputEvent{KeyCode = new KeyCode[]{ KeyCode.D,       KeyCode.RightArrow}}},
                { Key.ChangePage,   new InputEvent{KeyCode = new KeyCode[]{ KeyCode.None,    KeyCode.None}}},
                { Key.ZR,           new InputEvent{KeyCode = new KeyCode[]{ KeyCode.Home,    KeyCode.None}}},
                { Key.ZL,           new InputEvent{KeyCode = new KeyCode[]{ KeyCode.End,     KeyCode.None}}},
                { Key.PageUp,       new InputEvent{KeyCode = new KeyCode[]{ KeyCode.PageUp,  KeyCode.None}}},
                { Key.PageDown,     new InputEvent{KeyCode = new KeyCode[]{ KeyCode.PageDown,KeyCode.None}}},
                { Key.Function1,    new InputEvent{KeyCode = new KeyCode[]{ KeyCode.F5,      KeyCode.None}}},
                { Key.Function2,    new InputEvent{KeyCode = new KeyCode[]{ KeyCode.F6,      KeyCode.None}}},
                { Key.Function3,    new InputEvent{KeyCode = new KeyCode[]{ KeyCode.None,    KeyCode.None}}},
                { Key.Function4,    new InputEvent{KeyCode = new KeyCode[]{ KeyCode.None,    KeyCode.None}}},
                { Key.X,            new InputEvent{KeyCode = new KeyCode[]{ KeyCode.Space,   KeyCode.None}}},
                { Key.Y,            new InputEvent{KeyCode = new KeyCode[]{ KeyCode.C,       KeyCode.None}}},
                { Key.A,            new InputEvent{KeyCode = new KeyCode[]{ KeyCode.F,       KeyCode.Return}}},
                { Key.B,            new InputEvent{KeyCode = new KeyCode[]{ KeyCode.Escape,  KeyCode.None}}},
                { Key.Y2,           new InputEvent{KeyCode = new KeyCode[]{ KeyCode.R,       KeyCode.None}}},
                { Key.X2,           new InputEvent{KeyCode = new KeyCode[]{ KeyCode.T,       KeyCode.None}}},
                { Key.Right2,       new InputEvent{KeyCode = new KeyCode[]{ KeyCode.Q,       KeyCode.None}}},
                { Key.Up2,          new InputEvent{KeyCode = new KeyCode[]{ KeyCode.E,       KeyCode.None}}},
                { Key.StartEvent,   new InputEvent{KeyCode = new KeyCode[]{ KeyCode.None,    KeyCode.None}}},
                { Key.JobEvent,     new InputEvent{KeyCode = new KeyCode[]{ KeyCode.None,    KeyCode.None}}},
                { Key.Submit,       new InputEvent{KeyCode = new KeyCode[]{ KeyCode.Alpha1,  KeyCode.None}}},
                { Key.Cancel,       new InputEvent{KeyCode = new KeyCode[]{ KeyCode.Alpha2,  KeyCode.None}}},
                { Key.First,        new InputEvent{KeyCode = new KeyCode[]{ KeyCode.Alpha3,  KeyCode.None}}},
                { Key.Second,       new InputEvent{KeyCode = new KeyCode[]{ KeyCode.Alpha4,  KeyCode.None}}},
                { Key.Third,        new InputEvent{KeyCode = new KeyCode[]{ KeyCode.Alpha5,  KeyCode.None}}},
                { Key.Fourth,       new InputEvent{KeyCode = new KeyCode[]{ KeyCode.Alpha6,  KeyCode.None}}},
                { Key.Fifth,        new InputEvent{KeyCode = new KeyCode[]{ KeyCode.Alpha7,  KeyCode.None}}},
                { Key.Sixth,        new InputEvent{KeyCode = new KeyCode[]{ KeyCode.Alpha8,  KeyCode.None}}},
                { Key.Confirm,      new InputEvent{KeyCode = new KeyCode[]{ KeyCode.Space,  KeyCode.None}}},
                { Key.Cancel2,      new InputEvent{KeyCode = new KeyCode[]{ KeyCode.None,    KeyCode.None}}},
                { Key.Back,         new InputEvent{KeyCode = new KeyCode[]{ KeyCode.None,    KeyCode.None}}},
            };
            // This mapping object is the shared default source, and Load never hands it out
            // directly.
            hotkeyKeyboardDefault.Mapping = keyboardMapping;
            defaultKeyboard = hotkeyKeyboardDefault;

            /// ===========
            /// Joystick
            /// ===========
            
            var hotkeyJoystickDefault = new DefaultInputControl
            {
                Index = 1,
                FilePath = "Hotkey_Joystick.json"
            };

            // Gamepad entries hold a single code each, so GetKeyCode and SetKeyCode accept only
            // index 0 for them.
            var joystickMapping = new EnumArray<Key, InputEvent>
            {
                { Key.Menu,         new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton8 }}},
                { Key.Up,           new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Down,         new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Left,         new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Right,        new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.ChangePage,   new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton9 }}},
                { Key.ZR,           new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.ZL,           new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.PageUp,       new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.PageDown,     new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Function1,    new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Function2,    new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Function3,    new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Function4,    new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.X,            new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton2 }}},
                { Key.Y,            new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton3 }}},
                { Key.A,            new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton0 }}},
                { Key.B,            new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton1 }}},
                { Key.Y2,           new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton4 }}},
                { Key.X2,           new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton5 }}},
                { Key.Right2,       new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Up2,          new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.StartEvent,   new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton7 }}},
                { Key.JobEvent,     new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton6 }}},
                { Key.Submit,       new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Cancel,       new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.First,        new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Second,       new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Third,        new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Fourth,       new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Fifth,        new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Sixth,        new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Confirm,      new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton2 }}},
                { Key.Cancel2,      new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton2 }}},
                { Key.Back,         new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton3 }}},
            };
            hotkeyJoystickDefault.Mapping = joystickMapping;
            // The Xbox 360 and PS4 layouts both use slot 1, so only one of them is live at a time.
            defaultXbox360 = hotkeyJoystickDefault;

            
            var hotkeyJoystickPS4Default = new DefaultInputControl
            {
                Index = 1,
                FilePath = "Hotkey_JoystickP.json"
            };

            // Same shape as the Xbox 360 layout, but several face and menu buttons map to
            // different button numbers, and it has its own file.
            var joystickPS4Mapping = new EnumArray<Key, InputEvent>
            {
                { Key.Menu,         new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton8 }}},
                { Key.Up,           new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Down,         new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Left,         new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Right,        new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.ChangePage,   new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton9 }}},
                { Key.ZR,           new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.ZL,           new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.PageUp,       new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.PageDown,     new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Function1,    new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Function2,    new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Function3,    new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Function4,    new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.X,            new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton0 }}},
                { Key.Y,            new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton3 }}},
                { Key.A,            new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton2 }}},
                { Key.B,            new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton1 }}},
                { Key.Y2,           new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton4 }}},
                { Key.X2,           new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton5 }}},
                { Key.Right2,       new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton6 }}},
                { Key.Up2,          new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton7 }}},
                { Key.StartEvent,   new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton9 }}},
                { Key.JobEvent,     new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton8 }}},
                { Key.Function1,    new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Submit,       new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Cancel,       new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.First,        new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Second,       new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Third,        new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Fourth,       new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Fifth,        new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Sixth,        new InputEvent{KeyCode = new[]{ KeyCode.None}}},
                { Key.Confirm,      new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton0 }}},
                { Key.Cancel2,      new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton0 }}},
                { Key.Back,         new InputEvent{KeyCode = new[]{ KeyCode.JoystickButton3 }}},
            };
            hotkeyJoystickPS4Default.Mapping = joystickPS4Mapping;
            // Once this runs, GetDefaultInputControl can return all three layouts.
            defaultPS4 = hotkeyJoystickPS4Default;

        }
    }
}
