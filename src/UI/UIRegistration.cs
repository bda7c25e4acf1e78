/*
 * Drives character creation: gender, portrait, four attribute values and traits on a property
 * page, then surname and first name on a name page, before entering the game. The form keeps two
 * state levels: status follows the page (Normal, InputProperty, InputName, or None while leaving),
 * and propertyStatus tracks which sub-group inside the property page owns input. Page changes fire
 * animator triggers and raise Block, and the matching Ready methods lower it and move input.
 * CtrlRegistration, created on first Show, holds the data and pushes results back through the
 * Update methods. Holding an add or subtract button repeats the calculation with a growing step
 * computed in FixedUpdate.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenratro.Components;
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.Global;
using UnityEngine;
using UnityEngine.UI;
using Fenratro;
using UnityEngine.EventSystems;
using Fenratro.Utility;
using Fenratro.Events;

namespace Fenratro.UI
{
    public class UIRegistration : UIForm
    {
        public bool IsShowIn = false;

        /// <summary>
        /// Page animator whose triggers name the transition between pages.
        /// </summary>
        public UIDynamic dynamic;

        [SerializeField]
        private UIDynamic diceDynamic;

        public List<WGBorder> BorderList;

        public List<WGGender> Genders;
        public List<WGHead> Heads;
        public Image BigHead;
        public WGFourAttributes FourAttributes;
        public WGTrait TraitUI;
        public WGTip TraitTip;
        public InputField InputLastName;
        public InputField InputFirstName;
        public InputSelectable Input_Property;
        public InputSelectable GenderSelectable;
        public InputSelectable HeadSelectable;
        public InputSelectable ValueSelectable;
        public InputSelectable UnSelectTraitSelectable;
        public InputSelectable SelectedTraitSelectable;
        public InputSelectable Input_Name;
        /// <summary>
        /// Which group within the property page owns input; None means the top-level Input_Property
        /// list.
        /// </summary>
        public enum PropertyStatus
        {
            [DisplayName("未進入項目")]
            None,
            [DisplayName("性別")]
            Gender,
            [DisplayName("頭像")]
            Head,
            [DisplayName("四維")]
            Value,
            [DisplayName("待選特質")]
            UnLearnTrait,
            [DisplayName("所選特質")]
            LearnedTrait,
        }
        [SerializeField]
        public Animator Marquee;

        private CtrlRegistration controller;

        public Action OnEnterMain;
        public Action OnEnterGame;

        /// <summary>
        /// Group currently holding input, kept so it can be removed before the next one is set.
        /// </summary>
        InputSelectable currentSelectable;
        /// <summary>
        /// Input_Property selection captured on each SetInput, used to return to the same row when
        /// going back to None.
        /// </summary>
        InputNavigation currentNavi;

        public enum Status
        {
            None,
            Normal,
            InputName,
            InputProperty,
        }
        /// <summary>
        /// Show resets this to Normal; InputProperty and InputName are set only when
        /// OnInput_PropertyReady or OnInput_NameReady runs.
        /// </summary>
        private Status status = Status.Normal;
        private PropertyStatus propertyStatus = PropertyStatus.None;


        public bool IsInputName=false;
        public GameObject Block;

        /// <summary>
        /// Together with heldTime this makes a held attribute button repeat: FixedUpdate grows
        /// heldTime while isDown, and a release resets both.
        /// </summary>
        bool isDown = false;
        float heldTime = 0;

        [SerializeField]
        private TouchController TouchArea;

        [SerializeField]
        private WGKeyTip keyTip;
        private GameCamera camera;

        private List<TipInfo> infos = new List<TipInfo>();

        /// <summary>
        /// Both name fields are clamped on every edit through NameCheck, and each border reports
        /// its selection so the others can be deselected.
        /// </summary>
        protected override void Awake()
        {
            TouchArea.OnMouseDown += OnMouseDown;

            base.Awake();

            InputLastName.onValueChanged.AddListener(a => { NameCheck(InputLastName); });
            InputFirstName.onValueChanged.AddListener(a => { NameCheck(InputFirstName); });
            for (int i = 0; i < BorderList.Count; i++)
            {
                BorderList[i].onSelect = OnBorderSelect;
            }
        }

        public void UpdateFourAttributes(FourAttributesInfo _info)
        {
            FourAttributes.UpdateWidget(_info);
        }

        public void UpdateTrait(TraitUIInfo _trait)
        {
            TraitUI.UpdateWidget(_trait);
        }

        /// <summary>
        /// Genders match when their GameObject name contains the gender's enum text. Heads match on
        /// the second underscore-separated part, so "Head_03" matches a portrait "P_03" through
        /// "03". Both names need an underscore or index 1 throws, and every matching item is turned
        /// on.
        /// </summary>
        public void UpdateView(RegistrationInfo _info)
        {
            for (int i = 0; i < Genders.Count; i++)
            {
                var Gender = Genders[i];
                if (Gender.name.Contains(_info.Gender.ToString()))
                {
                    Gender.IsOn();
                }
            }

            for (int i = 0; i < Heads.Count; i++)
            {
                string[] Split_Head = Heads[i].name.Split('_');
                string[] Split_Protrait = _info.Protrait.Split('_');
                if (Split_Head[1] == Split_Protrait[1])
                {
                    Heads[i].IsOn();
                }
            }

            // A missing half portrait, attribute info or trait info leaves the current widget
            // unchanged.
            if (_info.HalfProtrait != null)
                UpdateBigHead(_info.HalfProtrait);
            for (int i = 0; i < _info.HeadSprites.Length; i++)
            {
                UpdateHead(i, _info.HeadSprites[i]);
            }

            InputLastName.text = _info.SurName;
            InputFirstName.text = _info.Name;

            if (_info.FourAttributes != null)
                FourAttributes.UpdateWidget(_info.FourAttributes);
            if (_info.traitInfo != null)
                TraitUI.UpdateWidget(_info.traitInfo);
        }

        /// <summary>
        /// Edits to either name field are forwarded to the controller.
        /// </summary>
        public void OnInputLastNameChanged(string value)
        {
            controller.SetLastName(value);
        }

        public void OnInputFitstNameChanged(string value)
        {
            controller.SetFitstName(value);
        }

        public void UpdateName(string surName, string Name)
        {
            InputLastName.text = surName;
            InputFirstName.text = Name;
        }

        public void UpdateBigHead(Sprite _bighead)
        {
            BigHead.sprite = _bighead;
        }

        public void UpdateHead(int _idx, Sprite _head)
        {
            Heads[_idx].SetHead(_head);
        }

        public override void Show()
        {
            // The controller is created once but re-initialized on every Show, before input is
            // pushed.
            if (controller == null)
            {
                this.controller = new CtrlRegistration(this);
            }

            keyTip.SetString(WGKeyTip.TipType.Normal);

            // The camera is looked up on each Show and reused by Hide, so Hide needs a Show to
            // have run first.
            camera = FindObjectOfType<GameCamera>();
            camera.Mode = camera.Mode;
            camera.Blur(false, 0.1f, null, 1.5f);

            controller.Initialize();
            Game.Input.Push(this);
            base.Show();
            IsShowIn = true;
            status = Status.Normal;
            EnterInput_Property();
            ResetCurrentHead();
            SetInput(propertyStatus);
            // Recorded as the current group so the next SetInput or OnInput_NameReady removes it.
            currentSelectable = Input_Property;

            // Plays the door sound on entry; BackToInput_Normal plays the same sound on exit.
            Game.Event.Send(new SoundEventArgs
            {
                Parent = Game.UI.Canvas.gameObject,
                SoundPath = "Audio/Sound/UI/UISE_Door03.wav",
                Delay = 0f,
                Is3D = false,
                SoundVolume = 1.0f
            });
        }

        /// <summary>
        /// Maps 1–5 to the property sub-groups; any other value, including 0, is ignored.
        /// </summary>
        public void InputChange(int state)
        {
            switch (state)
            {
                case 1:
                    SetInput(PropertyStatus.Gender);
                    break;
                case 2:
                    SetInput(PropertyStatus.Head);
                    break;
                case 3:
                    SetInput(PropertyStatus.Value);
                    break;
                case 4:
                    SetInput(PropertyStatus.UnLearnTrait);
                    break;
                case 5:
                    SetInput(PropertyStatus.LearnedTrait);
                    break;
            }
        }

        /// <summary>
        /// Same mapping plus 0 for None, with the pointer flag set so hovering switches groups
        /// without moving the selection.
        /// </summary>
        public void PointerEnterChange(int state)
        {
            switch (state)
            {
                case 0:
                    SetInput(PropertyStatus.None, true);
                    break;
                case 1:
                    SetInput(PropertyStatus.Gender, true);
                    break;
                case 2:
                    SetInput(PropertyStatus.Head, true);
                    break;
                case 3:
                    SetInput(PropertyStatus.Value, true);
                    break;
                case 4:
                    SetInput(PropertyStatus.UnLearnTrait, true);
                    break;
                case 5:
                    SetInput(PropertyStatus.LearnedTrait, true);
                    break;
            }
        }

        /// <summary>
        /// Returns early when the group is unchanged. For LearnedTrait, if nothing remains after
        /// the first navigation is dropped, it returns before switching, and the current group
        /// keeps input.
        /// </summary>
        private void SetInput(PropertyStatus propertyStatus,bool IsPointer = false)
        {
            if (this.propertyStatus == propertyStatus)
                return;
            InputSelectable inputSelectable = Input_Property;

            // Captured before the switch so a later return to None can restore this row.
            currentNavi = Input_Property.CurrentSelected;

            switch (propertyStatus)
            {
                case PropertyStatus.None:
                    HideTraitTip();
                    inputSelectable = Input_Property;
                    break;
                case PropertyStatus.Gender:
                    HideTraitTip();
                    inputSelectable = GenderSelectable;
                    break;
                case PropertyStatus.Head:
                    HideTraitTip();
                    inputSelectable = HeadSelectable;
                    break;
                case PropertyStatus.Value:
                    HideTraitTip();
                    inputSelectable = ValueSelectable;
                    break;
                // Trait groups rebuild their navigation list from their children and drop entry 0.
                // Only the trait cases leave the trait tip open.
                case PropertyStatus.UnLearnTrait:
                    inputSelectable = UnSelectTraitSelectable;
                    UnSelectTraitSelectable.SetAllChildToInputNavigations(false);
                    UnSelectTraitSelectable.InputNavigations.RemoveAt(0);
                    break;
                case PropertyStatus.LearnedTrait:
                    SelectedTraitSelectable.SetAllChildToInputNavigations(false);
                    SelectedTraitSelectable.InputNavigations.RemoveAt(0);
                    if (SelectedTraitSelectable.InputNavigations.Count == 0)
                        return;
                    inputSelectable = SelectedTraitSelectable;
                    break;
            }

            // The old group goes out before the new one comes in, so one group takes input at a
            // time.
            RemoveInputSelectable(currentSelectable);
            this.propertyStatus = propertyStatus;
            currentSelectable = inputSelectable;
            SetInputSelectable(inputSelectable);

            if (IsPointer)
                return;

            // Keyboard entry into a sub-group selects its first navigation. Returning to None
            // restores the row captured above, or the first row if none was recorded.
            if (propertyStatus == PropertyStatus.None)
                inputSelectable.CurrentSelected = currentNavi == null ? Input_Property.InputNavigations[0] : currentNavi;
            else
                inputSelectable.CurrentSelected = inputSelectable.InputNavigations[0];
        }

        /// <summary>
        /// Turns on the first portrait and turns off all the others.
        /// </summary>
        public void ResetCurrentHead()
        {
            for (int i = 0; i < Heads.Count; i++)
            {
                if (i == 0)
                {
                    Heads[i].IsOn();
                }
                else
                {
                    Heads[i].IsOff();
                }
            }
        }

        /// <summary>
        /// Starts the move to the name page; Block stays up until OnInput_NameReady lowers it.
        /// </summary>
        public void EnterInput_Name()
        {
            dynamic.SetTrigger("Input_Name");
            Marquee.SetTrigger("Stop");
            Block.SetActive(true);
        }

        /// <summary>
        /// Name page ready: status becomes InputName and input moves from the property group to
        /// Input_Name.
        /// </summary>
        public void OnInput_NameReady()
        {
            status = Status.InputName;
            Block.SetActive(false);
            RemoveInputSelectable(currentSelectable);
            SetInputSelectable(Input_Name);
            Input_Name.SetFirstSelected();
        }

        public void EnterInput_Property()
        {
            dynamic.SetTrigger("Input_Property");
            Block.SetActive(true);
        }

        /// <summary>
        /// Property page ready: input leaves Input_Name and returns to the first row of
        /// Input_Property.
        /// </summary>
        public void OnInput_PropertyReady()
        {
            status = Status.InputProperty;
            Block.SetActive(false);
            RemoveInputSelectable(Input_Name);
            SetInputSelectable(Input_Property);
            Input_Property.CurrentSelected = Input_Property.InputNavigations[0];
        }

        public void EnterGame()
        {
            Block.SetActive(false);
            Hide();
            OnEnterGame?.Invoke();
        }

        /// <summary>
        /// Going back from the name page sets no status here; OnInput_PropertyReady sets
        /// InputProperty later.
        /// </summary>
        public void BackToInput_Property()
        {
            dynamic.SetTrigger("Input_NameToProperty");
            Marquee.SetTrigger("Play");
            Block.SetActive(true);
        }

        public void BackToInput_Normal()
        {
            Debug.Log("離開創角撥放動畫~");
            dynamic.SetTrigger("Input_PropertyToNormal");
            Marquee.SetTrigger("Stop");
            Block.SetActive(true);
            Game.Event.Send(new SoundEventArgs
            {
                Parent = Game.UI.Canvas.gameObject,
                SoundPath = "Audio/Sound/UI/UISE_Door03.wav",
                Delay = 0f,
                Is3D = false,
                SoundVolume = 1.0f
            });
            // None marks an exit in progress; OnNormalReady acts only in this state.
            status = Status.None;
        }

        /// <summary>
        /// Ignores the call unless BackToInput_Normal set status to None, then hides and hands off
        /// to OnEnterMain.
        /// </summary>
        public void OnNormalReady()
        {
            if (status != Status.None)
                return;
            Block.SetActive(false);
            Hide();
            OnEnterMain?.Invoke();
            Debug.Log("離開創角，關閉介面");
        }

        public override void Hide()
        {
            camera.Blur(true, 0.1f, null, 1.5f);

            base.Hide();
            Marquee.SetTrigger("Stop");
            Game.Input?.Pop(this);
        }


        /// <summary>
        /// Submit handling per page. On the property page the controller checks the attribute
        /// points. On the name page both fields must be non-empty and the joined name must pass the
        /// platform word check. A failing case removes input from the form and opens a
        /// single-button message, and only a valid name enters the game.
        /// </summary>
        public void EnterStatus()
        {
            switch (status)
            {
                case Status.InputProperty:
                    controller.CheckStatusPoint();
                    break;
                case Status.InputName:
                    string name = InputLastName.text + InputFirstName.text;
                    if (InputLastName.text == string.Empty || InputFirstName.text == string.Empty)
                    {
                        var text = Game.Data.Get<StringTable>("SecondaryInterface2623")?.Text;
                        RemoveInputSelectable(currentSelectable);
                        OpenConfirmWindow(text, true);
                    }
                    else if (!Game.Platform.CheckWordLegality(name))
                    {
                        var text = Game.Data.Get<StringTable>("SecondaryInterface2624")?.Text;
                        RemoveInputSelectable(Input_Name);
                        OpenConfirmWindow(text, true);
                    }
                    else
                        EnterGame();
                    break;
            }
        }

        public void OpenConfirmWindow(string message, bool isSingleBtn = false)
        {
            // The window is parented in front so it draws above this form.
            UIMessageWindow messageWindow = UI.Open<UIMessageWindow>();
            UI.SetParent(messageWindow.transform, UIForm.Depth.Front);
            messageWindow.OnResult += ConfirmWindow_OnResult;
            messageWindow.IsSingleBtn = isSingleBtn;
            messageWindow.OpenWindow(message);
        }

        /// <summary>
        /// A positive result moves on to the name page. In either case input is handed back to the
        /// group that matches the current status, undoing the removal made before the window
        /// opened.
        /// </summary>
        void ConfirmWindow_OnResult(bool result)
        {
            if (result)
            {
                EnterInput_Name();
            }

            if (status == Status.InputProperty)
                SetInputSelectable(currentSelectable);
            else if (status == Status.InputName)
                SetInputSelectable(Input_Name);
        }

        /// <summary>
        /// Goes back one page: from the name page to the property page, from the property page out
        /// of creation; other states do nothing.
        /// </summary>
        public void BackStatus()
        {
            switch (status)
            {
                case Status.InputName:
                    BackToInput_Property();
                    break;
                case Status.InputProperty:
                    BackToInput_Normal();
                    break;
            }
        }

        /// <summary>
        /// Cancel first leaves a sub-group for the top-level list, and only from there goes back a
        /// page.
        /// </summary>
        public override void OnKeyDown(Key key)
        {
            keyTip.SetString(WGKeyTip.TipType.Normal);
            switch (key)
            {
                case Key.Cancel:
                    if (propertyStatus != PropertyStatus.None)
                        SetInput(PropertyStatus.None);
                    else
                        BackStatus();
                    break;
                default:
                    base.OnKeyDown(key);
                    break;
            }
        }
        /// <summary>
        /// Right click follows the same rules as Cancel.
        /// </summary>
        void OnMouseDown(float x, float y, PointerEventData.InputButton btn)
        {
            if (btn == PointerEventData.InputButton.Right)
            {
                if (propertyStatus != PropertyStatus.None)
                    SetInput(PropertyStatus.None);
                else
                    BackStatus();
            }
        }

        /// <summary>
        /// Finds the button's row in either trait column and passes its index with a tip anchor.
        /// The x is 645 for unselected and 145 for selected, and y steps down 46 per row from 705,
        /// so row 2 gets y 613.
        /// </summary>
        public void OnTraitSelect(WGTraitBtn trait)
        {
            for (int i = 0; i < TraitUI.Unselect.Count; i++)
            {
                if (trait == TraitUI.Unselect[i])
                {
                    controller.OnTraitSelect(TraitType.CanLearn, i, new Vector3(645, 705 - 46 * i));
                }
            }

            for (int i = 0; i < TraitUI.Selected.Count; i++)
            {
                if (trait == TraitUI.Selected[i])
                {
                    controller.OnTraitSelect(TraitType.HasLearned, i, new Vector3(145, 705 - 46 * i));
                }
            }
        }

        /// <summary>
        /// Skips traits without item data. Otherwise the tip shows the item name as its title and
        /// the description as its body, at the given anchored position.
        /// </summary>
        public void ShowTraitTip(TraitData trait, Vector2 pos)
        {
            if (trait == null || trait.Item == null)
                return;
            // The list is reused, so it is cleared before each fill.
            infos.Clear();
            infos.Add(CreateTipInfo(WGTip.TipType.VeryBigTitle, trait.Item.Name, ""));
            infos.Add(CreateTipInfo(WGTip.TipType.TraitContext, trait.Item.Description, ""));

            TraitTip.GetComponent<RectTransform>().anchoredPosition = pos;

            TraitTip.ShowTip(infos);
        }
        public void HideTraitTip()
        {
            TraitTip.HideTip();
        }

        public TipInfo CreateTipInfo(WGTip.TipType type, string title, string value)
        {
            TipInfo tipInfo = new TipInfo
            {
                type = type,
                title = title,
                value = value
            };
            return tipInfo;
        }

        /// <summary>
        /// Same column search as OnTraitSelect, without a position.
        /// </summary>
        public void OnTraitClick(WGTraitBtn trait)
        {
            for (int i = 0; i < TraitUI.Unselect.Count; i++)
            {
                if (trait == TraitUI.Unselect[i])
                {
                    controller.OnTraitClick(TraitType.CanLearn, i);
                }
            }

            for (int i = 0; i < TraitUI.Selected.Count; i++)
            {
                if (trait == TraitUI.Selected[i])
                {

                    controller.OnTraitClick(TraitType.HasLearned, i);
                }
            }
        }

        /// <summary>
        /// Deselects every border except the one passed in.
        /// </summary>
        public void OnBorderSelect(WGBorder border)
        {
            for (int i = 0; i < BorderList.Count; i++)
            {
                if (BorderList[i] == border)
                {
                    continue;
                }
                else
                    BorderList[i].OnDeSelect();
            }
        }

        /// <summary>
        /// Turns off every other gender and hands the clicked one's GameObject name to the
        /// controller.
        /// </summary>
        public void OnGenderClick(WGGender btn)
        {
            for (int i = 0; i < Genders.Count; i++)
            {
                if (btn == Genders[i])
                {
                    controller.OnGenderClick(btn.name);
                }
                else
                {
                    Genders[i].IsOff();
                }
            }
        }

        public void OnHeadClick(WGHead btn)
        {
            for (int i = 0; i < Heads.Count; i++)
            {
                if (btn == Heads[i])
                {
                    controller.OnHeadClick(btn.name);
                }
                else
                {
                    Heads[i].IsOff();
                }
            }
        }

        public void OnDiceClick()
        {
            diceDynamic.SetTrigger("Play");
            controller.DiceValue();
        }

        /// <summary>
        /// While a button is held, heldTime grows by 1.5 per second up to 5, and its integer part
        /// goes to the controller each physics step. After one second it is 1.5, passed as 1; it
        /// reaches the cap of 5 after about 3.3 seconds.
        /// </summary>
        void FixedUpdate()
        {
            if (isDown)
            {
                heldTime += Time.fixedDeltaTime * 1.5f;
                heldTime = heldTime > 5 ? 5 : heldTime;
                controller.ExecuteCalculate((int)heldTime);
            }
        }

        /// <summary>
        /// Releasing Submit ends the hold and sends step 0.
        /// </summary>
        public override void OnKeyUp(Key key)
        {
            if (key == Key.Submit)
            {
                isDown = false;
                heldTime = 0;
                controller.ExecuteCalculate((int)heldTime);
            }
        }

        /// <summary>
        /// Leaving the attribute row also ends any hold and hides the description.
        /// </summary>
        public void OnFourAttributesUnHighlighte()
        {
            isDown = false;
            heldTime = 0;
            controller.ExecuteCalculate((int)heldTime);
            FourAttributes.HideDescription();
        }

        /// <summary>
        /// Each add or subtract button applies one change at once and starts the hold. The order of
        /// the two calls differs between buttons, but both run before the next FixedUpdate.
        /// </summary>
        public void OnStrAddBtnPressed()
        {
            isDown = true;
            controller.CalculateStr(true);
        }

        public void OnVitAddBtnPressed()
        {
            controller.CalculateVit(true);
            isDown = true;
        }

        public void OnDexAddBtnPressed()
        {
            controller.CalculateDex(true);
            isDown = true;
        }

        public void OnSpiAddBtnPressed()
        {
            controller.CalculateSpi(true);
            isDown = true;
        }

        public void OnStrLessBtnPressed()
        {
            controller.CalculateStr(false);
            isDown = true;
        }

        public void OnVitLessBtnPressed()
        {
            controller.CalculateVit(false);
            isDown = true;
        }

        public void OnDexLessBtnPressed()
        {
            controller.CalculateDex(false);
            isDown = true;
        }

        public void OnSpiLessBtnPressed()
        {
            controller.CalculateSpi(false);
            isDown = true;
        }

        public void OnStrHighlighted() => controller.SetStrDescription();

        public void OnVitHighlighted() => controller.SetVitDescription();

        public void OnDexHighlighted() => controller.SetDexDescription();

        public void OnSpiHighlighted() => controller.SetSpiDescription();

        public void UpdateDescription(string description)
        {
            FourAttributes.UpdateDescription(description);
        }

        /// <summary>
        /// The first click focuses the field and locks the current input of the first active group;
        /// a click while locked only releases the lock.
        /// </summary>
        public void OnFirstNameClick()
        {

            if (inputSelectables[0].LockCurrentInput)
            {
                inputSelectables[0].LockCurrentInput = false;
                return;
            }
                
            InputFirstName.Select();
            InputFirstName.ActivateInputField();
            inputSelectables[0].LockCurrentInput = true;
        }

        public void OnLastNameClick()
        {
            if (inputSelectables[0].LockCurrentInput)
            {
                inputSelectables[0].LockCurrentInput = false;
                return;
            }

            InputLastName.Select();
            InputLastName.ActivateInputField();
            inputSelectables[0].LockCurrentInput = true;
        }

        /// <summary>
        /// Editor context-menu entry: injects dependencies through the kernel, then shows the form.
        /// </summary>
        [ContextMenu("test")]
        public void test()
        {
            Game.Kernel.Inject(this);
            Show();
        }

        /// <summary>
        /// Replaces the field's text with its clamped form.
        /// </summary>
        public void NameCheck(InputField input)
        {
            input.text = LimitedName(input.text);
        }

        /// <summary>
        /// Bytes per accepted character and the byte cap, which together allow at most two
        /// characters.
        /// </summary>
        int ChineseLength = 3;
        int MaxTotalLength = 6;

        /// <summary>
        /// Keeps the leading run of characters whose UTF-8 form is 3 bytes, stopping once 6 bytes
        /// are reached. "AB" gives an empty result because A is 1 byte. Three 3-byte characters
        /// give the first two, since totalSize hits 6 at index 1.
        /// </summary>
        public string LimitedName(string text)
        {
            string size = "";
            int totalSize = 0;
            int length = 0;
            for (int i = 0; i < text.Length; i++)
            {
                byte[] charSize = Encoding.UTF8.GetBytes(text.Substring(i, 1));
                //若不為中文跳出
                if (charSize.Length != ChineseLength)
                    break;
                totalSize += charSize.Length;
                length = i + 1;
                if (totalSize >= MaxTotalLength)
                    break;
            }
            size = text.Substring(0, length);
            return size;
        }

        #region Enums

        /// <summary>
        /// Column of a trait button: unselected (can learn) or selected.
        /// </summary>
        public enum TraitType
        {
            CanLearn,
            HasLearned,
        }

		#endregion //Enums

	}

}
