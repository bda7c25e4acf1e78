/*
 * Finds the newest save across manual and auto slots and loads it, and opens the quit
 * confirmation. CheckContinue must run before LoadContinue: it fills both header lists and records
 * the winning slot index and save type in fields that LoadContinue reads.
 */
using Fenratro.Data;
using Fenratro.Utility;

namespace Fenratro.UI
{
    public class CtrlMain : CtrlFrom
    {
        /// <summary>
        /// Slot index padded to two digits plus an extension; manual slot 3 becomes
        /// "PathOfWuxia_03.save".
        /// </summary>
        private const string PathOfWuxia = "PathOfWuxia_{0:00}.{1}";
        private UIMain view;
        private int index;
        private GameSaveType save_type;
        private System.Collections.Generic.List<PathOfWuxiaSaveHeader> saves = null;
        private System.Collections.Generic.List<PathOfWuxiaSaveHeader> autosaves = null;
        private const string endGameID = "SecondaryInterface2409";

        public CtrlMain(UIMain view)
        {
            this.view = view;
        }

        /// <summary>
        /// 如果有存档返回 true
        /// </summary>
        /// <returns>是否有存档</returns>
        public bool CheckContinue()
        {
            saves = Platform.ListSaveHeaderFile(GameSaveType.Manual);
            autosaves = Platform.ListSaveHeaderFile(GameSaveType.Auto);
            bool flag = false;
            // 100 ticks, near the earliest DateTime, so any real save time compares later.
            System.DateTime dateTime = new System.DateTime(100);

            // 查询手动存档中时间最新的
            for (int i = 0; i < saves.Count; i++)
            {
                PathOfWuxiaSaveHeader header = saves[i];
                if (header.HasData)
                {
                    // Strictly later only: manual slots are scanned first, so an auto save with an
                    // equal time does not replace a manual one.
                    if (System.DateTime.Compare(header.SaveTime, dateTime) > 0)
                    {
                        // The same index serves both lists; save_type says which list it refers
                        // to.
                        index = i;
                        dateTime = header.SaveTime;
                        save_type = GameSaveType.Manual;
                        flag = true;
                    }
                }
            }

            // 查询自动存档中时间最新的
            for (int i = 0; i < autosaves.Count; i++)
            {
                PathOfWuxiaSaveHeader header = autosaves[i];
                if (header.HasData)
                {
                    if (System.DateTime.Compare(header.SaveTime, dateTime) > 0)
                    {
                        index = i;
                        dateTime = header.SaveTime;
                        save_type = GameSaveType.Auto;
                        flag = true;
                    }
                }
            }

            return flag;
        }

        public void LoadContinue()
        {
            if (save_type == GameSaveType.Manual)
            {
                // Re-checks the chosen header before loading; an empty slot loads nothing and the
                // view stays open.
                if (!saves[index].HasData) return;
                string path = string.Format(PathOfWuxia, index, "save");
                Game.LoadAsync(path, null);
                view.Hide();
            }
            else
            {
                if (!autosaves[index].HasData) return;
                string path = string.Format(PathOfWuxia, index, "autosave");
                Game.LoadAsync(path, null);
                view.Hide();
            }
        }

        public void OpenQuitGameConfirmWindow()
        {
            // Text is null when the table entry is missing.
            view.OpenConfirmWindow(Data.Get<StringTable>(endGameID)?.Text);
        }
    }
}
