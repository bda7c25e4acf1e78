/*
 * Base for confirm/cancel message windows that report the player's choice through OnResult. Show
 * enters the "UI" state unless the window is secondary, pushes the window onto the input stack and
 * plays the show animation. Close pops input and only plays the close animation, while
 * OnWindowCloseExit sends "UI_END" for primary windows and performs the real close. The button and
 * cancel-key handlers fire OnResult once and then drop every subscriber.
 */
using System;
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.Resource;
using UnityEngine;

namespace Fenratro.UI
{
    public class UICommonWindow : UIForm
    {
        [SerializeField]
        [Header("[ True : 二級視窗/ False: 獨立視窗 ]")]
        private bool isSecondaryWindow;

        [SerializeField] private GameObject cancel, confirm, submit;

        public event Action<bool> OnResult;

        /// <summary>
        /// Filled in Awake through the Selectable property; OpenWindow relies on that because it
        /// reads this field directly.
        /// </summary>
        private InputSelectable selectable;

        public InputSelectable Selectable
        {
            get
            {
                if (selectable == null) selectable = GetComponent<InputSelectable>();
                return selectable;
            }
        }

        private bool isSingleBtn;

        public bool IsSingleBtn
        {
            get => isSingleBtn;
            // Single-button mode shows only submit; otherwise cancel and confirm are shown and
            // submit is hidden.
            set
            {
                isSingleBtn = value;
                cancel?.gameObject.SetActive(!isSingleBtn);
                confirm?.gameObject.SetActive(!isSingleBtn);
                submit?.gameObject.SetActive(isSingleBtn);
                Selectable.SetAllChildToInputNavigations(false);
            }
        }

        private UIDynamic dynamic;

        protected override void Awake()
        {
            base.Awake();
            dynamic = GetComponent<UIDynamic>();
            Selectable.SetAllChildToInputNavigations(true);
            SetInputSelectable(Selectable);
        }

        public override void Show()
        {
            if (!isSecondaryWindow) Game.FSM.SendEvent("UI");
            Input?.Push(this);
            base.Show();
            dynamic.Play(GameConfig.Show);
        }

        public override void Close()
        {
            Input?.Pop(this);
            // The window stays open here; base.Close runs only from OnWindowCloseExit.
            dynamic.Play(GameConfig.Close);
        }

        public virtual void OnWindowCloseExit()
        {
            if (!isSecondaryWindow) Game.FSM.SendEvent("UI_END");
            base.Close();
        }
        
        public virtual void OpenWindow(params object[] obj)
        {
            selectable.SetFirstSelected();
        }

        public virtual void OnConfirmBtnPressed()
        {
            OnResult?.Invoke(true);
            OnResult = null;
            Close();
        }

        public void OnCancelBtnPressed()
        {
            OnResult?.Invoke(false);
            OnResult = null;
            Close();
        }

        public override void OnKeyDown(Key key)
        {
            if (key == Key.Cancel)
            {
                OnCancelBtnPressed();
            }  
            else
                base.OnKeyDown(key);         
        }

        public void UpdateView(object sender, string name)
        {

        }
    }
}
