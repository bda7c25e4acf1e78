/*
 * Runs the alchemy form in two statuses kept by CtrlAlchemy: AlchemyList, where a recipe is
 * chosen, and AlchemyDeal, where the count is set. Show creates the controller on first use,
 * signals the FSM, pushes input and asks the controller to fill the form. Choosing a list entry
 * updates the introduction and resets the deal. Keys and right clicks step from the deal back to
 * the list, or close the form from the list. A confirmed refining runs the refining and then fills
 * the form again.
 */
using UnityEngine;
using Fenratro.Controller;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    /// <summary>
    /// Alchemy form: the learned recipes in a list, the chosen elixir's introduction, and the deal
    /// panel where the count is set and the refining confirmed.
    /// </summary>
    public class UIAlchemy : UIForm
    {
        [SerializeField]
        private WGTabScroll elixir;

        [SerializeField]
        private WGElixirIntroduction elixirIntroduction;

        [SerializeField]
        private WGAlchemyDeal alchemyDeal;

        [SerializeField]
        private TouchController ListCover;

        [SerializeField]
        private TouchController QuantityCover;

        [SerializeField]
        private TouchController TouchArea;

        private CtrlAlchemy controller;

        protected override void Awake()
        {
            // All three touch areas share one right-click handler.
            ListCover.OnMouseDown += OnMouseDown;
            QuantityCover.OnMouseDown += OnMouseDown;
            TouchArea.OnMouseDown += OnMouseDown;
            base.Awake();
        }

        /// <summary>
        /// Show sends "UI" to the game FSM and Hide "UI_END", so the two stay paired.
        /// </summary>
        public override void Show()
        {
            if (controller == null)
                controller = new CtrlAlchemy(this);
            // Order matters: FSM event, then input push, base Show, and only then the controller
            // filling the form.
            Game.FSM.SendEvent("UI");
            Input?.Push(this);
            base.Show();
            controller.IntiAlchemy();
        }

        public override void Hide()
        {
            base.Hide();
            Game.FSM.SendEvent("UI_END");
            Input?.Pop(this);
            // The callback is invoked and then cleared, so it runs for one closing only.
            OnUIHide?.Invoke();
            OnUIHide = null;
        }

        public void UpdateElixir(int dataCount)
        {
            elixir.UpdateWidget(dataCount, false);
            // Selects the first elixir when any exist; an empty list leaves nothing selected.
            if (dataCount > 0) elixir.IsOn(0);
        }

        public void OnElixirBtnUpdated(IScrollItme item) => controller.UpdateElixirBtn(item);

        public void OnElixirBtnIsOn(int index, bool isOn)
        {
            if (!isOn) return;
            controller.UpdateIntroduction(index);
            // The deal is reset whenever a different elixir is chosen, so a count set for one
            // recipe does not carry over to the next.
            controller.ResetAlchemyDeal();
        }

        public void OnElixirBtnPressed() => controller.ChangeStatus(CtrlAlchemy.Status.AlchemyDeal);

        public void UpdateElixirIntroduction(ElixirIntroductionInfo info) => elixirIntroduction.UpdateWidget(info);

        public void UpdateAlchemyDeal(AlchemyDealInfo info) => alchemyDeal.UpdateWidget(info);

        /// <summary>
        /// Each button press or key press moves the count by one step; the controller applies the
        /// change.
        /// </summary>
        public void OnAddBtnDown() => controller.UpdateAlchemyDeal(1);

        public void OnSubBtnDown() => controller.UpdateAlchemyDeal(-1);

        public void OnDealBtnPressed() => controller.ExecuteRefining();

        public void OpenConfirmWindow(string message) => UI.OpenMessageWindow(message, ConfirmWindow_OnResult, false);

        private void ConfirmWindow_OnResult(bool result)
        {
            if (!result) return;
            controller.ConfirmRefining();
            // Fills the form again after refining, so the list and deal reflect the result.
            controller.IntiAlchemy();
        }

        /// <summary>
        /// The list takes the input while it is chosen from; the deal panel takes the keys itself.
        /// </summary>
        public void SetInput(CtrlAlchemy.Status status)
        {
            if (status == CtrlAlchemy.Status.AlchemyList)
                SetInputSelectable(elixir.Selectable);
            else
                RemoveInputSelectable(elixir.Selectable);
        }

        public void SetStatusCover(CtrlAlchemy.Status status)
        {
            // Exactly one of the two covers is active for either status, and it blocks the part
            // not in use.
            ListCover.gameObject.SetActive(status == CtrlAlchemy.Status.AlchemyDeal);
            QuantityCover.gameObject.SetActive(status == CtrlAlchemy.Status.AlchemyList);
        }

        public override void OnKeyDown(Key key)
        {
            // The base form handles the key first; the status-specific keys below are then
            // handled.
            base.OnKeyDown(key);
            switch (key)
            {
                // Cancel steps back from the deal to the list, and closes the form when already in
                // the list.
                case Key.Cancel:
                    if (controller.status == CtrlAlchemy.Status.AlchemyDeal) controller.ChangeStatus(CtrlAlchemy.Status.AlchemyList);
                    else Hide();
                    break;
                // Submit opens the deal from the list; in the deal it starts the refining, as the
                // deal button does.
                case Key.Submit:
                    if (controller.status == CtrlAlchemy.Status.AlchemyList) controller.ChangeStatus(CtrlAlchemy.Status.AlchemyDeal);
                    else OnDealBtnPressed();
                    break;
                // Left and right change the count only in the deal; in the list they are left to
                // the base handling.
                case Key.LeftAxisRight:
                case Key.DPadRight:
                    if (controller.status == CtrlAlchemy.Status.AlchemyDeal) OnAddBtnDown();
                    break;
                case Key.LeftAxisLeft:
                case Key.DPadLeft:
                    if (controller.status == CtrlAlchemy.Status.AlchemyDeal) OnSubBtnDown();
                    break;
            }
        }

        private void OnMouseDown(float x, float y, PointerEventData.InputButton btn)
        {
            // Only a right click acts, and it behaves like Cancel.
            if (btn != PointerEventData.InputButton.Right) return;
            if (controller.status == CtrlAlchemy.Status.AlchemyDeal) controller.ChangeStatus(CtrlAlchemy.Status.AlchemyList);
            else Hide();
        }
    }
}
