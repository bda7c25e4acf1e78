/*
 * Tracked-quest panel that is expanded or collapsed through two animated buttons. isLock blocks
 * every button handler while an open or close is in progress. The press handlers set it, and
 * BackToNormal (through OnNormalEnter or OnCloseExit) or UnLock clears it. isContentShow keeps the
 * last choice and decides which state Show restores, and a CtrlQuest registers the view on Show
 * and unregisters it on Hide.
 */
using Fenratro.Data;
using UnityEngine;
using System;

namespace Fenratro.UI
{
    public class UIQuest : UIForm
    {
        [SerializeField]
        private WGText questName = null;
        [SerializeField]
        private WGText description = null;
        [SerializeField]
        private UIDynamic openBtn = null;
        [SerializeField]
        private UIDynamic closeBtn = null;
        [SerializeField]
        private Animator questAni = null;
        [SerializeField]
        private Color[] color = new Color[2];

        private UIDynamic dynamic;
        private bool isContentShow = true;

        public bool isLock = false;

        /// <summary>
        /// Exposes ShowUIQuest as a delegate so that callers can toggle the panel.
        /// </summary>
        public Action ShowQuest { get => ShowUIQuest; }

        private CtrlQuest controller;

        protected override void Awake()
        {
            base.Awake();
            if (dynamic == null)
                dynamic = GetComponent<UIDynamic>();
        }

        public override void Show()
        {
            if (controller == null)
            {
                controller = new CtrlQuest(this);
            }
            base.Show();
            if (isContentShow)
                dynamic.OnDisabled();
            else
                dynamic.OnNormal();

            controller?.RegisteredView();
        }

        public override void Hide()
        {
            controller?.UnRegisteredView();

            base.Hide();
        }

        public void SetTrackedQuest(int index, string nameStr, string descriptionStr)
        {
            // index picks the colour of the name; an index that has no colour hides the whole
            // panel instead.
            if (index < color.Length)
            {
                questName.Color = color[index];
                questName.Text = nameStr;
                description.Text = descriptionStr;
            }
            else
            {
                Hide();
            }
        }

        public void ShowUIQuest()
        {
            // Toggles by the animator's current state on layer 0: Disabled or Show collapses the
            // panel, Normal or Close expands it, and any other state does nothing.
            if (questAni.GetCurrentAnimatorStateInfo(0).IsName("Disabled") || questAni.GetCurrentAnimatorStateInfo(0).IsName("Show"))
            {
                OnOpenBtnHighlighted();
                OnCloseBtnPressed();
            }
            else if (questAni.GetCurrentAnimatorStateInfo(0).IsName("Normal") || questAni.GetCurrentAnimatorStateInfo(0).IsName("Close"))
            {
                OnCloseBtnHighlighted();
                OnOpenBtnPressed();
            }
        }

        public void OnOpenBtnHighlighted()
        {
            if (isLock)
                return;
            openBtn.OnHighlighted();
        }

        public void OnOpenBtnPressed()
        {
            if (isLock)
                return;
            // Opening locks the buttons and marks the content shown; the Show trigger is sent
            // later, from OnOpenBtnPassedExit.
            isContentShow = isLock = true;
            openBtn.OnPressed();
        }

        public void OnCloseBtnHighlighted()
        {
            if (isLock)
                return;
            closeBtn.OnHighlighted();
        }

        public void OnCloseBtnPressed()
        {
            if (isLock)
                return;
            // Closing locks the buttons, marks the content hidden and sends the Close trigger at
            // once.
            isLock = true;
            isContentShow = false;
            closeBtn.OnPressed();
            dynamic.SetTrigger(GameConfig.Close);
        }

        public void OnNormalEnter() => BackToNormal();

        public void OnDisableEnter() => openBtn.OnDisabled();

        public void OnCloseExit() => BackToNormal();

        private void BackToNormal()
        {
            openBtn.OnNormal();
            closeBtn.OnNormal();
            isLock = false;
        }

        public void OnOpenBtnPassedExit() => dynamic.SetTrigger(GameConfig.Show);

        public void UnLock() => isLock = false;

        public void UpdateView(object sender, string name)
        {

        }
    }
}
