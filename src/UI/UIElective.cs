/*
 * Runs the course-selection screen: a tab row of grades, a scrolling course list with an
 * introduction panel, and a skill list entered from a chosen course. A lazily created CtrlElective
 * does the data work and calls back into UpdateCourse, UpdateCourseIntroduction and the window
 * openers. This form swaps which InputSelectable receives input as status moves between
 * ElectiveList and SkillList. In view mode submission is disabled and Cancel or right click closes
 * the screen; otherwise leaving needs a confirmation, which calls ConfirmElective before Hide.
 */
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.Global;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenratro.UI
{
	public class UIElective : UIForm
	{
		#region Fields
		public enum Status
        {
			ElectiveList,
			SkillList
        }

		/// <summary>
		/// Run by Hide and then cleared, so a continuation set before Show fires once, after the
		/// screen closes.
		/// </summary>
		public Action continuationTalk;
		public Status status { get; private set; } = Status.ElectiveList;

		[SerializeField]
		private WGTab tab;
		[SerializeField]
		private WGTabScroll course;
		[SerializeField]
		private WGCourseIntroduction courseIntroduction;
		[SerializeField]
		private UIDynamic submitDynamic;
        [SerializeField]
        private InputSelectable ElectiveSelectable;
		[SerializeField]
		private InputSelectable SkillListSelectable;
		[SerializeField]
		private WGBtn SubmitBtn;
        [SerializeField]
        private GameObject Available;
        [SerializeField]
        private GameObject UnAvailable;

        [SerializeField]
        private TouchController TouchArea;
		[SerializeField]
		private WGKeyTip keyTip;

		/// <summary>
		/// Course entry remembered while the skill list has input, restored as the elective
		/// selection on return.
		/// </summary>
		private InputNavigation currentSelected;
		/// <summary>
		/// Created by the first Show or SetIsViewMode, whichever runs first; the other methods use
		/// it without a null check.
		/// </summary>
		private CtrlElective controller;
        #endregion //Fields

        #region Methods

        /// <summary>
        /// Subscribes right-click handling before base setup and starts with the course list as the
        /// active input group, its first navigation selected.
        /// </summary>
        protected override void Awake()
		{
            TouchArea.OnMouseDown += OnMouseDown;

            base.Awake();

			SetInputSelectable(ElectiveSelectable);
            ElectiveSelectable.CurrentSelected = ElectiveSelectable.InputNavigations[0];
		}

		public override void Show()
		{
			if (controller == null)
			{
				this.controller = new CtrlElective(this);
			}

			keyTip.SetString(WGKeyTip.TipType.Facility);

            // Sent on every show, while Hide sends the matching "UI_END" only in view mode.
            Game.FSM.SendEvent("UI");
			Game.MainCamera.Blur(false, 0.5f, null, 1.5f);
			Input?.Push(this);
			base.Show();
			tab.Show();
			controller.OnShow();

			// Turning tab 0 on last, after the controller's OnShow, opens on the first grade.
			tab.IsOn(0);
		}

		public void SetIsViewMode(bool _isViewMode)
        {
			// Before the first Show there is no controller yet, so it is created here to hold the flag.
			if (controller == null)
				this.controller = new CtrlElective(this);
			controller.IsViewMode = _isViewMode;
			// View mode shows the unavailable marker and disables the submit button and its
			// navigation. Edit mode re-enables them and also stops fast-movie playback by hiding
			// its view, restoring timeScale to 1 and clearing the global flag.
			if (_isViewMode)
            {
				SubmitBtn.enabled = false;
                Available.SetActive(false);
                UnAvailable.SetActive(true);
				submitDynamic.GetComponent<InputNavigation>().enabled = false;
			}
			else
            {
                SubmitBtn.enabled = true;
                Available.SetActive(true);
                UnAvailable.SetActive(false);
                submitDynamic.GetComponent<InputNavigation>().enabled = true;

				var FastMovieView = UI.Get<UIFastMovie>();
				if (FastMovieView != null)
					FastMovieView.Hide();

                Time.timeScale = 1.0f;
                GameGlobal.IsFastMovie = false;
			}
		}

		public override void Hide()
		{
			tab.Hide();
			base.Hide();

			if (controller.IsViewMode)
				Game.FSM.SendEvent("UI_END");

			Game.MainCamera.Blur(true, 0.1f, null, 1.5f);
			Input?.Pop(this);


            // The fast-movie view that SetIsViewMode(false) hid is shown again only when leaving
            // edit mode.
            if (!controller.IsViewMode)
            {
				var FastMovieView = UI.Get<UIFastMovie>();
				if (FastMovieView != null)
					FastMovieView.Show();
			}

			// Both callbacks are cleared after running so a later Hide cannot repeat them.
			continuationTalk?.Invoke();
			continuationTalk = null;

            OnUIHide?.Invoke();
            OnUIHide = null;
		}

		public void SetContinuationTalk(Action talk = null) => continuationTalk = talk;

		public void HideTabBtn(int index) => tab.HideTabBtn(index);

		/// <summary>
		/// Only the tab being turned on matters: it loads that grade's courses, forces the
		/// course-list status and selects its first entry.
		/// </summary>
		public  void OnTabBtnIsOn(int index,bool isOn)
		{
			if (isOn)
			{
				controller.UpdateCourses(index);
				ChangeStatus(Status.ElectiveList);
				ElectiveSelectable.SetFirstSelected();
			}
		}

		public void UpdateCourse(int dataCount, bool isReset)
        {
			course.UpdateWidget(dataCount, isReset);
			// A grade with no course left has no entry to select or describe.
			courseIntroduction.gameObject.SetActive(dataCount > 0);
			if (dataCount == 0)
				return;
			// With courses present the controller picks the first selection and the first scroll
			// item is turned on.
			controller.SetFirstSelect();
			course.IsOn(0);
		}

		public void OnCourseBtnUpdated(IScrollItme item)
        {
			controller.UpdateCourseBtn(item);
			// Rebuilds the list's navigations after each item update so newly filled items can be
			// reached.
			ElectiveSelectable.SetAllChildToInputNavigations(false);
		}

		public void UpdateCourseIntroduction(CourseIntroductionInfo courseIntroductionInfo) => courseIntroduction.UpdateWidget(courseIntroductionInfo);

		public void OpenConfirmWindow(string message) => UI.OpenMessageWindow(message,ConfirmWindow_OnResult);
		/// <summary>
		/// Confirming commits the choice and closes the screen; a negative result leaves it open.
		/// </summary>
		private void ConfirmWindow_OnResult(bool result)
		{
			if (result)
			{
				controller.ConfirmElective();
				Hide();
				continuationTalk?.Invoke();
			}
		}

		public void OpenConditionFailWindow(string message) => UI.OpenMessageWindow(message,null,true);

		public void OnCourseBtnIsOn(int index, bool isOn)
		{
			if (isOn)
				controller.UpdateIntroduction(index);
		}

		public void OnCourseBtnPressed()
        {
			if(status== Status.ElectiveList)
            ChangeStatus(Status.SkillList);
		}

		public void OnSubmitBtnPressed()
        {
			if (!controller.IsViewMode)
				controller.OpenConfirmWindow();
		}

		/// <summary>
		/// Each switch removes the old InputSelectable before setting the new one, so only one list
		/// takes input at a time.
		/// </summary>
		public void ChangeStatus(Status changedstatus)
        {
			status = changedstatus;
			switch (changedstatus)
			{
				case Status.ElectiveList:

					RemoveInputSelectable(SkillListSelectable);
					SetInputSelectable(ElectiveSelectable);
					ElectiveSelectable.SetAllChildToInputNavigations(false);
					
					ElectiveSelectable.CurrentSelected = currentSelected;
					courseIntroduction.UpdateCourseDescription();
					break;
				case Status.SkillList:

					SkillListSelectable.SetAllChildToInputNavigations(false);
					SkillListSelectable.SetFirstSelected();
                    // In view mode a skill list holding just one navigation is not entered: status
                    // reverts and input stays on the course list, although the skill list's first
                    // item has already been selected above.
                    if (controller.IsViewMode&& SkillListSelectable.InputNavigations.Count==1)
                    {
						status = Status.ElectiveList;
						break;
                    }
					// Saved before removal so the ElectiveList case can restore it.
					currentSelected = ElectiveSelectable.CurrentSelected;
                    RemoveInputSelectable(ElectiveSelectable);
					SetInputSelectable(SkillListSelectable);
					break;
				
			}
		}
		public override void OnKeyDown(Key key)
		{
			keyTip.SetString(WGKeyTip.TipType.Facility);
			switch (key)
			{
				// LT and RT step to the next shown tab left and right (a grade with no course has
				// its tab hidden), staying where there is none instead of wrapping.
				case Key.LT:
					if (!tab.isActiveAndEnabled)
						break;
					var previous = tab.Selectable.FindNavigation(Direction.Left);
					if (tab.Selectable.CurrentSelected == previous)
						return;
					tab.IsOn(tab.Selectable.InputNavigations.IndexOf(previous));
					return;
				case Key.RT:
					if (!tab.isActiveAndEnabled)
						break;
					var next = tab.Selectable.FindNavigation(Direction.Right);
					if (tab.Selectable.CurrentSelected == next)
						return;
					tab.IsOn(tab.Selectable.InputNavigations.IndexOf(next));
					return;
				// Cancel backs out of the skill list first; on the course list it closes the
				// screen only in view mode and does nothing in edit mode.
				case Key.Cancel:
					if (status == Status.SkillList)
						ChangeStatus(Status.ElectiveList);
                    else if (controller.IsViewMode && status == Status.ElectiveList)
                    {
						Hide();
                    }
					return;
				default:
					base.OnKeyDown(key);
					break;
			}
		}

        /// <summary>
        /// Right click follows the same rules as Cancel.
        /// </summary>
        void OnMouseDown(float x, float y,PointerEventData.InputButton btn)
        {
            if(btn== PointerEventData.InputButton.Right)
            {
                if (status == Status.SkillList)
                    ChangeStatus(Status.ElectiveList);
                else if (controller.IsViewMode && status == Status.ElectiveList)
                    Hide();
            }
        }

        public void UpdateView(object sender, string name)
		{
			
		}

		#endregion //Methods
	}
}
