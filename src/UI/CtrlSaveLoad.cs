/*
 * Backs the save and load form. OnShow fetches manual and automatic save headers from the platform
 * and sets the title for the mode, UpdateSaveLoad picks the list for a tab, and UpdateSaveLoadBtn
 * turns one header into a scroll row. UpdateSelectSaveIndex keeps the picked slot. ExecuteSaveLoad
 * then either asks for confirmation or goes straight to ConfirmSaveLoad, which builds the slot's
 * file name and starts the async save or load. categoryIndex 0 means manual saves and other values
 * mean automatic ones, and OnHide returns both indices to -1.
 */
using System;
using System.Collections.Generic;
using Fenratro.Data;

using System.IO;

using UnityEngine;
using Fenratro.Manager;
using Fenratro.Utility;

namespace Fenratro.UI
{
    public class CtrlSaveLoad : CtrlFrom
    {
        const string SaveConfirmHint = "SecondaryInterface2106";
        const string LoadConfirmHint = "SecondaryInterface2108";
        const string MainMenuLoadConfirmHint = "SecondaryInterface2107";
        const string SaveTitleHint = "SecondaryInterface2101";
        const string LoadTitleHint = "SecondaryInterface2102";


        const string unit_first = "Unit_First";
        const string unit_year = "Unit_Year";
        const string unit_month = "Unit_Month";
        const string total_hours = "SecondaryInterface2113";
        const string total_minutes = "SecondaryInterface2114";
        const string day = "SecondaryInterface2110";
        const string night = "SecondaryInterface2111";

        /// <summary>
        /// String-table key with a two-digit number: 7 becomes Number_07.
        /// </summary>
        const string number = "Number_{0:00}";
        const string roundOfTime = "RoundOfTime_";

        /// <summary>
        /// Slot file name: slot 3 of kind save gives PathOfWuxia_03.save.
        /// </summary>
        const string PathOfWuxia = "PathOfWuxia_{0:00}.{1}";
        const int MaxSaveCount = 20;

        private UISaveLoad view;

        public bool isSave { get; private set; } = true;

        /// <summary>
        /// These stay null until OnShow fills them, and the other methods index into them.
        /// </summary>
        private List<PathOfWuxiaSaveHeader> saves = null;
        private List<PathOfWuxiaSaveHeader> autosaves = null;

        /// <summary>
        /// -1 marks that no tab and no slot have been picked.
        /// </summary>
        private int categoryIndex = -1;
        private int saveIndex = -1;

        public CtrlSaveLoad(UISaveLoad view) {
            this.view = view;
        }

        /// <summary>
        /// UI進入更新
        /// </summary>
        /// <param name="isSave"></param>
        public void OnShow(bool isSave) {
            this.isSave = isSave;
            saves = Platform.ListSaveHeaderFile(GameSaveType.Manual);
            autosaves = Platform.ListSaveHeaderFile(GameSaveType.Auto);
            if (isSave) {
                string title = Data.Get<StringTable>(SaveTitleHint).Text;
                view.UpdateTitle(title);
            }
            else {
                string title = Data.Get<StringTable>(LoadTitleHint).Text;
                view.UpdateTitle(title);
            }
            
            view.UpdateSaveLoad();
        }

        /// <summary>
        /// UI離開關閉更新
        /// </summary>
        public void OnHide() {
            // Resetting to -1 makes the next UpdateSaveLoad treat its tab as newly chosen.
            categoryIndex = -1;
            saveIndex = -1;
        }

        /// <summary>
        /// 更新列表
        /// </summary>
        /// <param name="index"></param>
        public void UpdateSaveLoad(int index) {
            // Read before categoryIndex changes; true only when slot 0 is the current pick.
            bool updateSaveCount = saveIndex == 0;
            // True when the tab differs from the last one, including the first call after OnHide,
            // when categoryIndex is -1.
            bool isCategory = index == categoryIndex ? false : true;

            categoryIndex = index;
            if (categoryIndex == 0) {
                view.UpdateSaveLoad(saves.Count, isCategory, updateSaveCount);
            }
            else {
                view.UpdateSaveLoad(autosaves.Count, isCategory, updateSaveCount);
            }
        }

        /// <summary>
        /// 更新存/讀檔內容
        /// </summary>
        /// <param name="item"></param>
        public void UpdateSaveLoadBtn(IScrollItme item) {
            PathOfWuxiaSaveHeader header = null;
            // Saving writes only to manual slots, so the manual list is used whatever the tab.
            if (isSave){
                header = saves[item.Index];
                
            }
            else {
                // Loading reads automatic headers only on tab 1; any other tab shows manual
                // headers.
                if (categoryIndex == 1) {
                    header = autosaves[item.Index];
                }
                else {
                    header = saves[item.Index];
                }
            }

            var data = new SaveLoadScrollInfo();
            data.hasdata = header.HasData;
            data.number = item.Index.ToString();
            data.name = header.Name;
            if (header.ScreenShotData != null) {
                // The texture is created at the stored size, and LoadImage then decodes the image
                // bytes into it.
                var tex = new Texture2D((int)header.ScreenShotSize.x, (int)header.ScreenShotSize.y, TextureFormat.RGB24, false);
                tex.LoadImage(header.ScreenShotData);
                var rect = new Rect(0, 0, header.ScreenShotSize.x, header.ScreenShotSize.y);
                // The sprite's pivot is at its center.
                data.screenshot = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f));
            }

            data.title = header.QuestName;

            string first = this.Data.Get<StringTable>(unit_first)?.Text;
            string year = this.Data.Get<StringTable>(unit_year)?.Text;
            string month = this.Data.Get<StringTable>(unit_month)?.Text;
            // The year text is the leading unit, then the number's string-table text, then the
            // year unit; year 3 looks up Number_03.
            data.year = first + this.Data.Get<StringTable>(string.Format(number, header.Year))?.Text + year;
            data.month = this.Data.Get<StringTable>(string.Format(number, header.Month))?.Text + month;
            // The key is RoundOfTime_ followed by the header's round, with no padding.
            data.season = this.Data.Get<StringTable>(roundOfTime + header.RoundOfMonth)?.Text;
            // CurrentTime 1 shows the day text; any other value shows night.
            data.daynight = this.Data.Get<StringTable>(header.CurrentTime == 1 ? day : night)?.Text;
            data.savedate = header.SaveTime.ToString("yyyy / MM / dd");          
            data.savetime = header.SaveTime.ToString("HH : mm");
            // Whole hours of play, including full days. 27 hours of play shows 27.
            data.totalhour = ((int)header.TotalTime.TotalHours).ToString() +  this.Data.Get<StringTable>(total_hours)?.Text;
            // Minutes is the 0–59 remainder, so 27 hours 5 minutes shows as 27 and 5.
            data.totalminute = header.TotalTime.Minutes.ToString() + this.Data.Get<StringTable>(total_minutes)?.Text;

            if (item == null) {
                return;
            }
            item.UpdateWidget(data);
        }

        /// <summary>
        /// 保留存讀檔 index
        /// </summary>
        /// <param name="index"></param>
        public void UpdateSelectSaveIndex(int index) {
            saveIndex = index;
        }

        /// <summary>
        /// 存讀檔執行
        /// </summary>
        public void ExecuteSaveLoad() {
            if (isSave) {
                PathOfWuxiaSaveHeader header = saves[saveIndex];
                // Saving into a slot with no name skips the overwrite prompt.
                if(header.Name.IsNullOrEmpty()) {
                    ConfirmSaveLoad();
                    return;
                }
                string message = Data.Get<StringTable>(SaveConfirmHint).Text;
                view.OpenConfirmWindow(message);
            }
            else {
                PathOfWuxiaSaveHeader header = null;
                if (categoryIndex == 1) {
                    header = autosaves[saveIndex];
                }
                else {
                    header = saves[saveIndex];
                }

                // Picking an empty slot to load opens no window.
                if (header.HasData) {
                    string message = Data.Get<StringTable>(LoadConfirmHint).Text;                    

                    var FSM = Game.FSM;
                    // From the main menu a different prompt text is used.
                    switch (FSM.enabledState.stateName) {
                        case "MainMenu"://在主選單
                            message = Data.Get<StringTable>(MainMenuLoadConfirmHint).Text;
                            break;
                        default:
                            break;
                    }

                    view.OpenConfirmWindow(message);
                }
            }

        }

        /// <summary>
        /// 確認存讀檔
        /// </summary>
        public void ConfirmSaveLoad() {
            if (isSave) {
                #region 存檔
                // Manual saves always use the save extension; only loads from the automatic tab
                // use autosave.
                string path = string.Format(PathOfWuxia, saveIndex, "save");
                view.HideBlur();
                // OnSaveFinish is passed as the callback and reloads the headers through OnShow.
                Game.SaveAsync(path, OnSaveFinish);
                view.ShowBlur();                
                #endregion
            }
            else {
                UI.HideTeamMemeberUI();
                Game.UI.Open<UILoading>();
                // Category 0 reads manual files; any other value reads automatic ones.
                if (categoryIndex == 0) {
                    #region 讀檔
                    if (saves[saveIndex].HasData == false) {
                        return;
                    }

                    string path = string.Format(PathOfWuxia, saveIndex, "save");
                    Game.LoadAsync(path, null);
                    view.Hide();

                    #endregion
                }
                else {
                    #region 讀auto檔
                    if (autosaves[saveIndex].HasData == false) {
                        return;
                    }

                    string path = string.Format(PathOfWuxia, saveIndex, "autosave");
                    Game.LoadAsync(path, null);
                    view.Hide();
                    #endregion
                }
           }
        }       

        /// <summary>
        /// Call back
        /// </summary>
        public void OnSaveFinish() {
            // Rebuilds both header lists and the view so that the slot just written appears.
            OnShow(isSave);
        }
    }
}
