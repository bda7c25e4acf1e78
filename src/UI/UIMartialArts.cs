/*
 * Links the martial arts panel to a CtrlMartialArts controller and to UIHome. The controller is
 * created on the first Show and kept for later shows. While shown, the panel listens to UIHome
 * character changes: each one goes to the controller, shows the title objects only for the player
 * character and resets the tab to its first page. Button handlers pass presses on to the
 * controller. The learning window reports back through MartialArtsWindow_OnResult, which refreshes
 * the list and the home character properties only on a positive result.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class UIMartialArts : UIFormMartialArts
    {
        [SerializeField]
        private GameObject[] title;
        [SerializeField]
        private WGMartialArtsBtn[] martialArts;
        private UIHome home;
        private Controller.InputSelectable selectable;
        WGTab tab;
        /// <summary>
        /// Hides the base controller with a typed view; the getter casts, so a base controller of
        /// another type throws InvalidCastException here.
        /// </summary>
        protected new CtrlMartialArts controller
        {
            get => (CtrlMartialArts)base.controller;
            set => base.controller = value;
        }

        protected override void Awake()
        {
            base.Awake();
            tab = GetComponent<WGTab>();
            var inputSelectable = GetComponent<Controller.InputSelectable>();
            SetInputSelectable(inputSelectable);
        }

        public override void Show()
        {
            if (controller == null)
            {
                // Created lazily on first Show and reused afterwards, so the controller keeps its
                // state across hide and show.
                controller = new CtrlMartialArts(this);
            }

            base.Show();
            // UIHome is looked up on each Show; Hide unsubscribes from the instance stored here.
            home = this.UI.Get<UIHome>();
            if (home != null) home.OnCharacterChanged += Home_OnCharacterChanged;
        }

        public override void Hide()
        {
            if (home != null) home.OnCharacterChanged -= Home_OnCharacterChanged;
            base.Hide();
        }

        private void Home_OnCharacterChanged(CharacterMapping mapping)
        {
            controller.OnCharacterChanged(mapping);
            // The title objects are visible only when the selected character's Id equals
            // GameConfig.Player.
            bool isPlayer = mapping.Id == GameConfig.Player;

            for (int i = 0; i < title.Length; i++)
            {
                title[i].SetActive(isPlayer);
            }

            // Each character change returns the tab group to index 0.
            tab.IsOn(0);
        }

        /// <summary>
        /// 刷新武功招式資訊
        /// </summary>
        public void UpdateMartialArts(int index, MartialArtsInfo martialArtsInfo) => martialArts[index].UpdateWidget(martialArtsInfo);

        /// <summary>
        /// 按下武功按鈕時狀態
        /// </summary>
        public void OnMartialArtsBtnIsOn(int index, bool isOn)
        {
            // Only the switch-on event updates the introduction; switch-off is ignored.
            if (isOn) controller.UpdateIntroduction(index);
        }

        /// <summary>
        /// 按下武學按鈕
        /// </summary>
        public void OnSkillsBtnPressed() => controller.SortSkills();

        /// <summary>
        /// 按下內功按鈕
        /// </summary>
        public void OnMantraBtnPressed() => controller.SortMantra();

        /// <summary>
        /// 開啟武功視窗
        /// </summary>
        public void OpenMartialArtsWindow(MartialArtsWindowInfo martialArtsWindowInfo)
        {
            var window = this.UI.Open<UIMartialArtsWindow>();
            window.OpenWindow(martialArtsWindowInfo, MartialArtsWindow_OnResult);
        }

        /// <summary>
        /// 關閉武功視窗
        /// </summary>
        private void MartialArtsWindow_OnResult(bool result)
        {
            // A false result leaves the list and the home character properties unchanged.
            if (result)
            {
                controller.UpdateMartialArts();
                home.UpdateCharacterProperty();
            }
        }

        public void OpenLearnedEmptyWindow(string message)
        {
            this.UI.OpenMessageWindow(message, null, true);
        }
    }
}
