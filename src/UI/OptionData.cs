/*
 * Holds the option values that the options screen edits and hands back to its controller, and
 * copies key bindings into arrays the holder owns. Both binding setters walk the incoming table
 * and build a fresh InputEvent with a new KeyCode array for each key. Later writes into those
 * arrays, such as a single slot being rebound, therefore leave the source table's arrays
 * untouched.
 */
using Fenratro.Controller;
using Fenratro.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.UI
{
    public class OptionData
    {
        public List<string> ScreenModes { get; set; } // 可切換的螢幕顯示方式
        public int CurrentMode { get; set; }  // 當前選到的螢幕顯示
        public List<string> Resolutions { get; set; } // 可切換的螢幕解析度
        public int CurrentResolution { get; set; }  // 當前選到的螢幕解析度
        public int Quality { get; set; } // 畫面品質
        public float MusicVolume { get; set; } // 背景音量
        public float SoundVolume { get; set; }  // 音量
        public int Language { get; set; }    // 語言
        public int Grid { get; set; }    // 移動提示
        public int Element { get; set; }     // 屬性顯示
        public int Vsync { get; set; }      // 垂直同步
        public int ExploreInfo { get; set; }    // 已探索迷宮顯示
        public int SkipSkill { get; set; }    //跳過戰鬥演出
        public List<WGDropDown> dropDowns { get; set; }    //顯示的dropdown
        /// <summary>
        /// Keyboard bindings per Key. The Key is looked up by index, with slot 0 as the main key
        /// and slot 1 as the sub key.
        /// </summary>
        public EnumArray<Key, InputEvent> KeyboardInput
        {
            get { return _keyboardInput; }
            set
            {
                // For example, an entry holding {A, B} becomes a new InputEvent with its own {A,
                // B} array. A null entry, or a null KeyCode array, becomes an empty array.
                foreach(KeyValuePair<Key, InputEvent> pair in value)
                {
                    InputEvent info = new InputEvent();
                    List<KeyCode> codeList = new List<KeyCode>();
                    if (pair.Value != null)
                        if (pair.Value.KeyCode != null) foreach (KeyCode code in pair.Value.KeyCode) codeList.Add(code);
                    info.KeyCode = codeList.ToArray();
                    // An existing entry is replaced and a missing one is added, so assigning the
                    // same table twice keeps one entry per key.
                    if (_keyboardInput[pair.Key] != null) _keyboardInput[pair.Key] = info;
                    else _keyboardInput.Add(pair.Key, info);
                }
            }
        }

        /// <summary>
        /// Controller bindings per Key, copied the same way as the keyboard ones. Each entry is
        /// added rather than replaced.
        /// </summary>
        public EnumArray<Key, InputEvent> ControllerInput
        {
            get { return _controllerInput; }
            set
            {
                foreach (KeyValuePair<Key, InputEvent> pair in value)
                {
                    InputEvent info = new InputEvent();
                    List<KeyCode> codeList = new List<KeyCode>();
                    if (pair.Value != null)
                        if (pair.Value.KeyCode != null) codeList.AddRange(pair.Value.KeyCode);
                    info.KeyCode = codeList.ToArray();
                    _controllerInput.Add(pair.Key, info);
                }
            }
        }

        /// <summary>
        /// Created on construction, so both getters return a table even before any setter has run.
        /// </summary>
        EnumArray<Key, InputEvent> _keyboardInput = new EnumArray<Key, InputEvent>();
        EnumArray<Key, InputEvent> _controllerInput = new EnumArray<Key, InputEvent>();

    }
}
