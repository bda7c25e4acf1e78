/*
 * Builds and serves the commission screen's data for a UICommission view. OnShow copies the
 * manager's current commissions into a Commission list, with emergency quests first, and copies
 * passed ones into a Record list. The view then calls UpdateCommission when a tab turns on,
 * UpdateCommissionBtn for each drawn row, and UpdateIntroduction when a row is selected.
 * categoryIndex and commissionIndex hold the current tab and row, so ExecuteCommission and
 * ConfirmCommission need a row to have been selected first.
 */
namespace Fenratro.UI {
	using Data;
	using Fenratro.Manager;
	using Fenratro.Utility;
	using System.Collections.Generic;
	using UnityEngine;

	public class CtrlCommission : CtrlFrom {
		private enum Category {
			Commission,
			Record
		}

		private const string commissionTeacher = "SecondaryInterface1704";
		private const string commissionEveryDay = "SecondaryInterface1705";
		private const string commissionEmergency = "SecondaryInterface1706";
		private const string commissionWorking = "SecondaryInterface1707";
		private const string commissionInvitation = "SecondaryInterface1708";

		private const string halfDay = "SecondaryInterface1709";
		private const string fullDay = "SecondaryInterface1710";
		private const string nottimeConsuming = "SecondaryInterface1718";

		private const string confirmHintId = "SecondaryInterface1703";
		private const string conditionFailHintId = "SecondaryInterface1701";

		private UICommission view;
		/// <summary>
		/// Two lists indexed by Category's integer value, which is also the tab index the view
		/// passes in and the notice index given to UpdateTabNotice.
		/// </summary>
		private EnumArray<Category, List<CommissionInfo>> sort = new EnumArray<Category, List<CommissionInfo>>();
		/// <summary>
		/// -1 means nothing is chosen yet, so it differs from every real tab index and the first
		/// UpdateCommission counts as a reset.
		/// </summary>
		private int categoryIndex = -1;
		private int commissionIndex = -1;

		public CtrlCommission(UICommission view) {
			this.view = view;
		}

		public void OnShow() {
			// The lists are created on the first show and cleared after that, so every entry is
			// rebuilt with IsConditionPass back at true until its row is drawn.
			for (int i = 0; i < sort.Count; i++) {
				if (sort[i] == null) sort[i] = new List<CommissionInfo>();
				else sort[i].Clear();
			}

			List<CommissionData> commissions = GameData.Commission.GetCommissionDatas();
			// Emergency quests are added before the rest, so they head the Commission tab while
			// each group keeps the manager's order.
			List<CommissionData> emergency = commissions.FindAll((x) => x.Item.Type == QuestType.Emergency);
			for (int i = 0; i < emergency.Count; i++) {
				CommissionInfo data = new CommissionInfo();
				data.Id = emergency[i].Id;
				data.Item = emergency[i].Item;
				data.IsWatch = emergency[i].IsWatch;
				sort[(int)Category.Commission].Add(data);

			}
			List<CommissionData> others = commissions.FindAll((x) => !(x.Item.Type == QuestType.Emergency));
			for (int i = 0; i < others.Count; i++) {
				CommissionInfo data = new CommissionInfo();
				data.Id = others[i].Id;
				data.Item = others[i].Item;
				data.IsWatch = others[i].IsWatch;
				sort[(int)Category.Commission].Add(data);
			}
			// Passed commissions fill the Record tab only.
			List<CommissionData> passedCommission = GameData.Commission.GetPassedCommission();
			for (int i = 0; i < passedCommission.Count; i++) {
				CommissionInfo data = new CommissionInfo();
				data.Id = passedCommission[i].Id;
				data.Item = passedCommission[i].Item;
				data.IsWatch = passedCommission[i].IsWatch;
				sort[(int)Category.Record].Add(data);
			}
		}

		public void OnHide() {
			// Back to -1 so that the next UpdateCommission sees a changed tab and resets the
			// scroll.
			categoryIndex = -1;
			commissionIndex = -1;
		}

		public void UpdateTabIsNew() {
			// isNew的結果丟給View
			for (int i = 0; i < sort.Count; i++) {
				int newCommission = 0;
				// A tab's notice is on when at least one of its entries is unwatched.
				foreach (var item in sort[i]) {
					if (!item.IsWatch) newCommission++;
				}
				if (newCommission > 0) view.UpdateTabNotice(i, true);
				else view.UpdateTabNotice(i, false);
			}
		}

		/// <summary>
		/// 更新委任項目
		/// </summary>
		/// <param name="index">由Tab決定</param>
		public void UpdateCommission(int index) {
			UpdateTabIsNew();

			// The view's reExecute flag is true only when the last selected row was the first one;
			// any other row, or none (-1), gives false.
			bool isIndexOk = false;
			switch (commissionIndex) {
				case 0:
					isIndexOk = true;
					break;
				default:
					isIndexOk = false;
					break;
			}

			// Example: going from Commission (0) to Record (1) makes isReset true, so the view
			// reselects row 0; turning on the same tab again keeps the current row.
			bool isReset = categoryIndex != index;
			categoryIndex = index;
			view.UpdateCommission(sort[categoryIndex].Count, isReset, isIndexOk);
		}

		public void UpdateCommissionBtn(IScrollItme item) {
			// item.Index is the row's position in the current tab's list, so categoryIndex must
			// already have been set by UpdateCommission.
			CommissionInfo data = sort[categoryIndex][item.Index];

			var questData = data.Item;
			// The pick-up condition is evaluated each time the row is drawn and cached on the
			// entry, and ExecuteCommission later reads this cached value.
			if (data.Item.PickUpCondition != null)
				data.IsConditionPass = data.Item.PickUpCondition.GetValue<bool>();
			else
				data.IsConditionPass = true;

			CommissionScrollInfo info = new CommissionScrollInfo();

			switch (questData.Type) {
				case QuestType.Teacher:
					info.Title = Data.Get<StringTable>(commissionTeacher).Text;
					break;
				case QuestType.EveryDay:
					info.Title = Data.Get<StringTable>(commissionEveryDay).Text;
					break;
				case QuestType.Emergency:
					info.Title = Data.Get<StringTable>(commissionEmergency).Text;
					break;
				case QuestType.Working:
					info.Title = Data.Get<StringTable>(commissionWorking).Text;
					break;
				case QuestType.Invitation:
					info.Title = Data.Get<StringTable>(commissionInvitation).Text;
					break;
			}
			info.ItemName = questData.Name;
			// Starts at the half-day text, so a schedule type that matches no case is shown as
			// half day.
			string scheduleId = halfDay;
			switch (questData.Schedule) {
				case ScheduleType.Half:
					scheduleId = halfDay;
					break;
				case ScheduleType.Full:
					scheduleId = fullDay;
					break;
				case ScheduleType.Null:
					scheduleId = nottimeConsuming;
					break;
			}
			info.Remark = Data.Get<StringTable>(scheduleId).Text;
			info.IsShowSign = !data.IsWatch;
			// Only Commission rows pass the condition result; Record rows keep info's own default.
			if (categoryIndex == (int)Category.Commission) info.IsConditionPass = data.IsConditionPass;
			item?.UpdateWidget(info);
		}

		public void UpdateIntroduction(int index) {
			commissionIndex = index;

			// An index at or past the end of the list is only logged, and the introduction is left
			// unchanged.
			if (sort[categoryIndex].Count <= 0 || commissionIndex >= sort[categoryIndex].Count) {
				Debug.LogError($"Commission 的 Scroll 給出的Index出現問題, Index: {commissionIndex}");
			} else {

				CommissionInfo data = sort[categoryIndex][commissionIndex];
				// Selecting a row marks it watched both in memory and in the manager, which clears
				// its new sign the next time it is drawn.
				data.IsWatch = true;
				GameData.Commission.Watch(data.Id);//看過之後存檔
				var questData = data.Item;
				CommissionIntroductionInfo info = new CommissionIntroductionInfo();

				switch (questData.Type) {
					case QuestType.Teacher:
						info.CommissionType = Data.Get<StringTable>(commissionTeacher).Text;
						break;
					case QuestType.EveryDay:
						info.CommissionType = Data.Get<StringTable>(commissionEveryDay).Text;
						break;
					case QuestType.Emergency:
						info.CommissionType = Data.Get<StringTable>(commissionEmergency).Text;
						break;
					case QuestType.Working:
						info.CommissionType = Data.Get<StringTable>(commissionWorking).Text;
						break;
					case QuestType.Invitation:
						info.CommissionType = Data.Get<StringTable>(commissionInvitation).Text;
						break;
				}
				info.CommissionName = questData.Name;
				info.Description = questData.Description;
				// Record entries (category 1) show no deadline.
				info.DeadLine = categoryIndex == 1 ? null : questData.DeadLine;
				if (questData.ConsignorId.IsNullOrEmpty())
					info.ConsignorHead = null;
				else {
					// The consignor's portrait and name come from the NPC's exterior record, and
					// surname and name are joined with no separator.
					var consignor = Game.Data.Get<Npc>(questData.ConsignorId);
					var exterior = GameData.Exterior[consignor.ExteriorId];
					info.ConsignorHead = Resource.Load<Sprite>(string.Format(GameConfig.HalfProtraitPath, exterior.Protrait));
					info.ConsignorName = exterior.SurName + exterior.Name;
				}

				string scheduleId = halfDay;
				switch (questData.Schedule) {
					case ScheduleType.Half:
						scheduleId = halfDay;
						break;
					case ScheduleType.Full:
						scheduleId = fullDay;
						break;
					case ScheduleType.Null:
						scheduleId = nottimeConsuming;
						break;
				}
				info.Schedule = Data.Get<StringTable>(scheduleId).Text;
				info.PickUpConditionDescription = questData.PickUpConditionDescription;
				// Rewards always fill three slots in the order medium, top, special, and a missing
				// reward table gives three empty strings.
				if (questData.EvaluationReward != null) {
					EvaluationReward mediumReward = questData.EvaluationReward[EvaluationLevel.Medium];
					EvaluationReward topReward = questData.EvaluationReward[EvaluationLevel.Top];
					EvaluationReward specialReward = questData.EvaluationReward[EvaluationLevel.Special];
					info.EvaluationReward = new string[3];
					info.EvaluationReward[0] = get_reward(mediumReward);
					info.EvaluationReward[1] = get_reward(topReward);
					info.EvaluationReward[2] = get_reward(specialReward);
				} else {
					info.EvaluationReward = new string[3];
					info.EvaluationReward[0] = "";
					info.EvaluationReward[1] = "";
					info.EvaluationReward[2] = "";
				}
				//看過之後isNew為false，判斷是否要關閉任務的Icon
				UpdateTabIsNew();
			
				view.UpdateCommissionIntroduction(info);
			}
		}

		//配置文字取得
		private string get_reward(EvaluationReward reward) {
			// Returns an empty string for a null reward or for an item id that has no Props entry.
			string protrait = "";
			if (reward == null)
				return protrait;

			// The "Money" id uses the localized money label, so Count 500 gives that label, two
			// spaces, then 500; other ids give the item name and the count with a 個 suffix.
			if (reward.Id == "Money") {
				string name = Data.Get<StringTable>("NurturanceProperty_Money").Text;

				protrait = string.Format("{0}  {1}", name, reward.Count);
			} else {
				Props props = Data.Get<Props>(reward.Id);
				if (props != null) 
					protrait = string.Format("{0}  {1}個", props.Name, reward.Count);
			}
			return protrait;
		}

		public void ExecuteCommission() {
			// 記錄頁面點擊無反應
			if (categoryIndex == (int)Category.Record) {
				return;
			}

			// Reads the condition result cached by UpdateCommissionBtn, so the selected row must
			// already have been drawn.
			bool isConditionPass = sort[categoryIndex][commissionIndex].IsConditionPass;

			// 委任條件不符
			if (!isConditionPass) {
				var message = Data.Get<StringTable>(conditionFailHintId)?.Text;
				view.OpenConditionFailWindow(message);
			} else {
				var message = Data.Get<StringTable>(confirmHintId)?.Text;
				view.OpenConfirmWindow(message);
			}
		}

		public void ConfirmCommission() {
			var data = sort[categoryIndex][commissionIndex];
			var questData = data.Item;
			// The screen is hidden first, and then the manager executes the quest by its id.
			view.Hide();
			GameData.Commission.Execute(questData.Id);
		}
	}
}
