/*
 * Drives the settings menu. OnShow reads the game FSM's current state to give the second button
 * either a save or a restart look and label. OpenConfirmWindow maps a confirm type to a
 * string-table id and opens the view's confirm window with that text. A missing string-table entry
 * gives a null text.
 */
using System.Collections.Generic;
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// The settings menu's controller: in a battle its second button restarts the battle instead
    /// of saving, and each confirm window takes its question from the string table.
    /// </summary>
    public class CtrlSetting : CtrlFrom
    {
        private const string SaveText = "SettingSave";
        private const string RestartText = "SettingRestart";
        private const string SaveIcon = "Image/UI/UISetting/Save";
        private const string RestartIcon = "Image/UI/UISetting/Restart";

        /// <summary>
        /// Only these three confirm types have an entry; any other ConfirmType makes the indexer in
        /// OpenConfirmWindow throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<UISetting.ConfirmType, string> confirmText = new Dictionary<UISetting.ConfirmType, string>
        {
            { UISetting.ConfirmType.Return, "SettingReturnConfirm" },
            { UISetting.ConfirmType.Exit, "SettingExitConfirm" },
            { UISetting.ConfirmType.Restart, "SettingRestartConfirm" },
        };

        private readonly UISetting view;

        public CtrlSetting(UISetting view)
        {
            this.view = view;
        }

        public void OnShow(List<Animator> buttons)
        {
            // An exact, case-sensitive match on the state name; every other state counts as
            // outside a battle.
            bool inBattle = Game.FSM.enabledState.stateName == "InBattle";
            string icon = inBattle ? RestartIcon : SaveIcon;
            // The second sprite's path is the icon path plus "_On", for example
            // "Image/UI/UISetting/Restart_On". The final flag tells the view whether the restart
            // variant is shown.
            view.ChangeIconAndText(1, Resource.Load<Sprite>(icon), Resource.Load<Sprite>(icon + "_On"),
                Data.Get<StringTable>(inBattle ? RestartText : SaveText)?.Text, inBattle);
        }

        public void OpenConfirmWindow(UISetting.ConfirmType type)
        {
            view.OpenConfirmWindow(Data.Get<StringTable>(confirmText[type])?.Text, type);
        }
    }
}
