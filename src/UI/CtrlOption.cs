/*
 * Builds and saves the options screen for the UIOption view. OnShow reads the current settings
 * from GameConfig, the screen and QualitySettings into a fresh OptionData, turning each setting
 * into the selection index the view shows. The three tab builders turn that data into row lists
 * kept in sort, and UpdateOptionBtn hands those rows to scroll items by index. StoreSetting and
 * StoreKeySetting go the other way: they turn indexes back into config values, write the config
 * file or the input mappings, and call OnShow again so the screen shows what was saved.
 * RestoreDefault writes default indexes into the given data and rebuilds only the named tab.
 */
using UnityEngine;
using Fenratro.Data;
using System.Collections.Generic;
using System.Linq;
using Fenratro.Controller;
using Fenratro.Utility;
using System;

namespace Fenratro.UI
{
    /// <summary>
    /// Holds no widgets itself. Every row it builds wires its events straight to methods of the
    /// UIOption given to the constructor, and every prompt and refresh goes back through that same
    /// view.
    /// </summary>
    public class CtrlOption : CtrlFrom
    {
        /// <summary>
        /// 離開結時警告字串ID
        /// </summary>
        private const string exitHintId = "SecondaryInterface2816";
        /// <summary>
        /// 幻面
        /// </summary>
        private const string fullscreenId = "SecondaryInterface3005";
        /// <summary>
        /// 窗口
        /// </summary>
        private const string windowId = "SecondaryInterface3006";
        /// <summary>
        /// 音樂
        /// </summary>
        private const string musicId = "SecondaryInterface2802";
        /// <summary>
        /// 音效
        /// </summary>
        private const string soundId = "SecondaryInterface2803";
        /// <summary>
        /// 語言
        /// </summary>
        private const string languageId = "SecondaryInterface2804";
        /// <summary>
        /// 低
        /// </summary>
        private const string lowId = "SecondaryInterface2805";
        /// <summary>
        /// 中
        /// </summary>
        private const string middleId = "SecondaryInterface2806";
        /// <summary>
        /// 高
        /// </summary>
        private const string highId = "SecondaryInterface2807";
        /// <summary>
        /// 小
        /// </summary>
        private const string smallId = "SecondaryInterface2808";
        /// <summary>
        /// 大
        /// </summary>
        private const string bigId = "SecondaryInterface2809";
        /// <summary>
        /// 繁體中文
        /// </summary>
        private const string chtId = "SecondaryInterface2810";
        /// <summary>
        /// 簡體中文
        /// </summary>
        private const string chsId = "SecondaryInterface2811";
        /// <summary>
        /// 格數
        /// </summary>
        private const string gridId = "SecondaryInterface2817";
        /// <summary>
        /// 開啟
        /// </summary>
        private const string openId = "SecondaryInterface2818";
        /// <summary>
        /// 關閉
        /// </summary>
        private const string closeId = "SecondaryInterface2819";
        /// <summary>
        /// 標記屬性
        /// </summary>
        private const string elementId = "SecondaryInterface2820";
        /// <summary>
        /// 設定猜測怪物的方式（答案或是屬性）
        /// </summary>
        private const string exploreInfoId = "SecondaryInterface2822";
        /// <summary>
        /// 奧義演示
        /// </summary>
        private const string skillAnimationId = "SecondaryInterface2823";
        /// <summary>
        /// 跳過
        /// </summary>
        private const string skipSkillId = "SecondaryInterface2824";
        /// <summary>
        /// 播放
        /// </summary>
        private const string playSkillId = "SecondaryInterface2825";
        /// <summary>
        /// 幻面模式
        /// </summary>
        private const string screenModeId = "SecondaryInterface3002";
        /// <summary>
        /// 解析度
        /// </summary>
        private const string resolutionId = "SecondaryInterface3003";
        /// <summary>
        /// 畫質
        /// </summary>
        private const string qualityId = "SecondaryInterface3004";
        /// <summary>
        /// 幀數限制
        /// </summary>
        private const string fpslimitId = "SecondaryInterface3008";
        /// <summary>
        /// 30
        /// </summary>
        private const string fps30Id = "SecondaryInterface3009";
        /// <summary>
        /// 60
        /// </summary>
        private const string fps60Id = "SecondaryInterface3010";
        /// <summary>
        /// 不限幀
        /// </summary>
        private const string unlimitId = "SecondaryInterface3011";

        /// <summary>
        /// 指定按鍵重複警告
        /// </summary>
        private const string sameKeyHintId = "SecondaryInterface3164";
        /// <summary>
        /// 重新啟動訊息
        /// </summary>
        private const string ApplyHintId = "SecondaryInterface3160";
        /// <summary>
        /// 更改語言確認停止訊息
        /// </summary>
        private const string languageConfirmHintId = "SecondaryInterface2821";
        /// <summary>
        /// 還原訊息
        /// </summary>
        private const string RestoreHintId = "SecondaryInterface3161";

        /// <summary>
        /// The view this controller fills. It is set once in the constructor and used by every
        /// builder, prompt and store method.
        /// </summary>
        private UIOption view;

        /// <summary>
        /// The order of the two values is the order of the language buttons: cht is button 0 and
        /// chs is button 1. ToString of each is the string stored in the config and compared with
        /// GameConfig.Language.
        /// </summary>
        private enum Language
        {
            cht,
            chs,
        }

        public CtrlOption(UIOption view)
        {
            this.view = view;
        }
        /// <summary>
        /// 分頁內容訊息
        /// </summary>
        EnumArray<UIOption.TabType, List<OptionItemInfo>> sort = new EnumArray<UIOption.TabType, List<OptionItemInfo>>();

        #region 抽離Logic
        /// <summary>
        /// Turns KeyCode values into the text shown on hotkey rows. CheckBtnInfo also uses it when
        /// a key is reassigned.
        /// </summary>
        public KeyCodeChange codeChange = new KeyCodeChange();

        /// <summary>
        /// The tab whose row list UpdateOptionBtn reads. Each tab builder sets it, even when called
        /// with show false, so the last builder that ran decides which list scroll items index
        /// into.
        /// </summary>
        private UIOption.TabType currentTab = UIOption.TabType.Game;

        /// <summary>
        /// Display texts for the screen-mode dropdown, window first and fullscreen second.
        /// StoreSetting turns the selected index back into a fullscreen flag by comparing the
        /// chosen text with the fullscreen text.
        /// </summary>
        private List<string> screenModes = new List<string>();

        /// <summary>
        /// Width x height texts of the accepted resolutions, in Screen.resolutions order. OnShow
        /// fills it without clearing it, and the Contains check keeps each text once, so a repeat
        /// call over the same screen list leaves it unchanged.
        /// </summary>
        private List<string> resolutions = new List<string>();

        /// <summary>
        /// 支援的顯示比例
        /// </summary>
        private float supportAspect = 2.3333333f;

        private int currentIndex = 0;

        /// <summary>
        /// Data built by the latest OnShow. GetImageOptionsConfig, GetGameOptionsConfig and
        /// GetHotkeyOptionsConfig rebuild their tab from it, so OnShow must run before them.
        /// </summary>
        OptionData optiondata = new OptionData();
        /// <summary>
        /// 初始化選項訊息
        /// </summary>
        public void OnShow()
        {
            // A new OptionData is made on each call, so unsaved edits held in the previous object
            // are dropped from this controller's copy.
            optiondata = new OptionData();

            // Gives any tab slot that is still null an empty list, so the builders' Clear and Add
            // calls never meet a null list.
            for (int i = 0; i < sort.Count; i++)
            {
                if (sort[i] == null)
                    sort[i] = new List<OptionItemInfo>();
            }
            optiondata.MusicVolume = GameConfig.MusicVolume;
            optiondata.SoundVolume = GameConfig.SoundVolume;
            // Language index: 0 only when the config holds exactly the cht text. Any other value,
            // including chs or an unknown code, maps to 1.
            int language;
            if (GameConfig.Language == Language.cht.ToString())
                language = 0;
            else language = 1;
            optiondata.Language = language;

            // Two-button rows use 0 for the first button (open, or skip on the skill row) and 1
            // for the second, so a true flag becomes 0. StoreSetting reverses this with == 0.
            optiondata.Grid = (GameConfig.IsShowNormalGrid) ? 0 : 1;
            optiondata.Element = (GameConfig.IsShowElement) ? 0 : 1;
            optiondata.ExploreInfo = (GameConfig.IsShowExploreInfo) ? 0 : 1;
            optiondata.SkipSkill = (GameConfig.IsSkipSkillEffect) ? 0 : 1;

            // Rebuilt on each call from the string table so the texts match the current language.
            // Window is added first, so window is index 0 and fullscreen is index 1.
            screenModes.Clear();
            string window = Data.Get<StringTable>(windowId)?.Text;
            string fullscreen = Data.Get<StringTable>(fullscreenId)?.Text;
            screenModes.Add(window);
            screenModes.Add(fullscreen);
            // Picks the index of the text that matches the saved fullscreen flag; for example,
            // FullScreen true gives 1.
            int currentmode = screenModes.IndexOf((GameConfig.FullScreen) ? fullscreen : window);
            optiondata.ScreenModes = screenModes;
            optiondata.CurrentMode = currentmode;

            // Keeps each resolution whose width/height ratio is below supportAspect. For example,
            // 1920x1080 gives 1.78 and is kept, while 2560x1080 gives about 2.37 and is skipped.
            // Entries with the same width and height, such as ones that differ only in refresh
            // rate, collapse into one text.
            Resolution[] resos = Screen.resolutions;
            foreach (var item in resos)
            {
                string text = item.width + "x" + item.height;
                float aspect = (float)item.width / (float)item.height;
                if (aspect < supportAspect&& !resolutions.Contains(text))
                {
                    resolutions.Add(text);
                }
            }
            optiondata.Resolutions = resolutions;
            // Gives -1 when GameConfig.Resolution is not among the filtered texts, for example
            // when a saved size is too wide to pass the aspect check.
            int currentresolution = resolutions.IndexOf(GameConfig.Resolution);
            optiondata.CurrentResolution = currentresolution;

            // Index of the quality level whose name equals the saved one. It stays 0 if no name
            // matches, and if names repeat the last match wins.
            var names = QualitySettings.names;
            int quality = 0;
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] == GameConfig.Quality)
                    quality = i;
            }
            optiondata.Quality = quality;

            // Maps vSyncCount to a frame-limit button: 2 gives button 0 (the 30 label), 0 gives
            // button 2 (the unlimited label), and any other value, such as 1, gives button 1 (the
            // 60 label). StoreSetting applies the inverse.
            int vSync = 1;
            if (GameConfig.vSyncCount == 0)
                vSync = 2;
            else if (GameConfig.vSyncCount == 2)
            {
                vSync = 0;
            }
            optiondata.Vsync = vSync;
            // The hotkey tab reads both mappings from here, and StoreKeySetting later copies each
            // of their entries back into Input's mappings.
            optiondata.KeyboardInput = Input.GetInputMapping(InputType.Keyboard);
            optiondata.ControllerInput = Input.GetInputMapping(InputType.Joystick);

            // Gives the view the new data. No tab rows are built here; that is left to the tab
            // builders.
            view.SetoptionData(optiondata);

        }

        /// <summary>
        /// Each of the three Get...OptionsConfig wrappers rebuilds one tab from the data stored by
        /// the latest OnShow and shows it. None of them reads GameConfig again.
        /// </summary>
        public void GetImageOptionsConfig()
        {
            ImageOptionsOnShow(optiondata);
        
        }

        public void GetGameOptionsConfig()
        {
            GameOptionsOnShow(optiondata);

        }

        public void GetHotkeyOptionsConfig()
        {
            HotkeyOptionsOnShow(optiondata);
        }

        /// <summary>
        /// Maps each scroll item to the row info it last displayed. UpdateOptionBtn fills it, and
        /// CheckBtnInfo searches it by option name to relabel hotkey widgets.
        /// </summary>
        Dictionary<IScrollItme, OptionItemInfo> BtnInfoList = new Dictionary<IScrollItme, OptionItemInfo>();
        /// <summary>
        /// 遊戲選項初始化
        /// </summary>
        public void GameOptionsOnShow(OptionData data,bool show=true)
        {
            // Rows are rebuilt from scratch in display order: music, sound, language, grid,
            // element, explore info, skill animation. UpdateOptionBtn later serves rows from this
            // list by that order.
            sort[UIOption.TabType.Game].Clear();

            // Slider row whose SliderValue comes straight from the data. Only these two sliders
            // and the two dropdown rows on the image tab set OnCancel.
            OptionItemInfo music = new OptionItemInfo
            {
                Type = WGOptionScrollBtn.OptionType.Slider,
                OptionName = Data.Get<StringTable>(musicId)?.Text,
                LeftText = Data.Get<StringTable>(smallId)?.Text,
                RightText = Data.Get<StringTable>(bigId)?.Text,
                MarkIcon = "Setting_Music",
                SliderValue = data.MusicVolume,
                SlideEvent = view.OnMusicValueChange,
                OptionIsOn = view.OnOptionIsOn,
                OnCancel = view.OnKeyDown
            };
            sort[UIOption.TabType.Game].Add(music);

            OptionItemInfo soundEffect = new OptionItemInfo
            {
                Type = WGOptionScrollBtn.OptionType.Slider,
                OptionName = Data.Get<StringTable>(soundId)?.Text,
                LeftText = Data.Get<StringTable>(smallId)?.Text,
                RightText = Data.Get<StringTable>(bigId)?.Text,
                MarkIcon = "Setting_Sound",
                SliderValue = data.SoundVolume,
                SlideEvent = view.OnSoundValueChange,
                OptionIsOn = view.OnOptionIsOn,
                OnCancel = view.OnKeyDown
            };
            sort[UIOption.TabType.Game].Add(soundEffect);

            // CurrentBtn uses the OnShow index: 0 selects the first button (the chtId text) and 1
            // selects the second.
            OptionItemInfo language = new OptionItemInfo
            {
                Type = WGOptionScrollBtn.OptionType.Buttons,
                BtnsType = WGOptionSelections.BtnsCountType.Two,
                Btn1Text = Data.Get<StringTable>(chtId)?.Text,
                Btn2Text = Data.Get<StringTable>(chsId)?.Text,
                OptionName = Data.Get<StringTable>(languageId)?.Text,
                CurrentBtn = data.Language,
                PressedEvent = view.OnLanguageTabIsOn,
                OptionIsOn = view.OnOptionIsOn
            }; ;
            sort[UIOption.TabType.Game].Add(language);

            // The grid, element and explore-info rows share the open/close pair, so 0 means shown
            // and 1 means hidden, matching the flags OnShow converted.
            OptionItemInfo grid = new OptionItemInfo
            {
                Type = WGOptionScrollBtn.OptionType.Buttons,
                BtnsType = WGOptionSelections.BtnsCountType.Two,
                Btn1Text = Data.Get<StringTable>(openId)?.Text,
                Btn2Text = Data.Get<StringTable>(closeId)?.Text,
                OptionName = Data.Get<StringTable>(gridId)?.Text,
                CurrentBtn = data.Grid,
                PressedEvent = view.OnGridTabIsOn,
                OptionIsOn = view.OnOptionIsOn
            };
            sort[UIOption.TabType.Game].Add(grid);

            OptionItemInfo element = new OptionItemInfo
            {
                Type = WGOptionScrollBtn.OptionType.Buttons,
                BtnsType = WGOptionSelections.BtnsCountType.Two,
                Btn1Text = Data.Get<StringTable> (openId)?.Text,
                Btn2Text = Data.Get<StringTable>(closeId)?.Text,
                OptionName = Data.Get<StringTable>(elementId)?.Text,
                CurrentBtn = data.Element,
                PressedEvent = view.OnElementTabIsOn,
                OptionIsOn = view.OnOptionIsOn
            };
            sort[UIOption.TabType.Game].Add(element);

            OptionItemInfo exploreInfo = new OptionItemInfo
            {
                Type = WGOptionScrollBtn.OptionType.Buttons,
                BtnsType = WGOptionSelections.BtnsCountType.Two,
                Btn1Text = Data.Get<StringTable>(openId)?.Text,
                Btn2Text = Data.Get<StringTable>(closeId)?.Text,
                OptionName = Data.Get<StringTable>(exploreInfoId)?.Text,
                CurrentBtn = data.ExploreInfo,
                PressedEvent = view.OnExploreInfoTabIsOn,
                OptionIsOn = view.OnOptionIsOn
            };
            sort[UIOption.TabType.Game].Add(exploreInfo);

            // Here the first button carries the skip text, so SkipSkill 0 means skip and 1 means
            // play. This matches IsSkipSkillEffect being stored as SkipSkill == 0.
            OptionItemInfo skill = new OptionItemInfo
            {
                Type = WGOptionScrollBtn.OptionType.Buttons,
                BtnsType = WGOptionSelections.BtnsCountType.Two,
                Btn1Text = Data.Get<StringTable>(skipSkillId)?.Text,
                Btn2Text = Data.Get<StringTable>(playSkillId)?.Text,
                OptionName = Data.Get<StringTable>(skillAnimationId)?.Text,
                CurrentBtn = data.SkipSkill,
                PressedEvent = view.OnSkipSkillTabIsOn,
                OptionIsOn = view.OnOptionIsOn
            };
            sort[UIOption.TabType.Game].Add(skill);


            // Set even when show is false, so UpdateOptionBtn reads this tab's list from now on.
            currentTab = UIOption.TabType.Game;
            // With show false, only the list and currentTab change. The view receives neither the
            // data nor the row count.
            if (show)
            {
                view.SetoptionData(data);
                view.UpdateOption(UIOption.TabType.Game, sort[UIOption.TabType.Game].Count, true);
            }
        }
        /// <summary>
        /// 畫面選項初始化
        /// </summary>
        public void ImageOptionsOnShow(OptionData data, bool show = true)
        {
            // Rows are screen mode, resolution, quality and frame limit, in that order.
            sort[UIOption.TabType.Image].Clear();
            // Dropdown row whose options are data.ScreenModes and whose selection is
            // data.CurrentMode, in the order built in OnShow (window 0, fullscreen 1).
            OptionItemInfo screenMode = new OptionItemInfo
            {
                Type = WGOptionScrollBtn.OptionType.DropMenu,
                OptionName = Data.Get<StringTable>(screenModeId)?.Text,
                DropList = data.ScreenModes,
                CurrentIndex = data.CurrentMode,
                DropEvent = view.OnModeChange,
                DropDown = view.OnDropDown,
                OptionIsOn = view.OnOptionIsOn,
                OnCancel = view.OnKeyDown
            };
            sort[UIOption.TabType.Image].Add(screenMode);

            // Its options are the filtered resolution texts. StoreSetting turns the chosen index
            // back into a text by rebuilding the same filtered list.
            OptionItemInfo resolution = new OptionItemInfo
            {
                Type = WGOptionScrollBtn.OptionType.DropMenu,
                OptionName = Data.Get<StringTable>(resolutionId)?.Text,
                DropList = data.Resolutions,
                CurrentIndex = data.CurrentResolution,
                DropEvent = view.OnResolutionChange, 
                DropDown = view.OnDropDown,
                OptionIsOn = view.OnOptionIsOn,
                OnCancel = view.OnKeyDown
            };
            sort[UIOption.TabType.Image].Add(resolution);

            // StoreSetting uses the selected index directly as a position in
            // QualitySettings.names, so button 0 picks the first defined level and button 2 the
            // third.
            OptionItemInfo quality = new OptionItemInfo
            {
                Type = WGOptionScrollBtn.OptionType.Buttons,
                BtnsType = WGOptionSelections.BtnsCountType.Three,
                Btn1Text = Data.Get<StringTable>(lowId)?.Text,
                Btn2Text = Data.Get<StringTable>(middleId)?.Text,
                Btn3Text = Data.Get<StringTable>(highId)?.Text,
                OptionName = Data.Get<StringTable>(qualityId)?.Text,
                CurrentBtn = data.Quality,
                PressedEvent = view.OnQualityTabIsOn,
                OptionIsOn = view.OnOptionIsOn
            };
            sort[UIOption.TabType.Image].Add(quality);

            // The button index is the Vsync value from OnShow. StoreSetting turns 0, 1 and 2 into
            // vSyncCount 2, 1 and 0.
            OptionItemInfo fpslimit = new OptionItemInfo
            {
                Type = WGOptionScrollBtn.OptionType.Buttons,
                BtnsType = WGOptionSelections.BtnsCountType.Three,
                Btn1Text = Data.Get<StringTable>(fps30Id)?.Text,
                Btn2Text = Data.Get<StringTable>(fps60Id)?.Text, 
                Btn3Text = Data.Get<StringTable>(unlimitId)?.Text,
                OptionName = Data.Get<StringTable>(fpslimitId)?.Text,
                CurrentBtn = data.Vsync,
                PressedEvent = view.OnVsyncTabIsOn,
                OptionIsOn = view.OnOptionIsOn
            };
            sort[UIOption.TabType.Image].Add(fpslimit);

            currentTab = UIOption.TabType.Image;
            if (show)
            {
                view.SetoptionData(data);
                view.UpdateOption(UIOption.TabType.Image, sort[UIOption.TabType.Image].Count, true);
            }
        
        }
        /// <summary>
        /// 按鍵設定訊息
        /// </summary>
        public void HotkeyOptionsOnShow(OptionData data, bool show = true)
        {
            // Cleared first so a restore or reopen does not stack new rows on top of the previous
            // ones.
            sort[UIOption.TabType.HotKey].Clear();
            // Rows follow Key enum order, one a value (the stick, trigger and skill names share
            // the values of keys), skipping None and any key the view marks as an exception.
            foreach (Key key in System.Enum.GetValues(typeof(Key)).Cast<Key>().Distinct())
            {
                if (key == Key.None)
                    continue;
               AddHotkey(key, data);
            }

            currentTab = UIOption.TabType.HotKey;
            if (show)
            {
                view.SetoptionData(data);
                view.UpdateOption(UIOption.TabType.HotKey, sort[UIOption.TabType.HotKey].Count, true);
            }
        }

        /// <summary>
        /// Builds one hotkey row. Main and sub come from the first two keyboard codes and the
        /// controller text from the first joystick code, so both mappings must hold this key.
        /// OptionName is the enum name, which CheckBtnInfo matches later.
        /// </summary>
        private void AddHotkey(Key key, OptionData data)
        {
            // Keys the view reports as exceptions get no row at all, which also shifts the indexes
            // of every row after them.
            if (view.CheckException(key))
                return;
            var main = data.KeyboardInput[key].KeyCode[0];
            var sub = data.KeyboardInput[key].KeyCode[1];
            var controller = data.ControllerInput[key].KeyCode[0];

            OptionItemInfo hotkey = new OptionItemInfo
            {
                Type = WGOptionScrollBtn.OptionType.KeySetting,
                OptionName = key.ToString(),
                MainKey = codeChange.KeyCodeTostring(main),
                SubKey = codeChange.KeyCodeTostring(sub),
                ControllerKey = codeChange.KeyCodeTostring(controller),
                KeySetEvent = view.OnHotKeySet,
                OptionIsOn = view.OnOptionIsOn,
            };
            // Applied after the row's texts are set, so its fixed labels and edit locks override
            // them.
            UnableJoyStickSetting(key,ref hotkey);
            sort[UIOption.TabType.HotKey].Add(hotkey);
        }
        /// <summary>
        /// 還原初始設定
        /// </summary>
        public void RestoreDefault(OptionData data, UIOption.TabType currentTab)
        {
            // Only the given tab is reset and rebuilt with show true. The other tabs' values in
            // data are left as they are.
            switch (currentTab)
            { 
                case UIOption.TabType.Game:
                    {
                        data.MusicVolume = 1.0f;
                        data.SoundVolume = 1.0f;
                        // Language follows the system language: ChineseSimplified gives 1 (chs)
                        // and anything else gives 0 (cht).
                        data.Language = Application.systemLanguage == SystemLanguage.ChineseSimplified ? 1 : 0;
                        // Defaults are stored as button indexes: grid and element hidden (1),
                        // explore info shown (0), and the skill animation on its second button,
                        // play.
                        data.Grid = 1;
                        data.Element = 1;
                        data.ExploreInfo = 0;
                        data.SkipSkill = 1;
                        GameOptionsOnShow(data);
                        break;
                    }
                case UIOption.TabType.Image:
                    {
                        // Reuses the lists built by OnShow, so OnShow must have run first.
                        // Fullscreen is selected by finding its current text, which gives 1.
                        string fullscreen = Data.Get<StringTable>(fullscreenId)?.Text;
                        data.ScreenModes = screenModes;
                        data.CurrentMode = screenModes.IndexOf(fullscreen);
                        data.Resolutions = resolutions;
                        // Selects the last entry of the filtered list; for example, with three
                        // texts kept, index 2.
                        data.CurrentResolution = resolutions.Count - 1;
                        // Selects the third quality button and the middle frame-limit button.
                        // StoreSetting turns these into QualitySettings.names[2] and vSyncCount 1.
                        data.Quality = 2; 
                        data.Vsync = 1;
                        ImageOptionsOnShow(data);
                        break;
                    }
                case UIOption.TabType.HotKey:
                    {
                        // Keyboard defaults always come from KeyboardInputControl. Controller
                        // defaults follow the pad type that Input.IsPS4 reports.
                        data.KeyboardInput = Input.GetDefaultInputControl(typeof(KeyboardInputControl)).Mapping;
                        if (Input.IsPS4)
                            data.ControllerInput = Input.GetDefaultInputControl(typeof(PS4InputControl)).Mapping;
                        else data.ControllerInput = Input.GetDefaultInputControl(typeof(Xbox360InputControl)).Mapping;

                        HotkeyOptionsOnShow(data);
                        break;
                    }
            }
        }

        /// <summary>
        /// 開啟確認離開窗口
        /// </summary>
        public void OpenStoreConfirmWindow()
        {
            // Shows the language-change confirmation text and tags the window as Store. The other
            // Open...ConfirmWindow methods differ only in their text and window type.
            string text = Data.Get<StringTable>(languageConfirmHintId)?.Text;
            view.OpenConfirmWindow(text, UIOption.ConfirmWindowType.Store);
        }

        /// <summary>
        /// The caller chooses the window type; only the text is fixed.
        /// </summary>
        public void OpenExitConfirmWindow(UIOption.ConfirmWindowType type)
        {
            string text = Data.Get<StringTable>(exitHintId)?.Text;
            view.OpenConfirmWindow(text, type);
        }

        public void OpenSameKeyConfirmWindow(UIOption.ConfirmWindowType type,KeyCode key)
        {
            string text = Data.Get<StringTable>(sameKeyHintId)?.Text;
            view.OpenConfirmWindow(text, type);
        }

        public void OpenApplyConfirmWindow()
        {
            string text = Data.Get<StringTable>(ApplyHintId)?.Text;
            view.OpenConfirmWindow(text, UIOption.ConfirmWindowType.Apply);
        }

        public void OpenRestoreConfirmWindow()
        {
            string text = Data.Get<StringTable>(RestoreHintId)?.Text;
            view.OpenConfirmWindow(text, UIOption.ConfirmWindowType.Restore);
        }

        public void OnMusicVolumnChange()
        {
            Game.MusicPlayer.SetVolume();
        }

        /// <summary>
        /// 紀錄選項
        /// </summary>
        public void StoreSetting(OptionData optiondata)
        {
            // A fresh ConfigData is serialized and overwrites the whole file, so every field must
            // be set here. Fields this screen does not edit are copied from GameConfig below.
            ConfigData config = new ConfigData();
            // Index 0 stores the cht name; any other index stores the chs name.
            config.Language = (optiondata.Language == 0) ? Language.cht.ToString() : Language.chs.ToString();
            // The quality button index picks the level name by its position in
            // QualitySettings.names.
            config.Quality = QualitySettings.names[optiondata.Quality];

            // Rebuilds the resolution list with the same filter and order as OnShow, so the
            // dropdown index maps back to the same text. Changing one filter without the other
            // would save a different resolution than the one chosen.
            Resolution[] resos = Screen.resolutions;
            List<string> resolutions = new List<string>();

            foreach (var item in resos)
            {
                string text = item.width + "x" + item.height;
                float aspect = (float)item.width / (float)item.height;
                if (aspect < supportAspect && !resolutions.Contains(text))
                { 
                    resolutions.Add(text);
                }
            }
            config.Resolution = resolutions[optiondata.CurrentResolution];
            // FullScreen is true only when the chosen mode text equals the current fullscreen
            // text, that is index 1 in the OnShow order.
            config.FullScreen = screenModes[optiondata.CurrentMode] == Data.Get<StringTable>(fullscreenId)?.Text;
            config.MusicVolume = optiondata.MusicVolume;
            config.SoundVolume = optiondata.SoundVolume;

            // Button 0 (open, or skip) becomes true, undoing the mapping OnShow applied.
            config.IsShowNormalGrid = optiondata.Grid == 0;
            config.IsShowElement = optiondata.Element == 0;
            config.IsShowExploreInfo = optiondata.ExploreInfo == 0;
            config.IsSkipSkillEffect = optiondata.SkipSkill == 0;

            // Copied unchanged so that rewriting the file keeps the settings this screen does not
            // show.
            config.ExternalDirectory = GameConfig.ExternalDirectory;
            config.DifficultyValue = GameConfig.DifficultyValue;
            config.TimeScale_Common = GameConfig.TimeScale_Common;
            config.TimeScale_Cinema = GameConfig.TimeScale_Cinema;
            config.TimeScale_Battle = GameConfig.TimeScale_Battle;

            // The inverse of OnShow: button 0 gives vSyncCount 2, button 2 gives 0, and button 1
            // gives 1.
            int vSync = 1;
            if (optiondata.Vsync == 0)
                vSync = 2;
            else if (optiondata.Vsync == 2)
            {
                vSync = 0;
            }
            config.vSyncCount = vSync;

            // JsonUtility writes the public fields of ConfigData by name. WriteAllText replaces
            // any earlier file at GameConfig.ConfigName.
            var json = JsonUtility.ToJson(config);
            System.IO.File.WriteAllText(GameConfig.ConfigName, json);

            Newtonsoft.Json.JsonConvert.DeserializeObject<GameConfig>(json);

            Game.OnGameSet();
            // During a battle some display flags take effect at once. The element indicator
            // follows GameConfig.IsShowElement, and ResetGrid is called on every cell the battle
            // manager returns.
            if (Game.FSM.enabledState.stateName == "InBattle")
            { 
                Game.UI.Get<UIBattle>().element.SetActive(GameConfig.IsShowElement);
                var cellList = Game.BattleStateMachine.BattleManager.GetAllCellList();
                foreach (var item in cellList)
                {
                    item.ResetGrid();
                }
            }
          
            // Reloads everything from GameConfig, so the screen shows what was stored and the data
            // object in use is replaced.
            OnShow();
        }

        /// <summary>
        /// Copies every edited binding into Input's live mappings, one entry at a time, saves them,
        /// and then reloads through OnShow.
        /// </summary>
        public void StoreKeySetting(OptionData optiondata)
        {
            foreach (var item in optiondata.KeyboardInput)
            {
                var key = item.Key;
                var input = item.Value;
                Input.GetInputMapping(InputType.Keyboard)[item.Key] = item.Value;
            }
            // Keyboard bindings are saved through KeyboardInputControl. Controller bindings go to
            // the PS4 or Xbox360 control depending on Input.IsPS4, the same choice RestoreDefault
            // makes.
            Input.Save<KeyboardInputControl>();

            foreach (var item in optiondata.ControllerInput)
            {
                var key = item.Key;
                var input = item.Value;
                Input.GetInputMapping(InputType.Joystick)[item.Key] = item.Value;
            }
            if (Input.IsPS4)
                Input.Save<PS4InputControl>();
            else Input.Save<Xbox360InputControl>();
            OnShow();
        }

        public void SetOptionsIndex(int index)
        {
            currentIndex = index;
        }

        /// <summary>
        /// Fills a scroll item with the row at item.Index in the current tab's list, so that index
        /// must be in range for the list the last builder made. A null item is ignored. The pairing
        /// is recorded so CheckBtnInfo can find the widget again.
        /// </summary>
        public void UpdateOptionBtn(IScrollItme item)
        {
            if (item == null)
                return;
            var info = sort[currentTab][item.Index];
            BtnInfoList[item] = info;
            item.UpdateWidget(new object[] { info });
        }

        /// <summary>
        /// Relabels every recorded widget whose row is named after key; for example, key Menu
        /// matches rows whose OptionName is "Menu", as set in AddHotkey. The new text goes to the
        /// given slot. Items that now show another row are compared by that row's name, so only
        /// rows currently named after key change.
        /// </summary>
        public void CheckBtnInfo(Key key,OptionItemInfo.KeySet set ,KeyCode code)
        {
            foreach (var item in BtnInfoList)
            {
                if (item.Value.OptionName == key.ToString())
                {
                    WGOptionScrollBtn w = item.Key as WGOptionScrollBtn;
                    w.SetKeyText(set, codeChange.KeyCodeTostring(code),false);
                }
            }
        }
        /// <summary>
        /// Fixes the parts of a hotkey row that may not be rebound. Left-stick rows get a fixed
        /// controller text, right-stick rows get fixed sub and controller texts, and LT and RT show
        /// their own names. The skill, equip, potion and rest rows only lose controller editing.
        /// Keys that are not listed are left unchanged.
        /// </summary>
        public void UnableJoyStickSetting(Key key, ref OptionItemInfo info)
        {
            switch (key)
            {
                case Key.LeftAxisUp: 
                    info.ControllerKey = Data.Get<StringTable>("SecondaryInterface3129")?.Text;
                    info.ControllerCanEdit = false;
                    break;
                case Key.LeftAxisDown:
                    info.ControllerKey = Data.Get<StringTable>("SecondaryInterface3130")?.Text;
                    info.ControllerCanEdit = false;
                    break;
                case Key.LeftAxisLeft:
                    info.ControllerKey = Data.Get<StringTable>("SecondaryInterface3131")?.Text;
                    info.ControllerCanEdit = false;
                    break;
                case Key.LeftAxisRight:
                    info.ControllerKey = Data.Get<StringTable>("SecondaryInterface3132")?.Text;
                    info.ControllerCanEdit = false;
                    break;
                case Key.RightAxisUp:
                    info.SubKey = Data.Get<StringTable>("SecondaryInterface3167")?.Text;
                    info.SubKeyCanEdit = false;
                    info.ControllerKey = Data.Get<StringTable>("SecondaryInterface3149")?.Text;
                    info.ControllerCanEdit = false;
                    break;
                case Key.RightAxisDown:
                    info.SubKey = Data.Get<StringTable>("SecondaryInterface3168")?.Text;
                    info.SubKeyCanEdit = false;
                    info.ControllerKey = Data.Get<StringTable>("SecondaryInterface3150")?.Text;
                    info.ControllerCanEdit = false;
                    break;
                case Key.RightAxisLeft:
                    info.SubKey = Data.Get<StringTable>("SecondaryInterface3165")?.Text;
                    info.SubKeyCanEdit = false;
                    info.ControllerKey = Data.Get<StringTable>("SecondaryInterface3151")?.Text;
                    info.ControllerCanEdit = false;
                    break;
                case Key.RightAxisRight:
                    info.SubKey = Data.Get<StringTable>("SecondaryInterface3166")?.Text;
                    info.SubKeyCanEdit = false;
                    info.ControllerKey = Data.Get<StringTable>("SecondaryInterface3152")?.Text;
                    info.ControllerCanEdit = false;
                    break;
                case Key.LT:
                    info.ControllerKey = Key.LT.ToString();
                    info.ControllerCanEdit = false;
                    break;
                case Key.RT:
                    info.ControllerKey = Key.RT.ToString();
                    info.ControllerCanEdit = false;
                    break;
                // Menu shows the keyboard Cancel binding rather than its own and locks both
                // keyboard slots. Its controller slot is not touched here.
                case Key.Menu:
                    info.MainKey = Input.GetKeyCode(InputType.Keyboard,Key.Cancel).ToString();
                    info.MainKeyCanEdit = false;
                    info.SubKeyCanEdit = false;
                    break;
                // Cancel locks both keyboard slots, showing its own keyboard binding as main and a
                // fixed text as sub.
                case Key.Cancel:
                    info.MainKey = Input.GetKeyCode(InputType.Keyboard, Key.Cancel).ToString();
                    info.SubKey = Data.Get<StringTable>("SecondaryInterface3128")?.Text;
                    info.MainKeyCanEdit = false;
                    info.SubKeyCanEdit = false;
                    break;
                case Key.Skill01:
                    info.ControllerCanEdit = false;
                    break;
                case Key.Skill02:
                    info.ControllerCanEdit = false;
                    break;
                case Key.Skill03:
                    info.ControllerCanEdit = false;
                    break;
                case Key.Skill04:
                    info.ControllerCanEdit = false;
                    break;
                case Key.SpecialSkill:
                    info.ControllerCanEdit = false;
                    break;
                case Key.SwitchEquip:
                    info.ControllerCanEdit = false;
                    break;
                case Key.UsePotion:
                    info.ControllerCanEdit = false;
                    break;
                case Key.Rest:
                    info.ControllerCanEdit = false;
                    break;
            }
        }
        #endregion

    }
    /// <summary>
    /// Flat record of everything written to the config file. The field names become the JSON keys,
    /// so renaming one changes the file's format.
    /// </summary>
    class ConfigData
    {
        public string Language;
        public string Quality;
        public string Resolution;
        public bool FullScreen;
        public float MusicVolume;
        public float SoundVolume;
        public bool IsShowNormalGrid;
        public bool IsShowElement;
        public int vSyncCount;
        public bool IsShowExploreInfo;
        public bool IsSkipSkillEffect;
        public string ExternalDirectory;
        public float DifficultyValue;
        public float TimeScale_Cinema;
        public float TimeScale_Battle;
        public float TimeScale_Common;

    }

}
