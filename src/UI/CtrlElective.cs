/*
 * Drives the elective-course screen. OnShow sorts every elective that is not in the triggered list
 * into one list per grade. UpdateCourses picks a grade and tells the view how many rows to build.
 * UpdateCourseBtn fills each row and caches whether its condition passes. UpdateIntroduction
 * records the selected row and sends its details to the view, and OpenConfirmWindow and
 * ConfirmElective then act on that same grade and row. The pass flag is cached only when a row is
 * drawn, so rows must be drawn before the introduction or confirm step reads it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fenratro.Data;
using Fenratro.Manager;
using Fenratro.Utility;

namespace Fenratro.UI
{
	public class CtrlElective : CtrlFrom
	{
		private const string confirmHintId = "SecondaryInterface0101";
		private const string conditionFailHintId = "SecondaryInterface0102";

		private UIElective view;
		/// <summary>
		/// One list of electives per Grade, reused on every show; gradeIndex and courseIndex index
		/// into it.
		/// </summary>
		private EnumArray<Grade, List<ElectiveInfo>> sort = new EnumArray<Grade, List<ElectiveInfo>>();
		private int gradeIndex = 0;
		/// <summary>
		/// -1 means no course has been selected yet, and SetFirstSelect does nothing in that state.
		/// </summary>
		private int courseIndex = -1;

		public bool IsViewMode = false;

		public CtrlElective(UIElective view)
		{
			this.view = view;
		}

		public void OnShow()
		{
			List<string> trigger_ids = GameData.Elective.Triggered;
			List<Elective> electives = Data.Get<Elective>().Values.ToList();

			// Lists are cleared rather than replaced, so they stay allocated; each one is created
			// on the first show.
			for (int i = 0; i < sort.Count; i++)
			{
				if (sort[i] == null)
					sort[i] = new List<ElectiveInfo>();
				else
					sort[i].Clear();
			}

			for (int i = 0; i < electives.Count; i++)
			{
				Elective elective = electives[i];

				if (trigger_ids.Contains(elective.Id))
					continue;
				
				ElectiveInfo info = new ElectiveInfo(elective.Id);
				sort[elective.Grade].Add(info);
			}

			// A grade left with no untriggered electives has its tab hidden.
			for (int i = 0; i < sort.Count; i++)
			{
				if (sort[i].Count == 0)
					view.HideTabBtn(i);
			}
		}


		public void UpdateCourses(int index)
		{
			// Switching to a different grade forces the view to rebuild; reselecting the same
			// grade does not.
			bool isForceUpdate = gradeIndex == index ? false : true;
			gradeIndex = index;
			view.UpdateCourse(sort[gradeIndex].Count, isForceUpdate);
		}

		public void UpdateCourseBtn(IScrollItme item)
		{
			ElectiveInfo info = sort[gradeIndex][item.Index];
			Elective elective = info.Elective;
			// The result is stored on the info so the introduction and confirm window reuse it
			// without evaluating the condition again; a missing condition counts as passed.
			info.IsConditionPass = elective.Condition == null ? true : elective.Condition.GetValue<bool>();
			CharacterExteriorData exterior = GameData.Exterior[elective.ExteriorId];
			// The icon name is "MA" plus the Id's characters at index 3 and 4; Substring throws
			// for an Id shorter than five characters.
			string path = "MA" + elective.Id.Substring(3, 2);
			ScrollInfo scrollInfo = new ScrollInfo()
			{
				ItemIcon = Resource.Load<Sprite>(string.Format(GameConfig.IconPath, path)),
				ItemName = elective.Name,
				Remark = exterior.SurName + exterior.Name,
				IsConditionPass = info.IsConditionPass
			};

			item.UpdateWidget(scrollInfo);
		}

		public void SetFirstSelect()
		{
			if (courseIndex == -1)
				return;

			if (courseIndex == 0)
				UpdateIntroduction(0);
		}

		public void UpdateIntroduction(int index)
		{
			courseIndex = index;
			ElectiveInfo info = sort[gradeIndex][courseIndex];
			Elective elective = info.Elective;

			CharacterExteriorData exterior = GameData.Exterior[elective.ExteriorId];
			var cii = new CourseIntroductionInfo();
			cii.ConditionDescription = elective.ConditionDescription;
			// Skills beyond the length of the introduction's fixed array are dropped.
			for (int i = 0; i < elective.LearnableSkills.Count; ++i)
			{
				if (i < cii.learnableSkills.Length)
					cii.learnableSkills[i] = elective.LearnableSkills[i];
			}
			cii.Description = elective.Description;
			cii.TeacherName = exterior.SurName + exterior.Name;
			cii.TeacherProtrait = Resource.Load<Sprite>(string.Format(GameConfig.HalfProtraitPath, exterior.Protrait));
			cii.IsConditionPass = info.IsConditionPass;
			view.UpdateCourseIntroduction(cii);
		}

		public void OpenConfirmWindow()
		{
			if (IsViewMode) return;

			// Reads the pass flag that UpdateCourseBtn cached for the selected row.
			if (!sort[gradeIndex][courseIndex].IsConditionPass)
			{
				string str = Data.Get<StringTable>(conditionFailHintId)?.Text;
				view.OpenConditionFailWindow(str);
			}
			else
			{
				ElectiveInfo info = sort[gradeIndex][courseIndex];
				Elective elective = info.Elective;

				string str = Data.Get<StringTable>(confirmHintId)?.Text;
				// A missing or empty hint text gives an empty prompt; otherwise the elective name
				// fills the {0} slot.
				str = str.IsNullOrEmpty() ? string.Empty : string.Format(str, elective.Name);
				view.OpenConfirmWindow(str);
			}
		}

		public void ConfirmElective()
        {
			// Uses the grade and row last set by UpdateCourses and UpdateIntroduction.
			var elective = sort[gradeIndex][courseIndex].Elective;
			GameData.Elective.ConfirmElective(elective.Id, elective.IsRepeat);
		}

    }

}
