/*
 * Battle screen form that shows and hides the battle widgets on request and forwards player
 * choices to a CtrlBattle created in Start. Callers open the unit menu, unit info, attack or heal
 * previews, attribute list, status and settlement panels. Equipment and medicine requests open a
 * UIBattleInventoryWindow, and a confirmed result from it calls back into CtrlBattle. Key hints
 * switch between keyboard key names and joystick sprites depending on the current input type.
 * Input focus moves between this form and the current state of the state machine passed to
 * Initialize.
 */
using System;
using System.Collections.Generic;
using Fenratro.Battle;
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.FSM.Battle;
using Fenratro.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UIBattle : UIForm
    {
        public enum Staus
        {
            Element
        }

        [SerializeField]
        public WgBattleRound battle_round = null;

        [SerializeField]
        public WGBattleLoading battle_loading = null;

        [SerializeField]
        private WGBattleUnitMenu unit_menu = null;

        [SerializeField]
        private InputSelectable unit_menu_input = null;

        [SerializeField]
        private UIAttributeList attr_list = null;

        [SerializeField]
        private WGBattleInfo uint_info_ally = null;

        [SerializeField]
        private WGBattleInfo uint_info_enemy = null;

        [SerializeField]
        private WGAttackInfo target_info = null;

        [SerializeField]
        private WGHealInfo heal_info = null;

        [SerializeField]
        public WGBattleSettlement battle_settlement = null;

        [SerializeField]
        private UIBattleStatus battleStatus = null;

        [SerializeField]
        public WGBattleTurn battleTurn = null;

        [SerializeField]
        internal WGBattleBillBorard billborard = null;

        [SerializeField]
        public GameObject element = null;

        [SerializeField]
        private WGText LeftKeyboard = null;
        [SerializeField]
        private Image LeftJoystick = null;
        [SerializeField]
        private WGText RightKeyboard = null;
        [SerializeField]
        private Image RightJoystick = null;

        [SerializeField]
        private List<WGText> SkillHotKeys = null;

        /// <summary>
        /// Created in Start. OpenMenu, UpdateMenu, OnEquipClick, OnPotionClick and both inventory
        /// result handlers use it, so they need Start to have run first.
        /// </summary>
        private CtrlBattle ctrl_battle = null;

        /// <summary>
        /// Set by Initialize. On Cancel, its current state takes input back; if Initialize never
        /// ran, the value pushed is null.
        /// </summary>
        private BattleStateMachine currentFsm = null;


        /// <summary>
        /// Turns key bindings into hint text, and LT/RT into joystick sprites, for KeyHintShow.
        /// </summary>
        KeyCodeChange codeChange = new KeyCodeChange();

        /// <summary>
        /// 點擊技能時執行的動作
        /// </summary>
        public System.Action<SkillData> SkillClick
        {
            // SkillClick keeps no state here: both get and set go straight to unit_menu, as
            // RestClick does below.
            get => unit_menu.SkillClick;
            set => unit_menu.SkillClick = value;
        }

        public System.Action<int> KeyBoardSkill
        {
            get => unit_menu.KeyboardSkill;
        }

        /// <summary>
        /// 點擊裝備時執行的動作
        /// </summary>
        public System.Action EquipClick
        {
            // Each read wraps OnEquipClick in a new delegate, so anyone invoking it still passes
            // through the unit_menu check in OnEquipClick.
            get => OnEquipClick;
        }

        /// <summary>
        /// 點擊藥水時執行的動作
        /// </summary>
        public System.Action PotionClick { get => OnPotionClick; }

        /// <summary>
        /// 休息時執行的動作
        /// </summary>
        public System.Action RestClick
        {
            get => unit_menu.RestClick;
            set => unit_menu.RestClick = value;
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnDestroy()
        {
            // Removes this form from the input stack that SetWinLose pushes it onto.
            Game.Input.Pop(this);
        }

        public void Initialize(BattleStateMachine fsm)
        {
            currentFsm = fsm;
        }

        // Start is called before the first frame update
        protected override void Start()
        {
            // The menu starts hidden until OpenMenu shows it. The controller is built here and
            // receives this form.
            unit_menu.Hide();
            ctrl_battle = new CtrlBattle(this);

            // Element widget visibility follows GameConfig.IsShowElement, read once at start.
            element.SetActive(GameConfig.IsShowElement);

            base.Start();
        }

        public void SendBillborard(BillborardArg arg) => billborard.SendEvent(arg);

        /// <summary>
        /// 開啟 UIBattle Menu
        /// </summary>
        /// <param name="_unit"></param>
        /// <param name="_is_show_skill"></param>
        /// <param name="is_show_special"></param>
        /// <param name="is_show_item"></param>
        public void OpenMenu(WuxiaUnit _unit, bool _is_show_skill, bool is_show_special, bool is_show_item)
        {
            // The controller learns the unit before the menu is shown and filled, and the hints
            // are refreshed last so they match the current device.
            ctrl_battle.SetCurrentUnit(_unit);
            unit_menu.Show();
            unit_menu.SetUnit(_unit, _is_show_skill, is_show_special, is_show_item);
            KeyHintShow();
        }

        /// <summary>
        /// 關閉 UIBattle Manu
        /// </summary>
        public void CloseMenu()
        {
            unit_menu.Hide();
        }

        /// <summary>
        /// 更新 UIBattle Menu
        /// </summary>
        /// <param name="_unit"></param>
        /// <param name="_is_show_skill"></param>
        /// <param name="is_show_special"></param>
        /// <param name="is_show_item"></param>
        public void UpdateMenu(WuxiaUnit _unit, bool _is_show_skill, bool is_show_special, bool is_show_item)
        {
            // Same as OpenMenu, but it leaves the menu's visibility and the key hints as they are.
            ctrl_battle.SetCurrentUnit(_unit);
            unit_menu.SetUnit(_unit, _is_show_skill, is_show_special, is_show_item);
        }

        /// <summary>
        /// 設定 UIBattle Menu 所使用的輸入裝置
        /// </summary>
        public void SetMenuInput()
        {
            // Hands input selection to the menu's selectable and selects its first entry.
            SetInputSelectable(unit_menu_input);
            unit_menu_input.SetFirstSelected();
        }

        /// <summary>
        /// 開啟 UIBattle Unit Info
        /// </summary>
        /// <param name="unit"></param>
        public void UpdateUnitInfo(WuxiaUnit unit)
        {
            // Both panels are hidden first so only one stays up. Enemies of the player faction go
            // to the enemy panel; every other unit goes to the ally panel.
            CloseUnitInfo();
            if (unit.IsEnemy(Faction.Player))
            {
                uint_info_enemy.UpdateInfo(unit);
            }
            else
            {
                uint_info_ally.UpdateInfo(unit);
            }
        }

        /// <summary>
        /// 關閉 USBattle Unit Info
        /// </summary>
        public void CloseUnitInfo()
        {
            uint_info_ally.Hide();
            uint_info_enemy.Hide();
        }

        /// <summary>
        /// 開啟 UIBattle Battle Status
        /// </summary>
        /// <param name="_unit"></param>
        public void OpenBattleStatus(WuxiaUnit _unit)
        {
            battleStatus.Show();
            battleStatus.UpdateView(_unit);
        }

        /// <summary>
        /// 開啟 UIBattle Atribute List
        /// </summary>
        /// <param name="_element"></param>
        /// <param name="_callback"></param>
        /// <param name="_oncancel"></param>
        public void OpenAttributeList(int _element, System.Action<int> _callback, System.Action _oncancel)
        {
            attr_list.Show();
            // The list reports the chosen element through _callback, or a cancel through
            // _oncancel.
            attr_list.SetOriginElement(_element, _callback, _oncancel);
        }

        // 裝備按下執行的動作
        public void OpenWeaponWindow(InventoryWindowInfo inventoryWindowInfo)
        {
            // 以背包interface建立一個新的背包畫面
            UIBattleInventoryWindow inventoryWindow =
            // 加入至ui頁面中
            UI.Open<UIBattleInventoryWindow>();
            // Weapon mode. A true result from the window triggers CtrlBattle.OnChangeWeapon.
            inventoryWindow.SetIsMedicine(false);
            inventoryWindow.OpenWindow(inventoryWindowInfo, WeaponWindow_OnResult);
        }

        //藥品按下執行的動作
        public void OpenMedicineWindow(InventoryWindowInfo inventoryWindowInfo)
        {
            UIBattleInventoryWindow inventoryWindow =
            // 加入至ui頁面中
            UI.Open<UIBattleInventoryWindow>();
            // Same window in medicine mode. A true result goes to CtrlBattle.OnUseMedicine.
            inventoryWindow.SetIsMedicine(true);
            inventoryWindow.OpenWindow(inventoryWindowInfo, MedicineWindow_OnResult);
        }

        private void WeaponWindow_OnResult(bool result)
        {
            // Only a true result acts; a false result leaves the battle as it is.
            if (result)
            {
                ctrl_battle.OnChangeWeapon();
            }
        }

        private void MedicineWindow_OnResult(bool result)
        {
            if (result)
            {
                ctrl_battle.OnUseMedicine();
            }
        }

        public void OpenInventoryEmptyWindow(string message) => UI.OpenMessageWindow(message);

        /// <summary>
        /// 開啟 UIBattle Win Lose Window
        /// </summary>
        /// <param name="type"></param>
        /// <param name="callBack"></param>
        /// <param name="list"></param>
        public void SetWinLose(WinLoseType type, Action callBack, List<BattleDropProp> list)
        {
            // Unit info and menu are closed first. This form then takes input so OnKeyDown can
            // forward presses to the settlement panel.
            CloseUnitInfo();
            CloseMenu();
            Game.Input.Push(this);
            battle_settlement.Show();
            battle_settlement.SetWinLose(type, callBack, list);
        }

        /// <summary>
        /// 開啟 UIBattle Attack Info
        /// </summary>
        /// <param name="_hit_rate"></param>
        /// <param name="_cri_rate"></param>
        /// <param name="_damage"></param>
        /// <param name="_dir"></param>
        /// <param name="_is_weak"></param>
        /// <param name="_unit"></param>
        public void OpenAttackInfo(int _hit_rate, int _cri_rate, int _damage, DamageDirection _dir, bool _is_weak, WuxiaUnit _unit)
        {
            // Predict mode is switched on before showing, and the target is filled last.
            // CloseAttackInfo reverses this by hiding first and then turning predict mode off.
            target_info.SetPredictInfo(true);
            target_info.Show();
            target_info.UpdateTarget(_hit_rate, _cri_rate, _damage, _dir, _is_weak, _unit);
        }

        /// <summary>
        /// 關閉 UIBattle Attck Info
        /// </summary>
        public void CloseAttackInfo()
        {
            target_info.Hide();
            target_info.SetPredictInfo(false);
        }

        /// <summary>
        /// 開啟 UIBattle Heal Info
        /// </summary>
        /// <param name="_hit_rate"></param>
        /// <param name="_cri_rate"></param>
        /// <param name="_damage"></param>
        /// <param name="_is_weak"></param>
        /// <param name="_unit"></param>
        public void OpenHealInfo(int _hit_rate, int _cri_rate, int _damage, bool _is_weak, WuxiaUnit _unit)
        {
            // The heal preview follows the same order as OpenAttackInfo, without a damage
            // direction.
            heal_info.SetPredictInfo(true);
            heal_info.Show();
            heal_info.UpdateTarget(_hit_rate, _cri_rate, _damage, _is_weak, _unit);
        }

        /// <summary>
        /// 關閉 UIBattle Heal Info
        /// </summary>
        public void CloseHealInfo()
        {
            heal_info.Hide();
            heal_info.SetPredictInfo(false);
        }

        /// <summary>
        /// 顯示裝備
        /// </summary>
        public void OnEquipClick()
        {
            // Does nothing when the menu isn't offering equipment for the current unit, so calls
            // through EquipClick follow the menu's current options.
            if (!unit_menu.GetShowEquip())
                return;

            ctrl_battle.ShowWeapon();
        }

        /// <summary>
        /// 顯示藥品
        /// </summary>
        public void OnPotionClick()
        {
            // Same guard as OnEquipClick, using the menu's potion flag.
            if (!unit_menu.GetShowPotion())
                return;
            ctrl_battle.ShowMedicine();
        }

        /// <summary>
        /// 顯示戰鬥中Loading
        /// </summary>
        public void ShowLoading()
        {
            // Loading and the round display are swapped: battle_round hides while loading shows
            // and comes back when loading hides. battle_loading may be left unassigned.
            battle_loading?.Show();
            battle_round.Hide();
        }

        /// <summary>
        /// 隱藏戰鬥中Loading
        /// </summary>
        public void HideLoading()
        {
            battle_loading?.Hide();
            battle_round.Show();
        }

        /// <summary>
        /// 刷新戰鬥中按鍵提示
        /// </summary>
        public void RefreshKeyHint()
        {
            KeyHintShow();
        }

        private void KeyHintShow()
        {
            if (Input.CurrentInputType == InputType.Keyboard)
            {
                // In keyboard mode every hotkey text is shown, and LT/RT show key names instead of
                // joystick sprites.
                foreach (WGText ht in SkillHotKeys)
                {
                    ht.gameObject.SetActive(true);
                }
                LeftKeyboard.gameObject.SetActive(true);
                LeftJoystick.gameObject.SetActive(false);
                RightKeyboard.gameObject.SetActive(true);
                RightJoystick.gameObject.SetActive(false);

                LeftKeyboard.Text = codeChange.KeyCodeTostring(Input.GetKeyCode(InputType.Keyboard, Key.LT));
                RightKeyboard.Text = codeChange.KeyCodeTostring(Input.GetKeyCode(InputType.Keyboard, Key.RT));

                // SkillHotKeys needs at least eight entries, in this order: four skills, special
                // skill, switch equip, use potion and rest. Entries past the eighth are shown but
                // get no text.
                SkillHotKeys[0].Text = codeChange.KeyCodeTostring(Input.GetKeyCode(InputType.Keyboard, Key.Skill01));
                SkillHotKeys[1].Text = codeChange.KeyCodeTostring(Input.GetKeyCode(InputType.Keyboard, Key.Skill02));
                SkillHotKeys[2].Text = codeChange.KeyCodeTostring(Input.GetKeyCode(InputType.Keyboard, Key.Skill03));
                SkillHotKeys[3].Text = codeChange.KeyCodeTostring(Input.GetKeyCode(InputType.Keyboard, Key.Skill04));
                SkillHotKeys[4].Text = codeChange.KeyCodeTostring(Input.GetKeyCode(InputType.Keyboard, Key.SpecialSkill));
                SkillHotKeys[5].Text = codeChange.KeyCodeTostring(Input.GetKeyCode(InputType.Keyboard, Key.SwitchEquip));
                SkillHotKeys[6].Text = codeChange.KeyCodeTostring(Input.GetKeyCode(InputType.Keyboard, Key.UsePotion));
                SkillHotKeys[7].Text = codeChange.KeyCodeTostring(Input.GetKeyCode(InputType.Keyboard, Key.Rest));
            }
            else
            {
                // For any other input type, all hotkey texts hide and LT/RT are shown as joystick
                // sprites.
                foreach (WGText ht in SkillHotKeys)
                {
                    ht.gameObject.SetActive(false);
                }
                LeftKeyboard.gameObject.SetActive(false);
                LeftJoystick.gameObject.SetActive(true);
                RightKeyboard.gameObject.SetActive(false);
                RightJoystick.gameObject.SetActive(true);

                LeftJoystick.sprite = codeChange.GetJoyStickImage(Key.LT); ;
                RightJoystick.sprite = codeChange.GetJoyStickImage(Key.RT); ;
            }
        }

        /// <summary>
        /// 按下指定的key時觸發該事件。
        /// </summary>
        /// 
        /// <param name="key"></param>
        public override void OnKeyDown(Key key)
        {
            // Hints are refreshed on every key press, so they follow a change of input device.
            KeyHintShow();
            base.OnKeyDown(key);

            switch (key)
            {
                // Cancel gives input back from this form to the state machine's current state,
                // then clears the menu tip and button effects.
                case Key.Cancel:
                    Game.Input.Pop(this);
                    Game.Input.Push(currentFsm?.CurrentState);
                    unit_menu.HideTip();
                    unit_menu.ResetBtnsDynamics();
                    break;
            }
            // Runs for every key, Cancel included, after the switch.
            battle_settlement.OnBattleSettlementClick();
        }

        public bool CheckUnitMenu()
        {
            // True while the unit menu is active.
            return unit_menu.IsActive();
        }
    }
}
