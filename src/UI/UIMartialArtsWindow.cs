/*
 * Window for choosing a martial art from a scrolling tab list, with a callback that is told
 * whether the choice went through. Show creates the controller when none exists and pushes input.
 * OpenWindow hands the sort info to the controller and stores the callback, and list events are
 * forwarded to the controller. ExecuteResult reports the outcome and closes the window; Cancel or
 * a right click both report false.
 */
using Fenratro.Controller;
using Fenratro.Data;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UIMartialArtsWindow : UIFormMartialArts
    {
        [SerializeField]
        private WGTabScroll martialArts;

        [SerializeField]
        private TouchController TouchArea;

        private event Action<bool> onResult;

        protected CtrlMartialArtsWindow controller
        {
            get => base.controller as CtrlMartialArtsWindow;
            set => base.controller = value;
        }

        protected override void Awake()
        {
            // Right clicks on the touch area cancel the window through OnMouseDown.
            TouchArea.OnMouseDown += OnMouseDown;
            base.Awake();
            SetInputSelectable(martialArts.Selectable);
        }

        public override void Show()
        {
            if ( controller == null)
            {
                controller = new CtrlMartialArtsWindow(this);
            }
            base.Show();

            if (Input != null)
            {
                Input.Push(this);
            }
        }

        public override void Close()
        {
            // Clearing the callback here means it fires at most once per OpenWindow, because
            // ExecuteResult calls Close right after invoking it.
            onResult = null;
            base.Close();

            if (Input != null)
            {
                Input.Pop(this);
            }
        }

        public void OpenWindow(MartialArtsWindowInfo martialArtsWindowInfo, Action<bool> onResult = null)
        {
            // Uses the controller made in Show, so Show must run first unless a controller already
            // exists.
            controller.SetSortMartialArts(martialArtsWindowInfo);
            this.onResult = onResult;
        }

        public void UpdateMartialArts(int dataCount)
        {
            martialArts.UpdateWidget(dataCount, false);
            // Selects the first entry after each rebuild.
            martialArts.IsOn(0);
        }

        public void OnMartialArtsBtnUpdated(IScrollItme item) => controller.UpdatemartialArtsBtn(item);

        public void OnMartialArtsBtnIsOn(int index, bool isOn)
        {
            // Only the entry being turned on updates the introduction; turn-off events are
            // ignored.
            if (isOn)
                controller.UpdateIntroduction(index);
        }

        public void OnMartialArtsBtnPressed() => controller.ChangeMartialArts();

        public void ExecuteResult(bool result)
        {
            onResult?.Invoke(result);
            Close();
        }

        public override void OnKeyDown(Key key)
        {
            if (key == Key.Cancel)
            {
                ExecuteResult(false);
                return;
            }
            base.OnKeyDown(key);
        }

        private void OnMouseDown(float x, float y, PointerEventData.InputButton btn)
        {
            if (btn == PointerEventData.InputButton.Right)
            {
                ExecuteResult(false);
                return;
            }
        }
    }
}
