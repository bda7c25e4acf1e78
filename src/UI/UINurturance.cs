/*
 * Runs the nurturance screen: a menu of buttons filled from an order tree, value bars, a tip, a
 * portrait and fades. A CtrlNurturance controller does the logic and calls back into this form.
 * Show pushes the form onto the input stack, creates the controller and studio once, and collects
 * buttons from the InputSelectable's navigations. Page changes are asynchronous:
 * UpdateNurturanceOrder sets the out trigger and waits for OnButtonOutFinish, refills the buttons,
 * then sets the in trigger and waits for OnButtonInFinish. IsBusy and IsBtnMoving block input and
 * re-entry in the meantime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Fenratro.Controller;
using Fenratro.Manager;
using Fenratro.Utility;
using DG.Tweening;
using Fenratro.FSM.Main;
using System.Threading.Tasks;
using BehaviourMachine;

namespace Fenratro.UI
{
    public class UINurturance : UIForm
    {
        public Image NurturanceWindow;
        public GameObject BlockBoard;
        public Image FadeBlock;

        //基礎習能
        public WGValueRunBar[] NurturanceValues;
        public Text TotalBasicValue;

        //可能藥草
        public Text Money;

        //氣勢
        public WGEmotionRunBar Emotion;
        public Text EmotionText;

        //增減值項目
        public WGUpValueList UpValueList;

        //提示文字
        public WGTip Tip;

        //人物頭像
        public Image Protrait;

        /// <summary>
        /// Rebuilt on every Show from the input navigations, so buttons[i] belongs to
        /// InputNavigations[i]. OnOrderSelect and OnOrderClick index it by button number.
        /// </summary>
        private List<WGNurturanceBtn> buttons = new List<WGNurturanceBtn>();
        private InputSelectable input;
        private CtrlNurturance controller;
        private Animator animator;
        /// <summary>
        /// Maps clip names to clips, gathered once from the animator's layer 0 on the first Show.
        /// </summary>
        private Dictionary<string, AnimationClip> NurturanceAnimations = new Dictionary<string, AnimationClip>();
        private NurturanceStudio NurturanceStudio;
        /// <summary>
        /// These selections are restored after a page change when bUseLastNavi is set:
        /// Index0currentNavi at the top level and currentNavi on deeper pages.
        /// </summary>
        private InputNavigation currentNavi;
        private InputNavigation Index0currentNavi;

        [SerializeField] private GameObject prefab;

        [SerializeField]
        private TouchController TouchArea;
        /// <summary>
        /// Set by Back, so the next OnButtonOutFinish restores the remembered selection instead of
        /// the default one. It is cleared once used.
        /// </summary>
        public bool bUseLastNavi = false;
        /// <summary>
        /// IsBusy drops key input, right clicks and order clicks. IsBtnMoving makes a second
        /// UpdateNurturanceOrder return at once while the buttons animate.
        /// </summary>
        public bool IsBusy = false;
        public bool IsBtnMoving = false;

        /// <summary>
        /// Completed by OnButtonOutFinish and OnButtonInFinish to resume UpdateNurturanceOrder. A
        /// new source is created before each wait.
        /// </summary>
        private TaskCompletionSource<bool> waitBtnOut;
        private TaskCompletionSource<bool> waitBtnIn;

        protected override void Awake()
        {
            // The mouse handler is subscribed once in Awake rather than in Show, so showing the
            // form again adds no duplicate handler.
            TouchArea.OnMouseDown += OnMouseDown;
            base.Awake();
        }

        public override void Show()
        {
            // Pushed on every Show. Hide and NurturanceShow pop it.
            Game.Input.Push(this);

            // The controller is created and initialized only on the first Show. Later showings
            // only refresh the player.
            if (controller == null)
            {
                this.controller = new CtrlNurturance(this);
                this.controller.Initialize();
            }
            controller.UpdatePlayer();

            this.input = GetComponent<InputSelectable>();

            if (animator == null)
            {
                animator = GetComponent<Animator>();
                // Only the clips playing on layer 0 at that moment are recorded, and names already
                // present are skipped.
                AnimatorClipInfo[] states = this.animator.GetCurrentAnimatorClipInfo(0);
                for (int i = 0; i < states.Length; i++)
                    if (!NurturanceAnimations.ContainsKey(states[i].clip.name))
                        NurturanceAnimations.Add(states[i].clip.name, states[i].clip);
            }

            // One entry is added per navigation, so a navigation without a WGNurturanceBtn adds a
            // null entry, which OnOrderClick checks for.
            buttons.Clear();
            for (int i = 0; i < input.InputNavigations.Count; i++)
            {
                WGNurturanceBtn item = input.InputNavigations[i].gameObject.GetComponent<WGNurturanceBtn>();
                buttons.Add(item);
            }

            // The studio prefab is instantiated on the first Show and reused on later showings.
            if (NurturanceStudio == null)
            {
                var studio = prefab.Instantiate();
                NurturanceStudio = studio.GetComponent<NurturanceStudio>();
            }

            SetInputSelectable(input);
            base.Show();
            UI.OpenResidentUI();
            UI.HideTeamMemeberUI();
        }

        #region Public

        /// <summary>
        /// UI手動根據狀態重設
        /// </summary>
        public void AddNurturanceReward()
        {
            controller.AddNurturanceReward();
        }

        public void ResetNurturanceOrder(bool isReset)
        {
            BlockBoard.SetActive(false);
            controller.SetNurturanceOrder(isReset);
        }

        /// <summary>
        /// 動畫事件
        /// 重設攝影機Index
        /// </summary>
        public void ResetCameraMode()
        {
            controller.ResetCameraMode();
        }

        /// <summary>
        /// 過場醒目
        /// </summary>
        public void TransitionOut()
        {
            animator.SetTrigger("Transitions_Out");
        }

        #endregion

        public override void Hide()
        {
            Tip.HideTip();

            // Input is popped and UINURTURANCE_END is sent before the base Hide. IsBtnMoving is
            // cleared so the next page update is not refused.
            Game.Input.Pop(this);
            Game.FSM.SendEvent("UINURTURANCE_END");
            base.Hide();
            IsBtnMoving = false;
        }

        public override void OnKeyDown(Key key)
        {
            // While busy, every key is dropped, including the base handling at the end.
            if (IsBusy) return;
            switch (key)
            {
                case Key.Cancel:
                case Key.Menu:
                    // Cancel and Menu depend on depth. At the top level they open settings, but
                    // only while the animator is in the Nurturance_Normal state. Otherwise they go
                    // to the previous page or back one level, and going back sets bUseLastNavi so
                    // the earlier selection returns.
                    if (controller.CheckIsTop())
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Nurturance_Normal")) return;
                        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Nurturance_Normal -> Nurturance_Btn_Out")) return;
                        controller.OpenUISetting();
                    }
                    else if (controller.CheckIsReturnUpPage())
                    {
                        controller.Previous();
                    }
                    else
                    {
                        controller.Back();
                        bUseLastNavi = true;
                    }
                    break;
                case Key.X:
                    // An open quest form is reused when one exists; otherwise a new one is opened.
                    var form = UI.Get<UIQuest>();
                    if (form == null) form = UI.Open<UIQuest>();
                    form.ShowQuest?.Invoke();
                    break;
                case Key.Y:
                    // Opens the home screen's first form, then hides this form and the resident
                    // UI.
                    var home = UI.Open<UIHome>();
                    home.OpenForm(0);
                    Hide();
                    UI.HideResidentUI();
                    break;
                case Key.Submit:
                    break;
            }

            // Keys reach the base handler after the switch unless a return above stopped them.
            base.OnKeyDown(key);
        }

        private void OnMouseDown(float x, float y, UnityEngine.EventSystems.PointerEventData.InputButton btn)
        {
            // A right click matches Cancel, except that at the top level it does nothing instead
            // of opening settings.
            if (btn == UnityEngine.EventSystems.PointerEventData.InputButton.Right)
            {
                if (IsBusy) return;
                if (controller.CheckIsTop()) return;
                if (controller.CheckIsReturnUpPage())
                {
                    controller.Previous();
                }
                else
                {
                    controller.Back();
                    bUseLastNavi = true;
                }
            }
        }

        private void ResetBtn()
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].gameObject.SetActive(false);
            }
        }

        public void ChangeBackground(Sprite background)
        {
            // Nothing happens when the studio was never created or no sprite is given. Only the
            // sprite's texture is passed on.
            if (NurturanceStudio != null && background != null) NurturanceStudio.ShowNurturanceStudio(background.texture);
        }


        public void NurturanceShow(Sprite background)
        {
            ChangeBackground(background);
            BlockBoard.SetActive(true);
            FadeBlock.gameObject.SetActive(false);
            Game.Input.Pop(this);
            animator.SetTrigger("Nurturance_Show");
        }

        /// <summary>
        /// The method is async void, so callers can't await it. It returns at the first await and
        /// finishes only after both animation callbacks complete their tasks.
        /// </summary>
        public async void UpdateNurturanceOrder(NurturanceOrderTree tree, NurturanceOrderTree back, NurturanceOrderTree previous, NurturanceOrderTree next,int page)
        {
            // A call made while the buttons are already moving is dropped, not queued.
            if (IsBtnMoving) return;
            IsBusy = true;
            IsBtnMoving = true;
            BlockBoard.SetActive(true);
            animator.SetTrigger("BtnOut");
            waitBtnOut = new TaskCompletionSource<bool>();
            await waitBtnOut.Task;

            ResetBtn();

            int btnidx = 0;

            // Slot 0 is kept for navigation: the back tree if given, else the previous tree on
            // pages past the first, else it stays hidden. btnidx moves on to 1 in every case.
            if (back != null)
            {
                buttons[btnidx].SetTree(back);
            }
            else if (previous != null && page != 0)
            {
                buttons[btnidx].SetTree(previous);
            }
            btnidx++;

            // Each page starts 9 children further on; for example, page 2 starts at child 18.
            int start = page * 9;
            for (int i = start; i < tree.Children.Count; i++)
            {
                if (i < tree.Children.Count)
                {
                    // When the last button is reached and a next page exists, that button becomes
                    // the next-page button and filling stops.
                    if (btnidx == buttons.Count - 1 && next != null)
                    {
                        buttons[btnidx].SetTree(next);
                        break;
                    }
                    else
                    {
                        NurturanceOrderTree child = tree.Children[i] as NurturanceOrderTree;
                        // Children failing CheckShow use no button. The btnidx bound stops writes
                        // once every button is used, though the loop keeps scanning the remaining
                        // children.
                        if(btnidx < buttons.Count && child.CheckShow())
                        {
                            buttons[btnidx].SetTree(child);
                            btnidx++;
                        }
                    }
                }
            }

            animator.SetTrigger("BtnIn");

            waitBtnIn = new TaskCompletionSource<bool>();
            await waitBtnIn.Task;

            // The flags and the block board are released only after the in animation reports
            // finished.
            IsBtnMoving = false;
            IsBusy = false;
            BlockBoard.SetActive(false);
        }

        public void SetCurrentNavi()
        {
            currentNavi = input.CurrentSelected;
        }

        public void SetIndex0CurrentNavi()
        {
            Index0currentNavi = input.CurrentSelected;
        }

        public void OnButtonOutFinish()
        {
            // Completing the task lets UpdateNurturanceOrder refill the buttons. After Back, the
            // remembered selection is restored. Otherwise the selection is navigation 0 at the top
            // level, or navigation 1 on deeper pages, which skips slot 0, reserved for back or
            // previous.
            waitBtnOut.SetResult(true);
            input.CurrentSelected = null;

            if (bUseLastNavi)
            {
                if (controller.CheckIsTop()) input.CurrentSelected = Index0currentNavi;
                else input.CurrentSelected = currentNavi;
                bUseLastNavi = false;
            }
            else
            {
                if (controller.CheckIsTop()) input.CurrentSelected = input.InputNavigations[0];
                else input.CurrentSelected = input.InputNavigations[1];
            }
        }

        public void OnButtonInFinish()
        {
            waitBtnIn.SetResult(true);
        }

        public void UpdateProtrait(string protraitId)
        {
            // Without a portrait image nothing changes. A missing sprite sets alpha to 0, hiding
            // the image while its old sprite stays assigned.
            if(Protrait != null)
            {
                string path = string.Format(GameConfig.HeadProtraitPath, protraitId);
                Sprite SpProtrait = Resource.Load<Sprite>(path);
                if (SpProtrait)
                {
                    Protrait.sprite = SpProtrait;
                    Protrait.color = new Color(1, 1, 1, 1);
                }
                else
                {
                    Protrait.color = new Color(1, 1, 1, 0);
                }
            }
        }

        /// <summary>
        /// Every entry is optional. Money, Emotion and Total are looked up by fixed keys and each
        /// bar by its GameObject name, and a missing key leaves that display as it was.
        /// </summary>
        public void UpdateValue(NurturanceUIInfo info)
        {
            //Money
            var value = info.GetValueInfo("Money");
            if (value != null)
            {
                Money.text = value.value.ToString();
            }

            //Emotion
            value = info.GetValueInfo("Emotion");
            if (value != null)
            {
                Emotion.InitValue(value.value, value.max);
                EmotionText.text = controller.GetEmotionText();
            }

            //基礎習能
            for (int i = 0; i < NurturanceValues.Length; i++)
            {
                // Each bar's GameObject name is its lookup key, so a bar whose name has no entry
                // keeps its old value.
                value = info.GetValueInfo(NurturanceValues[i].gameObject.name);
                if (value == null) continue;
                NurturanceValues[i].InitValue(value.value, value.max);
            }

            //Total
            value = info.GetValueInfo("Total");
            // Total is read last, so returning here skips nothing else.
            if (value == null) return;
            TotalBasicValue.text = value.value.ToString();
        }

        /// <summary>
        /// Sets Emotion and each basic bar to move from value toward afteraddvalue, passing false
        /// as the last argument. SetRunUpValue passes true instead.
        /// </summary>
        public void UpfrontValue(NurturanceUIInfo info)
        {
            //Emotion
            var value = info.GetValueInfo("Emotion");
            if (value != null)
            {
                Emotion.SetUpValue(value.value, value.afteraddvalue, false);
            }

            //基礎習能
            for (int i = 0; i < NurturanceValues.Length; i++)
            {
                value = info.GetValueInfo(NurturanceValues[i].gameObject.name);
                if (value == null) continue;
                NurturanceValues[i].SetUpValue(value.value, value.afteraddvalue, false);
            }
        }

        /// <summary>
        /// The same as SetRunUpValue, except that the third argument is false and the list is
        /// filled with SetValues.
        /// </summary>
        public void InitUpValue(NurturanceUIInfo info)
        {
            //Emotion
            var value = info.GetValueInfo("Emotion");
            if (value != null)
            {
                Emotion.SetUpValue(value.value, value.afteraddvalue, false);
            }

            //UpValue
            UpValueList.SetValues(info);
        }

        public void SetRunUpValue(NurturanceUIInfo info)
        {
            //Emotion
            var value = info.GetValueInfo("Emotion");
            if (value != null)
            {
                Emotion.SetUpValue(value.value, value.afteraddvalue, true);
            }

            //UpValue
            UpValueList.SetRunValues(info);
        }

        /// <summary>
        /// Button事件
        /// 呼叫執行
        /// </summary>
        public void NurturanceShowTest(string id)
        {
            // The controller's coroutine runs on this component, so it stops if this GameObject is
            // deactivated or destroyed.
            StartCoroutine(controller.NurturanceShowTest(id));
        }

        #region 功能

        public void OnOrderSelect(int value)
        {
            WGNurturanceBtn item = buttons[value];
            controller.OnOrderSelect(item);
        }

        public void OnOrderDeSelect()
        {
            controller.OnOrderDeSelect();
            Tip.HideTip();
        }

        public void OnOrderClick(int value)
        {
            // Clicks are ignored while busy, past the button count, or on a null button. The block
            // board stays up until ResetNurturanceOrder or the end of a page update lowers it.
            if (IsBusy) return;
            if (value >= buttons.Count) return;
            WGNurturanceBtn item = buttons[value];
            if (item == null) return;
            BlockBoard.SetActive(true);
            Tip.HideTip();
            controller.OnOrderClick(item.tree);
            Debug.Log("點了 : " + value);
        }

        public void OnNurturanceShowFinish()
        {
            controller.ShowMovie();
        }

        /// <summary>
        /// 動畫事件 
        /// 在劇本鏡頭過來後會做此動作
        /// </summary>
        public void NurturanceOpen()
        {
            animator.SetTrigger("Nurturance_Open");
            // The open trigger and the controller's value run start together, in the same call.
            controller.RunUpValue();
        }

        #endregion

        #region 小東西

        /// <summary>
        /// FadeIn Fadeout
        /// </summary>
        /// <param name="isOut">Fadeout</param>
        /// <param name="delayTime">等等多久</param>
        /// <param name="OnComplete">有要作什麼事嗎</param>
        public void Transitions(bool isOut, float delayTime, System.Action OnComplete)
        {
            // The target alpha is 1 for fading out and 0 for fading in, over 0.3 seconds. When a
            // fade in finishes, the tip is hidden, NurturanceOpen runs and IsBusy is cleared, all
            // before OnComplete.
            int i = isOut ? 1 : 0;
            FadeBlock.gameObject.SetActive(true);
            FadeBlock.DOFade(i, 0.3f).OnComplete(() =>
            {
                if (!isOut)
                {
                    Tip.HideTip();
                    NurturanceOpen();
                    IsBusy = false;
                }
                OnComplete?.Invoke();
            });
        }

        public void LoadingTransitions(LoadingEventArgs args)
        {
            animator.SetTrigger("Transitions_Out");
            // The LOADING event carries the args to the state machine right after the out trigger
            // is set, without waiting for the animation.
            Game.FSM.SendEvent("LOADING", args);
        }

        public void ShowTip(List<TipInfo> infos)
        {
            Tip.ShowTip(infos);
        }

        /// <summary>
        /// 實驗用
        /// 隱藏UI 在打開UI
        /// 重置Value
        /// </summary>
        public void Jump()
        {
            Hide();
            // Show runs again after 0.1 seconds through a Timer, repeating the whole Show path,
            // including a fresh input push.
            Timer timer = new Timer(.1f, Show);
            timer.Start();
        }

        /// <summary>
        /// 修羅場失敗才有
        /// </summary>
        public void NurturanceFade(bool isFadeIn, float duration, System.Action OnComplete = null)
        {
            // Here isFadeIn true targets alpha 0, like Transitions with isOut false, but over the
            // given duration and with no other side effects.
            int i = isFadeIn ? 0 : 1;
            FadeBlock.gameObject.SetActive(true);
            FadeBlock.DOFade(i, duration).OnComplete(() =>
            {
                OnComplete?.Invoke();
            });
        }

        #endregion
    }
}
