/*
 * Shows a party adjustment. The view forwards button and list events to CtrlAdjustment, and the
 * controller pushes data back through the Update methods. The controller is created only in
 * OpenAdjustment, so the event handlers need that call to have happened first. Show pushes the
 * form onto the input stack and gives the community list input, and Hide pops it again.
 */
using System.Collections.Generic;
using Fenratro.Controller;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// Party adjustment form: the adjustment's limits and recommendation, the four party slots,
    /// the community list to pick members from, and the picked member's values.
    /// </summary>
    public class UIAdjustment : UIForm
    {
        [SerializeField] private WGText adjustmentName;
        [SerializeField] private WGText description;
        [SerializeField] private WGText memberLimit;
        [SerializeField] private WGImage recommendationElement;
        [SerializeField] private WGImage opposeElement;
        /// <summary>
        /// One portrait per party slot; UpdateAdjustProtraitBtn fills them in order.
        /// </summary>
        [SerializeField] private List<WGImage> protraits = new List<WGImage>();
        /// <summary>
        /// Indexed like the community list; icon i marks list entry i as being in the party.
        /// </summary>
        [SerializeField] private List<GameObject> partyIcons = new List<GameObject>();
        [SerializeField] private WGTabScroll community;
        [SerializeField] private WGMemberProperty memberProperty;

        private CtrlAdjustment controller;

        /// <summary>
        /// Opens the adjustment of this id.
        /// </summary>
        public void OpenAdjustment(string id)
        {
            // Created once and reused when the form is opened again.
            if (controller == null)
                controller = new CtrlAdjustment(this);
            // Show runs before the controller initialises, so the form is visible and holds input
            // before the controller fills it.
            Show();
            controller.InitAdjustment(id);
            controller.OpenAdjustment();
        }

        public override void Show()
        {
            base.Show();
            Input?.Push(this);
            SetInputSelectable(community.Selectable);
        }

        public override void Hide()
        {
            base.Hide();
            Input?.Pop(this);
        }

        public void UpdateAdjustment(AdjustmentInfo info)
        {
            adjustmentName.Text = info.Name;
            description.Text = info.Description;
            memberLimit.Text = info.MemberLimit;
            recommendationElement.Sprite = info.RecommendationElement;
            opposeElement.Sprite = info.OpposeElement;
        }

        public void UpdateAdjustProtraitBtn(List<AdjustProtraitBtnInfo> infos)
        {
            // Stops at the shorter list, so with 4 portraits and 2 infos, slots 2 and 3 keep their
            // old sprites.
            for (int i = 0; i < protraits.Count && i < infos.Count; i++)
                protraits[i].Sprite = infos[i].Protrait;
        }

        /// <summary>
        /// Marks the community entries (by list index) that are in the party.
        /// </summary>
        public void UpdatePartyIcons(List<int> indexes)
        {
            // Each icon is set on or off by membership: indexes {0, 2} turn on icons 0 and 2 and
            // turn off all the others.
            for (int i = 0; i < partyIcons.Count; i++)
                partyIcons[i].SetActive(indexes.Contains(i));
        }

        public void UpdateCommunity(int dataCount) => community.UpdateWidget(dataCount, false);

        public void OnCommunityBtnUpdated(IScrollItme item) => controller.UpdateCommunityBtn(item);

        public void OnCommunityBtnIsOn(int index, bool isOn)
        {
            // Only selection updates the properties; a deselection is ignored.
            if (isOn) controller.UpdateCommunityProperty(index);
        }

        public void OnCommunityBtnPressed(int index) => controller.UpdateMemberInfo(index);

        public void OnProtraitBtnPressed(int index) => controller.UpdateMemberProperty(index);

        public void UpdateMemberProperty(MemberPropertyInfo info)
        {
            memberProperty.Show();
            memberProperty.UpdateMemberProperty(info);
        }

        public void HideMemberProperty() => memberProperty.Hide();

        public void OnConfirmBtnPressed() => controller.ConfirmAdjustment();

        public void OnHomeBtnPressed() => controller.OpenHome();

        public void OpenConfirmWindow(string message) => UI.OpenMessageWindow(message, ConfirmWindow_OnResult, false);

        private void ConfirmWindow_OnResult(bool result)
        {
            // Only a positive answer closes the adjustment; cancelling leaves the form open.
            if (result) controller.CloseAdjustment();
        }

        /// <summary>
        /// There is no callback, so the window's result is not acted on.
        /// </summary>
        public void OpenConditionFailWindow(string message) => UI.OpenMessageWindow(message, null, true);
    }
}
